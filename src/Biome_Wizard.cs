/*
 * Setup raises tier by one up to a cap of 5, swaps the fleet's animator controller and plays the
 * entry sound.
 */
using UnityEngine;

public class Biome_Wizard : Biome
{
    public AudioSource enter;
    public override void Setup()
    {
        if (tier < 5)
        {
            tier++;
        }
        fleet.GetComponent<Animator>().runtimeAnimatorController = animator;
        enter.Play();
    }

}
