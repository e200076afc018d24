using UnityEngine;

/// <summary>
/// One endless-mode state's points: [0] and [1] the duck route ends, [2] the lake.
/// </summary>
public class Route : MonoBehaviour
{
    public Transform[] positions;
}
