/*
 * Ice variant of the biome that also plays the enter sound when set up.
 */
using UnityEngine;

public class Biome_Ice : Biome
{
    public AudioSource enter;

    /// <summary>
    /// Repeats the base steps rather than calling them, so any change to Biome.Setup must be copied
    /// here.
    /// </summary>
    public override void Setup()
    {
        if(tier < 5)
        {
            tier++;
        }
        fleet.GetComponent<Animator>().runtimeAnimatorController = animator;
        enter.Play();
    }
}
