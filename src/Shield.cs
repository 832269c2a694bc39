/*
 * Declares another Power subtype with no members beyond those it inherits.
 */
using UnityEngine;

public class Shield : Power
{
}
