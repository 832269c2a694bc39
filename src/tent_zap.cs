/*
 * Falls with the canvas and zaps on a timer: it shows a warning sprite from 0.75 s, then at 1 s
 * starts a 0.3 s zap with its collider enabled and a sound. Awake picks the short or long sprite
 * set at random. A Ship collision hits and sets hitplayer; if the tent leaves the screen without
 * one, quest 4 advances.
 */
using UnityEngine;
using UnityEngine.UI;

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
        if(Random.Range(0, 2) == 0)
        {
            sheet = sheet1;
            // The short set's first zap comes after 0.4 s, with its warning after 0.15 s. The long
            // set starts at 0 and waits the full second.
            timer = 0.6f;
        } else
        {
            sheet = sheet2;
        }
        s.sprite = sheet[0];
    }

    public override void Update()
    {
        // When an Animator is attached, its speed tracks the pause state every frame, including
        // paused ones, because this runs before the early return.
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
        timer += Time.deltaTime;
        if(zapping)
        {
            // The checks run largest-first. A zap shows sheet[2] from 0 s, sheet[3] from 0.1 s and
            // sheet[2] again from 0.2 s. At 0.3 s it returns to sheet[0] with the collider off and
            // the timer restarted, so the next zap fires 1 s later.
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
