using UnityEngine;

[System.Serializable]
public class Ship
{
    public string name; // special name for display in shop box

    public enum Rarity {rare, super_rare, ultra_rare, legendary }
    public Rarity rarity; //the rarity of the ship, determines the gold needed to buy it

    private bool owned;

    /// <summary>
    /// Filled at runtime by ShipManager from Resources/Ships/&lt;index&gt;.
    /// </summary>
    public Sprite[] sheet;

}
