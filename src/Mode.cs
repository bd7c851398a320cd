/*
 * Two game modes; an unset Mode field defaults to Endless, value 0.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Mode
{
    Endless,
    BirdHunting
}
