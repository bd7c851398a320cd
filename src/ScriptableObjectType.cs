/*
 * Serializable data for a level-design asset: each LevelDesign pairs a distance range with
 * ObjectDesign entries giving an object type, a spawn time range, a count range and appearance
 * probabilities overall and per platform. The constructors only copy arguments into fields and
 * check nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The min and max fields pair up as bounds, but nothing enforces min not exceeding max.
/// </summary>
[System.Serializable]
public struct ObjectDesign
{
    public TypeObjectDesign typeObjectDesign;
    public float minRandomTime;
    public float maxRandomTime;
    public int minCount;
    public int maxCount;
    public float probabilityAppear;
    public float probabilityOnPlatform1;
    public float probabilityOnPlatform2;
    public float probabilityOnPlatform3;

    // Constructor
    public ObjectDesign(TypeObjectDesign typeObjectDesign, float minRandomTime, float maxRandomTime,
                        int minCount, int maxCount, float probabilityAppear,
                        float probabilityOnPlatform1, float probabilityOnPlatform2, float probabilityOnPlatform3)
    {
        this.typeObjectDesign = typeObjectDesign;
        this.minRandomTime = minRandomTime;
        this.maxRandomTime = maxRandomTime;
        this.minCount = minCount;
        this.maxCount = maxCount;
        this.probabilityAppear = probabilityAppear;
        this.probabilityOnPlatform1 = probabilityOnPlatform1;
        this.probabilityOnPlatform2 = probabilityOnPlatform2;
        this.probabilityOnPlatform3 = probabilityOnPlatform3;
    }
}

[System.Serializable]
public struct LevelDesign
{
    public float minDistance;
    public float maxDistance;
    public List<ObjectDesign> objectDesigns;

    public LevelDesign(float minDistance, float maxDistance, List<ObjectDesign> objectDesigns)
    {
        this.minDistance = minDistance;
        this.maxDistance = maxDistance;
        // The list is stored by reference, so later edits to the caller's list show through.
        this.objectDesigns = objectDesigns;
    }
}

/// <summary>
/// Asset type whose levelDesigns list Unity serializes in the inspector.
/// </summary>
[System.Serializable]
public class ScriptableObjectTableClass : ScriptableObject
{
    public List<LevelDesign> levelDesigns;
}
