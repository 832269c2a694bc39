/*
 * A tentacle that scrolls down and, once it reaches half the canvas height below centre, grabs the
 * ship. The grab stops the ship, stuns it, and sets a tip telling the player to tap. About 0.083 s
 * later a tap frees the ship: the stun is undone, the collider is turned off and quest 7
 * progresses. After 0.66 s more its image is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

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
        // The animator is frozen while paused, before the paused return below, so the grab
        // animation waits too.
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
        // The state == 0 check makes the grab happen once per tentacle.
        if(pos.y <= -GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 2 && state == 0)
        {
            GetComponent<Animator>().SetTrigger("grab");
            grab.Play();
            g.SetSpeed(0);
            // This stun is cancelled by the -9999999 in Tap, not by time.
            g.AddStun(9999999);
            state = 1;
            g.tip = "Tap the tentacles holding you to break free";
        }
        if(state == 1)
        {
            timer += Time.deltaTime;
            // State 1 only waits out this short delay before taps count.
            if(timer > 0.083)
            {
                timer = 0;
                state = 2;
            }
        }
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
        // Taps in any other state are ignored, including during the first 0.083 s of the grab.
        if(state == 2)
        {
            state = 3;
            GetComponent<Animator>().SetTrigger("release");
            GetComponent<BoxCollider2D>().enabled = false;
            g.AddStun(-9999999);
            ungrab.Play();
            g.gameObject.GetComponent<QuestManager>().QuestProgress(7, 1);
        }
    }
}
