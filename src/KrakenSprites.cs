using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grabs the ship when it reaches the lower edge and holds it until tapped.
/// </summary>
public class tent_grab : Encounter
{
    private float timer;
    // 0 = waiting, 1 = grabbing, 2 = holding, 3 = releasing, 4 = hidden
    private int state;
    public AudioSource grab;
    public AudioSource ungrab;

    public override void Awake()
    {
        Setup();
    }

    public override void Update()
    {
        // Freezes the grab animation during pause so it stays in step with the game.
        if (GetComponent<Animator>())
        {
            if (g.GetPaused())
            {
                GetComponent<Animator>().speed = 0;
            }
            else
            {
                GetComponent<Animator>().speed = 1;
            }
        }
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        // Fires once, only from state 0, when the centre passes half a canvas height below the
        // anchor.
        if(pos.y <= -GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 2 && state == 0)
        {
            GetComponent<Animator>().SetTrigger("grab");
            grab.Play();
            g.SetSpeed(0);
            // A huge stun holds the ship until Tap subtracts the same amount.
            g.AddStun(9999999);
            state = 1;
            g.tip = "Tap the tentacles holding you to break free";
        }
        // Taps are ignored for the first 0.083 seconds of the grab animation.
        if(state == 1)
        {
            timer += Time.deltaTime;
            if(timer > 0.083)
            {
                timer = 0;
                state = 2;
            }
        }
        // After 0.66 seconds of release animation the image is hidden, but the object keeps
        // scrolling until it leaves the screen.
        if(state == 3)
        {
            timer += Time.deltaTime;
            if(timer > 0.66)
            {
                timer = 0;
                state = 4;
                GetComponent<Image>().enabled = false;
            }
        }
        // check to destroy
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
        }
    }

    public override void Tap()
    {
        // Only a held grab can be released, so repeated taps or early taps do nothing.
        if(state == 2)
        {
            state = 3;
            GetComponent<Animator>().SetTrigger("release");
            // Disabling the collider stops the released tentacle from touching the ship again.
            GetComponent<BoxCollider2D>().enabled = false;
            g.AddStun(-9999999);
            ungrab.Play();
            g.gameObject.GetComponent<QuestManager>().QuestProgress(7, 1);
        }
    }
}

/// <summary>
/// Rises from below the screen, then sweeps sideways across it.
/// </summary>
public class tent_chase : Encounter
{
    private int stage;
    private bool right;

    public override void Awake()
    {
        Setup();
    }

    public void Start()
    {
        // On the left half it mirrors itself and moves right. Otherwise it moves left.
        if(GetComponent<RectTransform>().anchoredPosition.x < 0)
        {
            Vector3 scale = GetComponent<RectTransform>().localScale;
            scale.x = -1;
            GetComponent<RectTransform>().localScale = scale;
            right = true;
        }
        // A centre anchor makes the y offset below relative to the canvas centre.
        GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        pos.y = -0.7f * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height;
        GetComponent<RectTransform>().anchoredPosition = pos;
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        if(stage == 0)
        {
            // Subtracts 60 units per frame, so it climbs against the scroll at a rate that depends
            // on frame rate.
            speed -= 60;
            if(GetComponent<RectTransform>().anchoredPosition.y >= 250)
            {
                stage = 1;
            }
        } else if(stage == 1)
        {
            // Moves 25 units per frame, also tied to frame rate.
            if(right)
            {
                pos.x += 25;
            } else
            {
                pos.x -= 25;
            }
        }
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        // The lower bound here is 2 screen heights, wider than the other tentacles use.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -2 * Screen.height ||
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Destroy(gameObject);
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.ChangeSpeed(-50);
            g.AddStun(0.5f);
            g.Hit();
        }
    }
}

public class tent_hold : Encounter
{
    private bool looted;
    public AudioSource single;
    public AudioSource single_double;

    public override void Awake()
    {
        Setup();
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
        }
    }

    /// <summary>
    /// Pays out once. The sprite switches to its looted frame.
    /// </summary>
    public override void Tap()
    {
        if(!looted)
        {
            // The sound alone marks whether double coins are active.
            if(g.active_powerups.Contains(Powerup.powerup_type.double_coin))
            {
                single_double.Play();
            } else
            {
                single.Play();
            }
            // Gold is tier × 2 + 10, so tier 3 gives 16.
            g.AddGold(b.tier * 2 + 10);
            looted = true;
            s.sprite = sheet[1];
            g.gameObject.GetComponent<QuestManager>().QuestProgress(6, 1);
        }
    }
}

public class tent_smash : Encounter
{
    private bool moving;
    private bool right = true;
    /// <summary>
    /// Horizontal sweep speed in units per second. The local speed in Update is the vertical
    /// scroll.
    /// </summary>
    private float speed = 100;

    public override void Awake()
    {
        Setup();
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        // Starts sweeping once it reaches half a canvas height below the anchor.
        if(pos.y <= -(GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 2) && !moving)
        {
            if (GetComponent<RectTransform>().anchoredPosition.x < 0)
            {
                right = false;
            }
            moving = true;
        }
        if(moving)
        {
            // right names the side it started on, so it sweeps toward the opposite side.
            if(!right)
            {
                pos.x += Time.deltaTime * this.speed;
            }
            else
            {
                pos.x -= Time.deltaTime * this.speed;
            }
            // Adds 20 per frame, so the sweep speeds up with frame rate. After 60 frames it moves
            // at 1300 units per second.
            this.speed += 20;
        }
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.ChangeSpeed(-50);
            g.AddStun(0.5f);
            g.Hit();
        }
    }
}

public class tent_sway : Encounter
{
    public override void Awake()
    {
        Setup();
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || 
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // Below speed 20 it is a hazard. At 20 or more the ship smashes through for tier × 10
            // gold, so tier 2 gives 20.
            if (g.GetSpeed() < 20)
            {
                g.ChangeSpeed(-25);
                g.AddStun(0.5f);
                g.Hit();
            } else
            {
                // Hiding it and disabling the collider make the smash pay only once.
                GetComponent<Image>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                g.AddGold(b.tier * 10);
            }
        }
    }
}

public class tent_zap : Encounter
{
    private float timer;
    // unactivated sprite, warning sprite, activated sprite, unactivated sprite
    private bool zapping;
    public AudioSource zap;
    public AudioSource hit;
    public Sprite[] sheet1; // short
    public Sprite[] sheet2; // long
    private bool hitplayer;

    public override void Awake()
    {
        Setup();
        // Half the time it uses the short sheet. Starting the timer at 0.6 gives the first warning
        // after 0.15 seconds and the first zap after 0.4.
        if(Random.Range(0, 2) == 0)
        {
            sheet = sheet1;
            timer = 0.6f;
        } else
        {
            sheet = sheet2;
        }
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        if (GetComponent<Animator>())
        {
            if (g.GetPaused())
            {
                GetComponent<Animator>().speed = 0;
            }
            else
            {
                GetComponent<Animator>().speed = 1;
            }
        }
        if (g.GetPaused())
        {
            return;
        }
        Vector3 pos = GetComponent<RectTransform>().anchoredPosition;
        float speed = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        pos.y -= speed;
        GetComponent<RectTransform>().anchoredPosition = pos;
        // Idle for 1 second, with the warning sprite from 0.75. Then it zaps for 0.3 seconds. The
        // collider is only on while zapping.
        timer += Time.deltaTime;
        if(zapping)
        {
            if(timer >= 0.3f)
            {
                zapping = false;
                timer = 0;
                s.sprite = sheet[0];
                GetComponent<BoxCollider2D>().enabled = false;
            } else if(timer >= 0.2f)
            {
                s.sprite = sheet[2];
            } else if(timer >= 0.1f)
            {
                s.sprite = sheet[3];
            }
        } else
        {
            if(timer >= 1f)
            {
                zapping = true;
                timer = 0;
                s.sprite = sheet[2];
                GetComponent<BoxCollider2D>().enabled = true;
                zap.Play();
            } else if(timer >= 0.75f)
            {
                s.sprite = sheet[1];
            }
        }
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height ||
            Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2 * Screen.width)
        {
            // The quest counts only a tentacle that left the screen without ever hitting the ship.
            if(!hitplayer)
            {
                g.gameObject.GetComponent<QuestManager>().QuestProgress(4, 1);
            }
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.SetSpeed(-20);
            g.AddStun(0.35f);
            g.Hit();
            hit.Play();
            hitplayer = true;
            g.tip = "Stop getting electrocuted lol";
        }
    }
}
