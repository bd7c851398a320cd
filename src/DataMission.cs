/*
 * Nests mission data: DataMission lists Missions, each pairing a TypeMission with a list of
 * ContentMission entries holding level, names, count and coin bonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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
