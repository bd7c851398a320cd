using UnityEngine;

/// <summary>
/// A tile of the endless level. The heights of rows 2 and 3 are read from the prefab by DataManager.
/// </summary>
public class PlatformController : MonoBehaviour
{
    public float PointAppearPlatform2Y;
    public float PointAppearPlatform3Y;

    // How far the hero may run past a tile before it is recycled; more than the camera's half
    // width (GamePlayVariable.GetWidth(), about 8.9 at size 5 and 16:9) so it leaves off screen.
    [SerializeField] float distanceRecycle = 12;

    void Update()
    {
        if (Controller2D.instance.transform.position.x - transform.position.x > distanceRecycle)
        {
            gameObject.Recycle();
        }
    }
}
