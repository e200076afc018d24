/*
 * Flies a projectile along its facing and, on collision, spawns a ground or water impact effect
 * chosen by the surface's tag.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameObject GroundHitEffect;
    public GameObject WaterHitEffect;

    public float speed;

    void Update()
    {
        // Scaling by deltaTime keeps the speed in units per second at any frame rate.
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    void OnCollisionEnter(Collision surface)
    {
        // Other tags spawn nothing, and the bullet is not removed here; Gun destroys it on a
        // timer.
        if(surface.transform.tag == "Terrain")
        {
            Instantiate(GroundHitEffect, transform.position, Quaternion.identity);
        }
        else if(surface.transform.tag == "Water")
        {
            Instantiate(WaterHitEffect, transform.position, Quaternion.identity);
        }
    }
}
