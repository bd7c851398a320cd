using UnityEngine;

/// <summary>
/// Spawn makes a fresh copy of the prefab, active, so every creep, item and arrow starts from its
/// prefab's state; Recycle destroys it at the end of the frame.
/// </summary>
public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = Object.Instantiate(prefab, position, rotation, parent);
        obj.SetActive(true);
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        return Spawn(prefab, parent, position, prefab.transform.rotation);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    public static void Recycle(this GameObject obj)
    {
        Object.Destroy(obj);
    }
}
