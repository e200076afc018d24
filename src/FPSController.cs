using UnityEngine;

/// <summary>
/// Turns the player's view with the look input: yaw about the world's up, pitch kept within
/// [minimumY, maximumY] of originalRotation. Each frame's look is added to the current rotation,
/// so the recoil that Player.Jerk adds is kept.
/// </summary>
public class FPSController : MonoBehaviour
{
    public float sensitivityX = 2f, sensitivityY = 2f;
    public float minimumY = -60f, maximumY = 60f;

    Quaternion original = Quaternion.identity;
    float rotationY;

    /// <summary>The spawn point's rotation, set by Player; the pitch counts from it again.</summary>
    public Quaternion originalRotation
    {
        get
        {
            return original;
        }
        set
        {
            original = value;
            rotationY = 0f;
        }
    }

    void Update()
    {
        if (!ScreenManager.Started)
            return;

        float yaw = Input.GetAxis("Mouse X") * sensitivityX;
        float pitch = Mathf.Clamp(rotationY + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY) - rotationY;
        rotationY += pitch;

        // Looking up is a negative turn about the local right axis.
        transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation * Quaternion.AngleAxis(-pitch, Vector3.right);
    }
}
