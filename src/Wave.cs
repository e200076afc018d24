using UnityEngine;

/// <summary>
/// One area's ducks, its descendants, possibly in duck groups.
/// </summary>
public class Wave : MonoBehaviour
{
    public void Reset()
    {
        Duck[] ducks = GetComponentsInChildren<Duck>(true);
        for (int i = 0; i < ducks.Length; i++)
        {
            ducks[i].Revive();
        }

        DuckGroup[] groups = GetComponentsInChildren<DuckGroup>(true);
        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].ResetRoute();
        }
    }
}
