/*
 * Lists mission kinds: killing creeps of any or one kind, combo kills, running a distance, or
 * picking up items.
 */
using UnityEngine;

public enum TypeMission
{
    KillAnyCreep,//0
    RunDistance,
    ComboKill,
    EatShieldItem,
    EatHealItem,
    EatTrippleShotItem,
    KillArcherCreep,
    KillBigCreep,
    KillFlyAttackCreep,
    KillFlyCreep,
    KillMovingCreep,
    KillNormalCreep,
    KillShieldCreep
}
