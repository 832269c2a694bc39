/*
 * Marks each coin-tagged object that touches the magnet as magnetized and keeps it in mgl, clears
 * the mark when contact ends, and when the magnet is destroyed clears it on every coin still
 * listed, so none keeps drifting to the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Magnet : Power
{
    public List<Coin> mgl;

    public void OnDestroy()
    {
        for (int i = 0; i < mgl.Count; i++) {
            mgl[i].magnetized = false;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "coin")
        {
            collision.gameObject.GetComponent<Coin>().magnetized = true;
            mgl.Add(collision.gameObject.GetComponent<Coin>());
        }
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "coin")
        {
            collision.gameObject.GetComponent<Coin>().magnetized = false;
            mgl.Remove(collision.gameObject.GetComponent<Coin>());
        }
    }
}
