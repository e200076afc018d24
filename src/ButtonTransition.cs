/*
 * Holds per-button settings read by other components: an id, normal and locked sprites, delays,
 * click sounds and the dependencies that the pointer handlers and ModeUnlocking act on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTransition : MonoBehaviour
{
    public string id;
    public bool useTransition;
    public Sprite unpressed;
    public Sprite pressed;
    public float transitionDelay = .2f;

    public float triggerDelay = .15f;

    public bool locked;
    public Sprite lockedUnpressed;
    public Sprite lockedPressed;

    public bool useAudio;
    public AudioClip clickAudio;
    public AudioClip lockedClickedAudio;

    public GameObject[] dependencies;

    public GameObject DuckMesh;
}
