/*
 * Declares a Power subtype that adds no members of its own.
 */
using UnityEngine;

public class Reverse : Power
{
}
