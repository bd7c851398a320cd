using UnityEngine;

/// <summary>
/// Half the main camera's view in world units.
/// </summary>
public static class GamePlayVariable
{
    public static float GetHeight()
    {
        return Camera.main.orthographicSize;
    }

    public static float GetWidth()
    {
        return Camera.main.orthographicSize * Camera.main.aspect;
    }
}
