/*
 * Runs a pair of earth pillars that close in from both sides and then stand as a breakable block.
 * Update advances a stage counter. In stage 1 the pillars slide inward and a ship that touches
 * them is knocked back; once both reach their stop, the crush starts and the main collider takes
 * over. In stage 2 only a fast ship breaks the block, and in stage 3 the pillars are hidden after
 * a short delay. The whole object scrolls down each unpaused frame and is deleted below the
 * screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Earth : Encounter
{
    public RectTransform left;
    public RectTransform right;
    public AudioSource hit;
    public AudioSource smash;
    public AudioSource crush;
    private float timer;
    private int stage = 1;
    public override void Awake()
    {
        Setup();
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        if (stage == 0)
        {
            timer += Time.deltaTime;
            if (timer >= .2f)
            {
                timer = 0;
                stage++;
                right.GetComponent<BoxCollider2D>().enabled = true;
                left.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else if (stage == 1)
        {
            Vector3 rloc = right.anchoredPosition;
            if (rloc.x > 95)
            {
                // Each pillar moves 0.75 canvas widths per second and is snapped to ±95 on the
                // frame after it passes the stop.
                rloc.x += Time.deltaTime * -7.5f * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
            }
            else
            {
                rloc.x = 95;
            }
            right.anchoredPosition = rloc;
            Vector3 lloc = left.anchoredPosition;
            if (lloc.x < -95)
            {
                lloc.x += Time.deltaTime * 7.5f * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
            }
            else
            {
                lloc.x = -95;
            }
            left.anchoredPosition = lloc;
            // The test also passes on the frame where a pillar overshoots: on a 1080-wide canvas,
            // right at 100 moves 16.2 in a 0.02 s frame, lands at 83.8 and already counts as
            // closed.
            if (lloc.x >= -95 && rloc.x <= 95)
            {
                crush.Play();
                stage++;
                GetComponent<Animator>().SetTrigger("smash");
                right.GetComponent<BoxCollider2D>().enabled = false;
                left.GetComponent<BoxCollider2D>().enabled = false;
                // After this swap, ship contacts are judged by the stage 2 speed check instead of
                // the stage 1 knockback.
                GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else if (stage == 2)
        {
        }
        else if (stage == 3)
        {
            timer += Time.deltaTime;
            if (timer > .33)
            {
                right.GetComponent<Image>().enabled = false;
                left.GetComponent<Image>().enabled = false;
            }
        }
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            if (stage == 1)
            {
                g.SetSpeed(-15);
                g.AddStun(.25f);
                g.Hit();
                g.tip = "Don't get squished";
            }
            else if (stage == 2)
            {
                // A speed of exactly 20 breaks the pillar; below that the ship bounces back at the
                // negated speed.
                if (g.GetSpeed() < 20)
                {
                    g.SetSpeed(-g.GetSpeed());
                    g.AddStun(.5f);
                    hit.Play();
                    g.Hit();
                    g.tip = "Smash the earth pillar at high speed";
                }
                else
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                    GetComponent<Animator>().SetTrigger("break");
                    stage++;
                    smash.Play();
                    g.gameObject.GetComponent<QuestManager>().QuestProgress(10, 1);
                }
            }
        }
    }
}
