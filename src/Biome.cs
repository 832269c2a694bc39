/*
 * Picks and places encounter obstacles for the current area. Encounter draws one random number and
 * walks e, adding up each spawn_chance until the draw falls inside an entry's share, then hands
 * that entry to Spawn. Both Spawn overloads put the prefab under the object named "Canvas", anchor
 * it at top-center, set x from a lane index and y to 125, and point its Encounter back at this
 * Biome. Setup raises tier by one, up to 5, and swaps the animator on fleet.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Biome : MonoBehaviour
{
    public EncounterSpawn[] e;

    public GameManager gm;
    public ShipManager sm;

    public int tier;
    private bool spawn_anim;
    private int frame;

    public GameObject fleet;
    public RuntimeAnimatorController animator;
    public virtual void Setup()
    {
        // Caps tier at 5, so repeated calls stop raising it there.
        if (tier < 5)
        {
            tier++;
        }

        fleet.GetComponent<Animator>().runtimeAnimatorController = animator;
    }
    public virtual void Encounter()
    {
        // Weighted pick: with chances 0.2 and 0.5, a draw of 0.6 fails 0.2, then passes 0.7 and
        // spawns e[1]; if the chances add up to less than the draw, nothing spawns.
        float rand = UnityEngine.Random.Range(0f,1f);
        float p = 0f;
        for(int i =0; i<e.Length;i++)
        {
            if(rand <= e[i].spawn_chance + p)
            {
                Spawn(e[i]);
                break;
            }
            p+=e[i].spawn_chance;
        }
        
    }
    public virtual GameObject Spawn(EncounterSpawn e)
    {
        GameObject spawned_encounter = Instantiate(e.prefab, GameObject.Find("Canvas").transform);

        spawned_encounter.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        spawned_encounter.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        Vector3 pos = spawned_encounter.GetComponent<RectTransform>().anchoredPosition;

        // Picks one of the lanes this entry lists, so an entry can be limited to certain columns.
        int l = e.lanes[UnityEngine.Random.Range(0, e.lanes.Length)];

        // Lanes 0, 1 and 2 map to x = -250, 0 and 250; any other value keeps the prefab's own x.
        if (l == 0)
        {
            pos.x = -250;
        }
        else if (l == 1)
        {
            pos.x = 0;
        }
        else if (l == 2)
        {
            pos.x = 250;
        }
        pos.y = 125f;
        pos.z = 0;

        spawned_encounter.GetComponent<RectTransform>().anchoredPosition = pos;
        // Index 2 puts the encounter just above the first two children of the canvas in draw
        // order.
        spawned_encounter.transform.SetSiblingIndex(2);
        // Set after Instantiate, so it replaces the biome that the encounter's Awake fetched
        // through Setup.
        spawned_encounter.GetComponent<Encounter>().b = this;
        return spawned_encounter;
    }
    /// <summary>
    /// Same placement as the other overload, but the caller chooses the prefab and lane directly.
    /// </summary>
    public GameObject Spawn(GameObject prefab, int l)
    {
        GameObject spawned_encounter = Instantiate(prefab, GameObject.Find("Canvas").transform);

        spawned_encounter.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        spawned_encounter.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        Vector3 pos = spawned_encounter.GetComponent<RectTransform>().anchoredPosition;

        if (l == 0)
        {
            pos.x = -250;
        }
        else if (l == 1)
        {
            pos.x = 0;
        }
        else if (l == 2)
        {
            pos.x = 250;
        }
        pos.y = 125f;
        pos.z = 0;

        spawned_encounter.GetComponent<RectTransform>().anchoredPosition = pos;
        spawned_encounter.transform.SetSiblingIndex(2);
        spawned_encounter.GetComponent<Encounter>().b = this;
        return spawned_encounter;
    }
}
