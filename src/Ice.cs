/*
 * Ice obstacle that moves down the screen each frame while the game is unpaused and deletes itself
 * once it is well off screen. While the ship touches it, the game counts one more ice sheet and
 * sets frozen, and leaving reverses both.
 */
using UnityEngine;


public class Ice : Encounter
{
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

        Vector3 pos = this.GetComponent<RectTransform>().anchoredPosition;
        // Speed is in tenths of canvas height per second: speed 1 on a 1000-high canvas moves 100
        // units a second.
        pos.y -= Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;

        this.GetComponent<RectTransform>().anchoredPosition = pos;

        //clean up
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2.0f * Screen.width)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.AddIceSheet(1);
            g.SetFrozen(true);
            // Reports one unit of progress to quest 8 per contact.
            g.gameObject.GetComponent<QuestManager>().QuestProgress(8, 1);
            g.tip = "Start sliding with a higher speed to pass over the ice faster";
        }
    }
    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // Undoes the count added on enter so overlapping sheets balance out.
            g.AddIceSheet(-1);
            g.SetFrozen(false);
        }
    }
}
