/*
 * Runs a bird that flies across the canvas and can be tapped once for gold. Start picks a side at
 * random, and Update drifts it sideways at half a canvas width per second while it scrolls down
 * with the speed from g. Tap pays lootnum, turns off the collider and sets ending, after which
 * Update steps through the remaining sprites and hides the image. The bird is deleted once it
 * leaves the screen downward or sideways.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Bird : Encounter
{
    private float timer;
    private bool ending;
    public int lootnum;
    private bool looted;
    private bool right = true;
    public override void Awake()
    {
        Setup();
        // Gold grows by 5 per tier from 45, so tier 2 gives 55.
        lootnum = b.tier * 5 + 45;
        s.sprite = sheet[0];
        // Placing it right after Ship among its siblings makes it draw over the ship.
        transform.SetSiblingIndex(GameObject.Find("Ship").transform.GetSiblingIndex() + 1);
    }
    public void Start()
    {
        float x;
        // Range(0,2) on ints returns 0 or 1, so each side has even odds; when it starts on the
        // left, the sprite is turned 180 degrees and flies right.
        if (UnityEngine.Random.Range(0,2) == 0)
        {
            right = true;
            Vector3 vRot = GetComponent<RectTransform>().eulerAngles;
            vRot.z = 180;
            GetComponent<RectTransform>().eulerAngles = vRot;
            x = -300;
        }
        else
        {
            right = false;
            x = 300;
        }
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        loc.x = x;
        loc.y = 75;
        GetComponent<RectTransform>().anchoredPosition = loc;
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        float y = Time.deltaTime * g.GetSpeed() * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        if (right)
        {
            loc.x += Time.deltaTime * 5 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        else
        {
            loc.x -= Time.deltaTime * 5 * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.width / 10;
        }
        GetComponent<RectTransform>().anchoredPosition = loc;
        if (ending)
        {
            timer += Time.deltaTime;
            if (timer >= .3f)
            {
                GetComponent<Image>().enabled = false;
            }
            else if (timer >= .2f)
            {
                s.sprite = sheet[3];
            }
            else if (timer >= .1f)
            {
                s.sprite = sheet[2];
            }
        }
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2f * Screen.width)
        {
            Delete();
        }
    }
    public override void Tap()
    {
        if (looted)
            return;
        looted = true;
        g.AddGold(lootnum);
        GetComponent<AudioSource>().Play();
        GetComponent<BoxCollider2D>().enabled = false;
        ending = true;
        s.sprite = sheet[1];
        g.gameObject.GetComponent<QuestManager>().QuestProgress(1, 1); // BIRDS QUEST PROGRESS
    }
}
