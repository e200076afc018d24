using UnityEngine;

/// <summary>
/// One duck. It flies with its group by setting its Rigidbody's velocity, so a kinematic body
/// (PauseButton) holds it still. A bullet that hits it alive kills it; a dead duck pays its coins
/// and score and falls.
/// </summary>
public class Duck : MonoBehaviour
{
    public int coins = 10;
    public int score = 5;
    public float speed = 6f;

    bool alive = true;
    bool frozen;
    Rigidbody body;
    DuckGroup group;
    Vector3 startPosition;
    // Place within the group, from the group's point.
    Vector3 offset;

    public bool IsAlive
    {
        get
        {
            return alive;
        }
    }

    /// <summary>Alive and not frozen: the duck keeps up with its group.</summary>
    public bool IsFlying
    {
        get
        {
            return alive && !frozen;
        }
    }

    public Vector3 Offset
    {
        get
        {
            return offset;
        }
    }

    void Awake()
    {
        body = GetComponent<Rigidbody>();
        group = GetComponentInParent<DuckGroup>();
        startPosition = transform.position;

        if (group)
            offset = transform.position - group.transform.position;
    }

    void Update()
    {
        if (!IsFlying || !group)
            return;

        // Steer to the group's point plus this duck's place; on it (or settled at the lake) stay.
        Vector3 to = group.Point + offset - transform.position;
        body.velocity = to.magnitude > 0.5f ? to.normalized * speed : Vector3.zero;
    }

    /// <summary>Stops the duck in the air for the follow shot, until it dies.</summary>
    public void Freeze()
    {
        frozen = true;
        body.useGravity = false;
        body.velocity = Vector3.zero;
    }

    public void Die()
    {
        alive = false;
        frozen = false;

        Variable.Killed++;
        PlayerPrefs.SetInt(DataList.CURRENT_COINS, PlayerPrefs.GetInt(DataList.CURRENT_COINS) + coins);
        PlayerPrefs.SetInt(DataList.CURRENT_SCORE, PlayerPrefs.GetInt(DataList.CURRENT_SCORE) + score);

        body.useGravity = true;
        body.velocity = Vector3.down * speed;
    }

    /// <summary>Back alive at the start, for a new wave.</summary>
    public void Revive()
    {
        transform.position = startPosition;
        alive = true;
        frozen = false;
        body.useGravity = false;
        body.velocity = Vector3.zero;
        gameObject.SetActive(true);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (alive && collision.gameObject.GetComponent<Bullet>())
            Die();
        // A dead duck lands on the ground or the water and lies there.
        else if (!alive && (collision.transform.tag == "Terrain" || collision.transform.tag == "Water"))
        {
            body.useGravity = false;
            body.velocity = Vector3.zero;
        }
    }
}
