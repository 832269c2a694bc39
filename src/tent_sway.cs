/*
 * Falls with the canvas like the other tents. On touching the collider named Ship, it either
 * punishes a slow run or, at g.GetSpeed() of 20 or more, hides itself, disables its collider and
 * pays gold.
 */
using UnityEngine;
using UnityEngine.UI;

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
            // The threshold is strict: speed 19.9 costs 25 speed and stuns, while speed 20 smashes
            // through and pays b.tier * 10, such as 30 at tier 3.
            if (g.GetSpeed() < 20)
            {
                g.ChangeSpeed(-25);
                g.AddStun(0.5f);
                g.Hit();
            } else
            {
                GetComponent<Image>().enabled = false;
                GetComponent<BoxCollider2D>().enabled = false;
                g.AddGold(b.tier * 10);
            }
        }
    }
}
