/*
 * Runs a scrolling circle that flips swipe input while the ship overlaps it. Entering contact
 * calls SetFlippedSwiping(true) and leaving calls it with false, so the effect lasts as long as
 * the collision.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MagicCircle : Encounter
{
    public override void Awake()
    {
        Setup();
    }

    // Update is called once per frame
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        // The circle is deleted once it is below the screen or more than two screen widths off to
        // the side.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2f * Screen.width)
        {
            Delete();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.SetFlippedSwiping(true);
        }
    }
    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            g.SetFlippedSwiping(false);
        }
    }
}
