/*
 * At Awake, loads each ship's sprites from Resources under Ships/ plus its array index.
 */
using UnityEngine;

public class ShipManager : MonoBehaviour {
    
    public Ship[] ships;

    private void Awake()
    {
        for(int i = 0; i < ships.Length; i++)
        {
            ships[i].sheet = Resources.LoadAll<Sprite>("Ships/" + i.ToString());
        }
    }
}
