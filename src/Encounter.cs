/*
 * Base class for the obstacles a biome spawns. Setup finds the managers on the object named
 * "GameManager", adds every AudioSource on this object to the SoundBar's volume list and applies
 * the saved sound volume. Delete takes those sources off the list before it destroys the object.
 * Subclasses override Awake, Update and Tap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Encounter : MonoBehaviour
{
    public ShipManager m;
    public GameManager g;
    public QuestManager q;
    public Image s; // sprite for animations
    public Biome b;
    public Sprite[] sheet;

    public void Setup()
    {

        g = GameObject.Find("GameManager").GetComponent<GameManager>();
        m = GameObject.Find("GameManager").GetComponent<ShipManager>();
        q = GameObject.Find("GameManager").GetComponent<QuestManager>();
        // This is replaced when Biome.Spawn assigns b after Instantiate.
        b = g.GetBiome();

        AudioSource[] temp = GetComponents<AudioSource>();
        if (temp.Length > 0)
        {
            for(int i =0; i<temp.Length; i++)
            {
                GameObject.Find("SoundBar").GetComponent<VolumeController>().stuff.Add(temp[i]);
                // Falls back to 0.5 when no volume has been saved yet.
                temp[i].volume = PlayerPrefs.GetFloat("SoundsVolume", 0.5f);
            }
        }
    }

    public void Delete()
    {
        // Delete must run instead of a plain Destroy, or the volume list keeps entries for
        // destroyed sources.
        if(GetComponent<AudioSource>())
        {
            AudioSource[] temp = GetComponents<AudioSource>();
            for (int i = 0; i < temp.Length; i++)
            {
                GameObject.Find("SoundBar").GetComponent<VolumeController>().stuff.Remove(temp[i]);
            }
        }
        Destroy(this.gameObject);
    }
    public virtual void Awake()
    {

    }
    public virtual void Update()
    {

    }
    public virtual void Tap()
    {

    }

    public void SpawnToolTip(GameObject tt, string s)
    {
        GameObject spawned_tip = Instantiate(tt, GameObject.Find("Canvas").transform);
        // Points the tooltip at this encounter, and the text goes into the shared tutorial
        // overlay.
        spawned_tip.GetComponent<ToolTip>().SetTarget(GetComponent<RectTransform>());
        g.tutorial_overlay.GetComponentInChildren<Text>().text = s;
    }

}
