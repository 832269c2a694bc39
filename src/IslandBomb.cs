/*
 * Runs a scrolling island that punishes a tap. The first tap lowers the ship's speed by 50 through
 * ChangeSpeed, adds stun, takes gold, plays a sound and switches the sprite, and the looted flag
 * makes every later tap do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IslandBomb : Encounter
{
    public int lootnum;
    public bool looted;
    public override void Awake()
    {
        Setup();
        lootnum = b.tier * 2 + 10;
        s.sprite = sheet[0];
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Delete();
        }
    }
    public override void Tap()
    {
        if (looted)
            return;
        g.ChangeSpeed(-50);
        g.AddStun(.5f);
        // The penalty is 15 gold per tier, so tier 3 loses 45.
        g.AddGold(-15 * b.tier);
        g.Hit();
        GetComponent<AudioSource>().Play();
        looted = true;
        s.sprite = sheet[1];
        g.tip = "Don't tap on bombs idiot";
    }
}
