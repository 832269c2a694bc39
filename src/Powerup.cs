/*
 * A falling pickup that randomly becomes a magnet, shield or double-coin powerup when it wakes.
 * Each unpaused frame it moves down at a speed tied to the game speed and sways sideways. It
 * deletes itself once it leaves set screen bounds. On touching the object named "Ship", it applies
 * its power and deletes itself. Applying a power either restarts the timer of the matching
 * component already under the ship or spawns a new one as the ship's child and registers it with
 * the GameManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Powerup : Encounter
{
    public GameObject ship;
    public powerup_type pt;
    public enum powerup_type
    {
        magnet,
        shield,
        reverse,
        double_coin
    }
    public GameObject magnet;
    public GameObject shield;
    public GameObject reverse;
    public GameObject double_coin;

    public override void Awake()
    {
        Setup();
        ship = GameObject.Find("Ship");
        // Values up to .33 give magnet, up to .66 give shield, and the rest give double coin. Each
        // sprite index follows the enum order, so the reverse type is not produced by this roll.
        float rarity = UnityEngine.Random.Range(0f, 1f);
        if (rarity <= .33f)
        {
            pt = powerup_type.magnet;
            s.sprite = sheet[0];
        }
        else if (rarity <= .66f)
        {
            pt = powerup_type.shield;
            s.sprite = sheet[1];
        }
        else if (rarity <= 1f)
        {
            pt = powerup_type.double_coin;
            s.sprite = sheet[3];
        }
    }
    public override void Update()
    {
        if (g.GetPaused())
            return;
        Vector3 loc = GetComponent<RectTransform>().anchoredPosition;
        // Fall distance scales with how far the game speed exceeds 12.5, in tenths of canvas
        // height per second. At speed 22.5 the pickup falls one full canvas height per second.
        float y = Time.deltaTime * (g.GetSpeed() - 12.5f) * GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height / 10;
        loc.y -= y;
        // x is set outright from global time rather than added to, so every pickup sways in step
        // within ±300.
        loc.x = Mathf.Sin(2 * Time.time) * 300;

        GetComponent<RectTransform>().anchoredPosition = loc;
        // Deletes the pickup when it is more than 1.1 screens below, anchored above .35 of screen
        // height, or beyond twice the screen width sideways.
        if (Camera.main.WorldToScreenPoint(transform.position).y < -1.1f * Screen.height || loc.y > .35f * Screen.height || Mathf.Abs(Camera.main.WorldToScreenPoint(transform.position).x) > 2f * Screen.width)
        {
            Delete();
        }
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            ApplyPower();
            Delete();
        }
    }
    public void ApplyPower()
    {
        // Each branch checks g.active_powerups so that a repeat pickup refreshes the existing
        // child's timer instead of stacking a second instance.
        if (pt == powerup_type.magnet)
        {
            if (g.active_powerups.Contains(powerup_type.magnet))
            {
                ship.GetComponentInChildren<Magnet>().ResetTimer();
            }
            else
            {
                // Parenting to the ship makes the effect follow it, and lets
                // GetComponentInChildren find it later for a reset.
                Instantiate(magnet, ship.transform);

                g.AddPower(powerup_type.magnet);
            }
        }
        else if (pt == powerup_type.shield)
        {
            if (g.active_powerups.Contains(powerup_type.shield))
            {
                ship.GetComponentInChildren<Shield>().ResetTimer();
            }
            else
            {
                Instantiate(shield, ship.transform);
                g.AddPower(powerup_type.shield);
            }
        }
        else if (pt == powerup_type.reverse)
        {
            if (g.active_powerups.Contains(powerup_type.reverse))
            {
                ship.GetComponentInChildren<Reverse>().ResetTimer();
            }
            else
            {
                Instantiate(reverse, ship.transform);
                g.AddPower(powerup_type.reverse);
            }
        }
        else if (pt == powerup_type.double_coin)
        {
            if (g.active_powerups.Contains(powerup_type.double_coin))
            {
                ship.GetComponentInChildren<Double>().ResetTimer();
            }
            else
            {
                Instantiate(double_coin, ship.transform);
                g.AddPower(powerup_type.double_coin);
            }
        }
    }
}
