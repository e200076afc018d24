using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Endless mode: sends a duck group along the state's routes every interval seconds while fewer
/// than maxGroups groups fly. A group whose ducks are all dead is removed once they have fallen.
/// </summary>
public class DuckManager : MonoBehaviour
{
    public GameObject groupPrefab;
    public Transform[] routes = new Transform[2];
    public Transform lake;
    public float interval = 8f;
    public int maxGroups = 3;

    float wait;
    List<DuckGroup> flying = new List<DuckGroup>();

    void Update()
    {
        for (int i = flying.Count - 1; i >= 0; i--)
        {
            if (!flying[i])
            {
                flying.RemoveAt(i);
            }
            else if (!flying[i].HasLiveDucks)
            {
                Destroy(flying[i].gameObject, 3f);
                flying.RemoveAt(i);
            }
        }

        if (!ScreenManager.Started)
            return;

        wait -= Time.deltaTime;

        if (wait <= 0f && GameObject.FindGameObjectsWithTag("Group").Length < maxGroups)
        {
            GameObject group = Instantiate(groupPrefab, routes[0].position, Quaternion.identity);
            DuckGroup duckGroup = group.GetComponent<DuckGroup>();
            duckGroup.route = routes;
            duckGroup.lake = lake;
            flying.Add(duckGroup);
            wait = interval;
        }
    }

    /// <summary>Starts the sending over: the next group goes right away.</summary>
    public void Reset()
    {
        flying.Clear();
        wait = 0f;
    }
}
