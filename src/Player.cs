using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved with BinaryFormatter by PlayerManager, so field names and types make up the save format.
/// Any new field type must also be listed in PlayerBinder.
/// </summary>
[System.Serializable]
public class Player
{

    private int s_equipped;  // index of current equipped ship
    private List<int> s_favs; // list of indices of ships added to favs
    public bool[] s_unlocked = new bool[0]; // boolean array of unlocks

    public int gold; // gold from currency

    private int d_total; // stat distance traveled, total
    private int d_most; // stat most distance traveled, one time

    private int g_total; // stat gold made, total
    private int g_most; // stat most gold collected in one run

    private int q_done; // stat quests completed

    private int score; // combination? of all of the stats we're tracking, highest score is top of the leader board (privately owned)

    public List<string> used_promos; // strings of used promo codes

    public int ggg;
    public int gggg;

    public bool t;



    //before s_favs was instantiated
    public Player(int n)
    {
        s_unlocked = new bool[n];
        s_unlocked[0] = true;
        for(int i = 1; i < s_unlocked.Length; ++i)
        {
            s_unlocked[i] = false;
        }

        s_favs = new List<int>();
        used_promos = new List<string>();

        s_equipped = 0;

        gold = d_total = d_most = g_total = g_most = score = q_done = 0;


        t = false;
    }

    #region ship-related
    public bool GetUnlocked(int i)
    {
        // Indices past the end grow the array to 90 entries first. The new entries are locked.
        if (i >= s_unlocked.Length)
        {
            PatchSUnlocked(90);
        }
        return s_unlocked[i];
    }

    public void SetUnlocked(int i)
    {
        // No growth here, so i must already be in range.
        s_unlocked[i] = true;
    }

    public int GetEquipped()
    {
        return s_equipped;
    }

    public void SetEquipped(int i)
    {
        s_equipped = i;
    }

    public int GetGold()
    {
        return gold;
    }

    public void SetGold(int i)
    {
        gold = i;
    }

    //this is in case we didn't have enough starter ships to start favorites (only 2 right now, that should do)
    public void ToggleFav(int i)
    {
        if (s_favs.Contains(i))
        {
            s_favs.Remove(i);
        }
        else
        {
            s_favs.Add(i);
        }
    }

    public bool IsFav(int i)
    {
        return s_favs.Contains(i);
    }

    public int NumFavs()
    {
        return s_favs.Count;
    }

    public int RandomFav()
    {
        // Throws when there are no favourites, so check NumFavs first.
        return s_favs[Random.Range(0, s_favs.Count)];
    }

    /// <summary>
    /// Ship 0 is unlocked on a new profile, so owned is normally not empty.
    /// </summary>
    public int RandomOwned()
    {
        List<int> owned = new List<int>();
        for(int i = 0; i < s_unlocked.Length; ++i)
        {
            if (s_unlocked[i])
            {
                owned.Add(i);
            }
        }

        return owned[Random.Range(0, owned.Count)];
    }

    #endregion
    #region statistic-related

    // distance stuff
    public int GetDTotal()
    {
        return d_total;
    }

    public void AddDTotal(int i)
    {
        d_total += i;
    }

    public int GetDMost()
    {
        return d_most;
    }

    public void SetDMost(int i)
    {
        d_most = i;
    }

    // gold stuff
    public int GetGTotal()
    {
        return g_total;
    }

    public void AddGTotal(int i)
    {
        g_total += i;
    }

    public int GetGMost()
    {
        return g_most;
    }

    public void SetGMost(int i)
    {
        g_most = i;
    }

    #endregion
    #region important leader-board things
    public void SetScore(int i)
    {
        score = i;
    }

    public int GetScore()
    {
        return score;
    }
    #endregion
    #region less-relevant tracking
    public bool GetT()
    {
        return t;
    }


    public void AddQDone()
    {
        q_done++;
    }

    public int GetQDone()
    {
        return q_done;
    }

    public void SetT(bool i)
    {
        t = i;
    }
    #endregion


    // Resizes the unlock array to the given length, keeping the existing unlocks that fit
    public void PatchSUnlocked(int l)
    {
        if(used_promos == null)
        {
            used_promos = new List<string>();
        }

        bool[] temp = new bool[l];
        
        for(ggg = 0; ggg < s_unlocked.Length && ggg < l; ggg++)
        {
            gggg = l;
            temp[ggg] = s_unlocked[ggg];
        }

        for(int i = s_unlocked.Length; i < temp.Length; ++i)
        {
            temp[i] = false;
        }

        s_unlocked = temp;
    }


    /// <summary>
    /// Determines if a promo code has been used before, only works for false for right now, adds code to list otherwise
    /// </summary>
    /// <param name="s">the promo code being tested against</param> 
    public bool Redeem(string s)
    {
        if (used_promos.Contains(s))
        {
            return false;
        }

        used_promos.Add(s);
        return true;
    }

}
