using UnityEngine;

/// <summary>
/// One entry of a biome's spawn table: the encounter, its chance out of 1 and the lanes it may
/// take.
/// </summary>
[System.Serializable]
public class EncounterSpawn
{
    public GameObject prefab;
    public float spawn_chance;
    public int[] lanes;
}
