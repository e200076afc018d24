/*
 * Repeats BagManager.AddCartridge while a control is held. The pointer handlers record the control
 * and the hold state, and Update fires once per 0.15 seconds of holding on the BagManager of the
 * control's first ButtonTransition dependency.
 */
using UnityEngine;

public class BagPointerHandler : MonoBehaviour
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
	    if (onHold && control)
	    {
            timer += Time.deltaTime;
            // The first add comes only after 0.15 seconds of holding, and releasing resets the
            // timer.
            if (timer > 0.15f)
            {
                control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<BagManager>().AddCartridge();
                
                timer = 0;
            }
        }
	    else
	    {
            timer = 0;
	    }
    }
}
