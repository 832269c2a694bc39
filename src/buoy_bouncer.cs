/*
 * Buoy obstacle that knocks the ship back when hit.
 */
using UnityEngine;

public class buoy_bouncer : Encounter
{
    public override void Awake()
    {
        Setup();
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.name == "Ship")
        {
            // Sets speed to -25, stuns for 0.5 and registers a hit.
            g.SetSpeed(-25.0f);
            g.AddStun(0.5f);
            g.Hit();
            g.tip = "Go between the buoys for a speed boost, hitting themm will knock you back";
        }
    }
}
