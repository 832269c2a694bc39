/*
 * Raises tier by one, capped at five, then gives the fleet this biome's animator and plays the
 * entry sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Biome_Kraken : Biome
{
    public AudioSource enter;

    public override void Setup()
    {
        if(tier < 5)
        {
            tier += 1;
        }
        fleet.GetComponent<Animator>().runtimeAnimatorController = animator;
        enter.Play();
    }
}
