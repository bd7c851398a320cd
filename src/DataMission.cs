using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity stores enum fields as integers, so reordering or inserting members shifts saved mission
/// types.
/// </summary>
public enum TypeMission
{
    KillFly,
    KillEvilTreeHouse,
    KillErectFlower,
    TimePlayerEndless,
    ScoreEndless,
    UseItem
}

[Serializable]
public struct ContentMission
{
    public int level;
    public string[] name;
    public int count;
    public int coinBonus;
}

[Serializable]
public struct Mission
{
    public TypeMission typeMission;
    public List<ContentMission> contentMissions;
}

[Serializable]
public struct DataMission
{
    public List<Mission> levelMissions;
}
