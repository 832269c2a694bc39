using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Falls with the scroll and drifts sideways at a fixed rate. A hit sets the ship's speed and stuns
/// it.
/// </summary>
public class Snowball : Encounter
{
    public bool right;

    public override void Awake()
    {
        Setup();
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        // Scroll distance is speed × canvas height / 10 per second, so a speed of 10 moves one
        // canvas height per second. At speed 5 and height 1920 that is 960 units per second.
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        // Sideways drift is one full canvas width per second, whatever the game speed.
        if(right)
        {
            pos.x += Time.deltaTime * 10 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        else
        {
            pos.x -= Time.deltaTime * 10 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = pos;
        // Removed only once it is more than 1.1 screen heights below the bottom, so it is fully
        // out of view first.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // Sets the speed outright rather than changing it, so the result is the same whatever
            // the ship's speed was.
            g.SetSpeed(-25);
            g.AddStun(0.5f);
            g.Hit();
        }
    }
}

/// <summary>
/// Scrolls with the world and fires a snowball every 0.55 seconds of unpaused time toward the far
/// side.
/// </summary>
public class Snowball_Cannon : Encounter
{
    public GameObject snowball;
    private float timer;
    public bool right;

    public override void Awake()
    {
        Setup();
    }

    public void Start()
    {
        // A cannon on the left half fires right. One on the right is mirrored by a negative x
        // scale and fires left.
        if(GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            right = true;
        } else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        timer += Time.deltaTime;
        // Resetting to 0 drops any overshoot, so the interval is at least 0.55 seconds, never
        // shorter.
        if(timer > 0.55f)
        {
            GameObject snowball_clone = Instantiate(snowball, g.GetCanvas());
            Vector3 pos = snowball_clone.GetComponent<RectTransform>().anchoredPosition;
            // The snowball starts at the cannon's anchored position.
            pos = GetComponent<RectTransform>().anchoredPosition;
            snowball_clone.GetComponent<RectTransform>().anchoredPosition = pos;
            snowball_clone.GetComponent<Snowball>().right = right;
            // UI elements draw in sibling order, so index 2 keeps the snowball behind siblings
            // with higher indices.
            snowball_clone.transform.SetSiblingIndex(2);
            timer = 0;
        }
        Vector3 pos2 = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos2.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos2;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
}

/// <summary>
/// Drifts sideways at 0.8 canvas widths per second. Touching the ship gives +1 speed for 0.25
/// seconds.
/// </summary>
public class spooder : Encounter
{
    public bool right;
    private bool boosting;
    private float timer;

    public GameObject warning;
    public override void Awake()
    {
        Setup();
        // The warning follows this object's RectTransform.
        GameObject warning_clone = Instantiate(warning, GameObject.Find("Canvas").transform);
        warning_clone.transform.SetSiblingIndex(2);
        warning_clone.GetComponent<Warning>().SetTarget(GetComponent<RectTransform>());
    }

    public void Start()
    {
        if (GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            right = true;
        }
    }

    public override void Update()
    {
        if(g.GetPaused())
        {
            return;
        }
        if(boosting)
        {
            timer += Time.deltaTime;
            // Reverts the +1 from the collision after 0.25 seconds of unpaused time.
            if(timer >= 0.25)
            {
                g.ChangeSpeedAdd(-1f);
                boosting = false;
                timer = 0;
            }
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        if(right)
        {
            pos.x += Time.deltaTime * 8 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        } else
        {
            pos.x -= Time.deltaTime * 8 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = pos;
        // Not deleted while boosting, so the -1 that ends the boost still runs.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height && !boosting)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // A second touch while boosting adds nothing, so the one -1 undoes the +1.
            if (!boosting)
            {
                g.ChangeSpeedAdd(1f);
            }
            boosting = true;
            g.gameObject.GetComponent<QuestManager>().QuestProgress(9, 1);
            GetComponent<AudioSource>().Play();
        }
    }
}
