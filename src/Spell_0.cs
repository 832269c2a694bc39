/*
 * Runs a fireball that rises from below the canvas toward its lower part, explodes, and earns
 * quest 11 progress on deletion unless it touched the ship. Before the blast, Update flies it by
 * its own speeds. After the blast it drifts with the scroll while a timer enables the collider at
 * .165 s and deletes the fireball at .33 s. A ship collision sets the speed to -25, adds stun and
 * sets hitplayer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Spell_0 : Encounter
{
    private bool boomin;
    private float timer;
    private bool hitplayer;
    public bool right = true;
    private float speed_y = 12;
    private float speed_x = 2;
    public override void Awake()
    {
        Setup();
        // Index childCount - 9 leaves eight siblings after it, and those draw on top of it.
        transform.SetSiblingIndex(transform.parent.childCount - 9);
    }
    public void Start()
    {
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        loc.y = -GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height - 250;
        GetComponent<RectTransform>().anchoredPosition = loc;
        // Starting right of centre sends it left, and starting at or left of centre sends it
        // right, so it travels toward the middle.
        if (loc.x > 0)
        {
            right = false;
        }
    }
    public override void Update()
    {
        if (GetComponent<Animator>())
        {
            // Freezing the animator while paused keeps the explosion animation in step with the
            // halted movement.
            if (g.GetPaused())
                GetComponent<Animator>().speed = 0;
            else
                GetComponent<Animator>().speed = 1;
        }
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;

        float y;
        // Before the blast, -speed_y makes loc.y rise at 1.2 canvas heights per second; afterwards
        // the shot moves with the scroll like the other encounters.
        if (!boomin)
            y = Time.deltaTime * -speed_y * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        else
        {
            timer += Time.deltaTime;
            if (timer > .33)
            {
                if (!hitplayer)
                {
                    g.GetComponent<QuestManager>().QuestProgress(11, 1); // SPELL QUEST PROGRESS
                }
                Delete();
            }
            else if (timer > .165)
            {
                GetComponent<CircleCollider2D>().enabled = true;
            }
            y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        }
        loc.y -= y;
        if (right)
        {
            loc.x += Time.deltaTime * speed_x * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        else
        {
            loc.x -= Time.deltaTime * speed_x * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = loc;
        // The blast line sits 250 above minus half the canvas height: on a 1920-high canvas the
        // shot starts at -2170 and explodes at -710, after about 0.63 s of flight.
        if (loc.y >= -GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 2 + 250 && !boomin)
        {
            GetComponent<Animator>().SetTrigger("boom");
            GetComponent<AudioSource>().Play();
            speed_y = 0;
            speed_x = 0;
            boomin = true;
        }
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2f * Screen.width)
        {
            if (!hitplayer)
            {
                g.GetComponent<QuestManager>().QuestProgress(11, 1); // SPELL QUEST PROGRESS
            }
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.SetSpeed(-25);
            g.AddStun(.4f);
            g.Hit();
            hitplayer = true;
            g.tip = "Pause and let the fireballs explode in front of you";
        }
    }
}
