/*
 * Runs an iceball that rises from below the canvas, explodes at a fixed line and slows the ship if
 * the ship touches it during the blast. Its flight, placement and pause handling follow the same
 * rules as Spell_0. After the blast its image and collider go away at .33 s, but the object
 * lingers until 5 s. A ship hit lowers the speed multiplier by .5 through ChangeSpeedMulti, tints
 * the ship and starts a one-second slow that Update later undoes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Spell_2 : Encounter
{
    private bool boomin;
    private float timer;
    private bool slowed;
    private float slow_timer;
    private bool hitplayer;
    public bool right = true;
    private float speed_y = 12;
    private float speed_x = 2;
    public override void Awake()
    {
        Setup();
        // This uses the same insertion index as Spell_0, so eight siblings stay after it and draw
        // over it.
        transform.SetSiblingIndex(transform.parent.childCount - 9);
    }
    public void Start()
    {
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        loc.y = -GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height - 250;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (loc.x > 0)
        {
            right = false;
        }
    }
    public override void Update()
    {
        if (GetComponent<Animator>())
        {
            if (g.GetPaused())
                GetComponent<Animator>().speed = 0;
            else
                GetComponent<Animator>().speed = 1;
        }
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;

        float y;
        if (!boomin)
            y = Time.deltaTime * -speed_y * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        else
        {
            timer += Time.deltaTime;
            // The 5 s lifetime outlasts the slow: a hit can only land between .165 and .33 s, so
            // the 1 s restore runs by about 1.33 s, before deletion.
            if (timer > 5)
            {
                if (!hitplayer)
                {
                    g.GetComponent<QuestManager>().QuestProgress(12, 1); // SPELL QUEST PROGRESS
                }
                Delete();
            }
            else if (timer > .33)
            {
                // From here the shot is invisible and cannot be hit, but it stays alive so Update
                // can still finish a running slow.
                GetComponent<Image>().enabled = false;
                GetComponent<CircleCollider2D>().enabled = false;
            }
            else if (timer > .165)
            {
                GetComponent<CircleCollider2D>().enabled = true;
            }
            y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        }
        // A second hit does not restart slow_timer, so the slow ends one second after the first
        // hit that set slowed.
        if (slowed)
        {
            slow_timer += Time.deltaTime;
            if (slow_timer >= 1)
            {
                // This runs once per slow, because slowed is cleared in the same step.
                g.ChangeSpeedMulti(.5f);
                slowed = false;
                slow_timer = 0;
                GameObject.Find("Ship").GetComponent<Image>().color = new Color(255, 255, 255);
            }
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
                g.GetComponent<QuestManager>().QuestProgress(12, 1); // SPELL QUEST PROGRESS
            }
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // Each contact sets the speed to -10 with 0.1 s of stun, even while the ship is
            // already slowed.
            g.SetSpeed(-10);
            g.AddStun(.1f);
            g.Hit();
            // A second hit while slowed takes nothing more, so the one +.5 gives it back.
            if (!slowed)
            {
                g.ChangeSpeedMulti(-.5f);
            }
            slowed = true;
            hitplayer = true;
            GameObject.Find("Ship").GetComponent<Image>().color = new Color(0, 255, 255);
            g.tip = "Pause and let the iceballs explode in front of you";
        }
    }
}
