/*
 * Repeats a Cartridge step while a control is held, once per 0.15 seconds of holding. The
 * control's ButtonTransition id picks the direction: "BulletPurchasedUpButton" adds and any other
 * id subtracts, acting on the Cartridge of its first dependency.
 */
using UnityEngine;

public class BulletPurchasePointerHandler : MonoBehaviour
{
    private bool onHold;
    private float timer;
    private GameObject control;

    public bool OnHold
    {
        get { return onHold; }
        set { onHold = value; }
    }

    public void OnPointerUp(GameObject control)
    {
        this.control = control;
        onHold = false;
    }

    public void OnPointerDown(GameObject control)
    {
        this.control = control;
        onHold = true;
    }

	void Update()
    {
	    if (onHold)
	    {
            timer += Time.deltaTime;
            if (timer > 0.15f)
            {
                if (control.GetComponent<ButtonTransition>().id == "BulletPurchasedUpButton")
                    control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Cartridge>().Add();
                else
                    control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Cartridge>().Subtract();
                timer = 0;
            }
        }
	    else
	    {
            // Releasing clears the timer, so each new hold waits a full 0.15 seconds before its
            // first step.
            timer = 0;
	    }
    }
}
