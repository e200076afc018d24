/*
 * Spins the object by rotation times speed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public Vector3 rotation;
	public float speed = 2;


	void Update() 
	{
		transform.Rotate(rotation * Time.deltaTime * speed);
	}
}
