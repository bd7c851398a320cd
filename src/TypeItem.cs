/*
 * Five item kinds; X2Coin is value 0, hence the default.
 */
using UnityEngine;
using UnityEngine.UI;

public enum TypeItem
{
    X2Coin,
    TrippleArrow,
    BombArrow,
    SlowDown,
    Shield
}
