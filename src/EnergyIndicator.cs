/*
 * Hides its object and stops its Animator once the current state on layer 0 has played through.
 */
using UnityEngine;

public class EnergyIndicator : MonoBehaviour
{
    void Start()
    {
        Invoke("Deactivate", GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
        GetComponent<Animator>().enabled = false;
    }
}
