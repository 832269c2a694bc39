/*
 * When the double-coin power is destroyed, it tells g to remove that power.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Double : Power
{
    public void OnDestroy()
    {
        g.RemovePower(Powerup.powerup_type.double_coin);
    }
}
