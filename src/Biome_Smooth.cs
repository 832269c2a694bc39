/*
 * Declares a Biome subtype that keeps every inherited behavior unchanged.
 */
using UnityEngine;

public class Biome_Smooth : Biome
{

}
