/*
 * Runs a scrolling underwater spot played with two taps. The first tap surfaces it with a
 * coin-flip outcome, and a second tap within 0.75 s pays or takes lootnum and destroys it. If that
 * window lapses, up resets and the next tap flips again.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Underwater : Encounter
{
    public int lootnum;
    public bool up;
    private bool good;
    private float timer;
    public override void Awake()
    {
        Setup();
        // Tier 3 gives 30, won or lost in full.
        lootnum = b.tier * 10;
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (up)
        {
            // The window only counts unpaused frames, since Update returns early while paused.
            timer += Time.deltaTime;
            if (timer > .75f)
            {
                up = false;
                timer = 0;
            }
        }
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height)
        {
            Destroy(gameObject);
        }
    }
    public override void Tap()
    {
        if (up)
        {
            if (good)
            {
                g.AddGold(lootnum);
            }
            else
            {
                g.AddGold(-lootnum);
                g.Hit();
            }
            Destroy(gameObject);
        }
        else
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
                good = true;
            else
                good = false;
            up = true;
        }
    }
}
