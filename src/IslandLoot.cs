/*
 * Runs a scrolling island that pays gold on its first tap. That tap records quest progress, picks
 * a sound by whether the double-coin powerup is active and switches to the looted sprite, and the
 * looted flag ignores later taps.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IslandLoot : Encounter
{
    public int lootnum;
    public bool looted;
    public AudioSource single;
    public AudioSource single_double;
    public override void Awake()
    {
        Setup();
        // The reward is 2 per tier plus 10, so tier 3 gives 16.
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
        g.gameObject.GetComponent<QuestManager>().QuestProgress(3, 1); // ISLAND QUEST PROGRESS
        g.AddGold(lootnum);
        // Only the sound depends on the powerup here; lootnum is passed to AddGold either way.
        if (g.active_powerups.Contains(Powerup.powerup_type.double_coin))
        {
            single_double.Play();
        }
        else
        {
            single.Play();
        }
        looted = true;
        s.sprite = sheet[1];
    }
}
