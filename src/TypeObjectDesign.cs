/*
 * Lists design object kinds (platforms, creeps, trap, item, gold, Deep), each with an explicit
 * integer value from 0 to 12.
 */
using UnityEngine;

public enum TypeObjectDesign
{
    Platform2 = 0,
    Platform3 = 1,
    NormalCreep = 2,
    FlyCreep = 3,
    Trap = 4,
    MovingCreep = 5,
    FlyAttackCreep = 6,
    ShieldCreep = 7,
    ArcherCreep = 8,
    BigCreep = 9,
    Item = 10,
    Gold = 11,
    Deep = 12
}
