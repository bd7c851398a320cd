using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One group per mission slot; DataManager.LoadDataMission draws one mission from each.
/// </summary>
[Serializable]
public class ScriptableObjectMission : ScriptableObject
{
    public List<DataMission> dataMissions;
}
