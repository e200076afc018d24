using UnityEngine;

/// <summary>
/// Turns the player's view with the look input: yaw about the world's up and pitch kept within
/// [minimumY, maximumY], both counted from originalRotation. The rotation is set before
/// Player.Update, which adds the recoil of Player.Jerk on top for that frame.
/// </summary>
public class FPSController : MonoBehaviour
{
    public float sensitivityX = 2f, sensitivityY = 2f;
    public float minimumY = -60f, maximumY = 60f;

    Quaternion original = Quaternion.identity;
    float rotationX, rotationY;

    /// <summary>The spawn point's rotation, set by Player; the turns count from it again.</summary>
    public Quaternion originalRotation
    {
        get
        {
            return original;
        }
        set
        {
            original = value;
            rotationX = 0f;
            rotationY = 0f;
        }
    }

    void Update()
    {
        if (!ScreenManager.Started)
            return;

        rotationX += Input.GetAxis("Mouse X") * sensitivityX;
        rotationY = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);

        // Looking up is a negative turn about the local right axis.
        transform.rotation = Quaternion.AngleAxis(rotationX, Vector3.up) * original * Quaternion.AngleAxis(-rotationY, Vector3.right);
    }
}
