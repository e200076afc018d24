using UnityEngine;

/// <summary>
/// Ducks (its children) flying together. The group's point travels the route at speed, from
/// waypoint to waypoint and round again; each duck flies to the point plus its own place. The
/// group object itself stays put.
/// </summary>
public class DuckGroup : MonoBehaviour
{
    public Transform[] route;
    public Transform lake;
    public float speed = 6f;

    Vector3 point;
    int next;
    bool whistled;
    Duck[] ducks;

    public Vector3 Point
    {
        get
        {
            return point;
        }
    }

    /// <summary>Whether any of its ducks still lives.</summary>
    public bool HasLiveDucks
    {
        get
        {
            for (int i = 0; i < ducks.Length; i++)
            {
                if (ducks[i] && ducks[i].IsAlive)
                    return true;
            }
            return false;
        }
    }

    void Awake()
    {
        ducks = GetComponentsInChildren<Duck>(true);
        point = transform.position;
    }

    void Start()
    {
        point = transform.position;
    }

    void Update()
    {
        if (!whistled && (route == null || route.Length == 0))
            return;

        // The point waits for ducks that fall behind, so a paused (kinematic) duck holds it.
        for (int i = 0; i < ducks.Length; i++)
        {
            if (ducks[i] && ducks[i].IsFlying && Vector3.Distance(ducks[i].transform.position - ducks[i].Offset, point) > 2f)
                return;
        }

        Vector3 goal = whistled ? lake.position : route[next].position;
        point = Vector3.MoveTowards(point, goal, speed * Time.deltaTime);

        if (!whistled && point == goal)
            next = (next + 1) % route.Length;
    }

    /// <summary>Calls the group down to its lake point, where the ducks settle.</summary>
    public void Whistle()
    {
        whistled = true;
    }

    public void ResetRoute()
    {
        point = transform.position;
        next = 0;
        whistled = false;
    }
}
