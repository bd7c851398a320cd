/*
 * Base for pickups that fly along a DOTween path toward the controller and apply a subclass effect
 * on contact. OnStart empties the reused waypoint list, SetPath fills it and Move tweens along it,
 * recycling the object when the tween ends. Endless mode builds a zig-zag heading left; other
 * modes use a straight two-point line. Touching a Player-tagged object kills the tween and calls
 * Affect with recycling requested.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public abstract class Item : MonoBehaviour
{
    /// <summary>
    /// Created in Awake, so SetPath must not run before Awake.
    /// </summary>
    List<Vector3> path;
    public float distanceX, distanceY;
    public float duration;
    public float durationRun;
    public float probabilityAppear;
    // Vị trí của Item khi xuất hiện theo từng Platform
    public float PointAppearPlatform1Y;
    public float PointAppearPlatform2Y;
    public float PointAppearPlatform3Y;

    void Awake()
    {
        path = new List<Vector3>();
    }

    public void SetPath()
    {
        if (Manager.instance.mode == Mode.Endless)
        {
            int num = 1;
            path.Add(transform.position);
            // Example: start x 10, distanceX 2, controller x 5 gives points at x 8, 6, 4, with y
            // alternating +distanceY and -distanceY around the start.
            while (path[path.Count - 1].x > Controller2D.instance.transform.position.x)
            {
                if(num%2 == 0)
                {
                    path.Add(new Vector3(transform.position.x - num * distanceX, transform.position.y - distanceY, transform.position.z));
                }
                else
                {
                    path.Add(new Vector3(transform.position.x - num * distanceX, transform.position.y + distanceY, transform.position.z));
                }
                num++;
            }
            Move(durationRun);
        }
        else
        {
            path.Add(transform.position);
            // The target is sampled once, so the item heads for where the controller was at spawn.
            path.Add(new Vector3(Controller2D.instance.transform.position.x, Controller2D.instance.transform.position.y, Controller2D.instance.transform.position.z));
            Move(0.5f);
        }
    }
    public void Move(float durationPerPoint)
    {
        // Total time scales with point count: 0.5 s a point and 6 points give 3 seconds.
        transform.DOPath(path.ToArray(), durationPerPoint * path.Count, PathType.Linear).SetEase(Ease.Linear).SetLoops(1).OnComplete(RecycleItem);
    }
    public void OnStart()
    {
        // Clearing stops waypoints from a previous spawn lingering in the list.
        path.Clear();
        SetPath();
    }

    public abstract void Affect(bool isRecyle);

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag.Equals("Player"))
        {
            transform.DOKill();
            Affect(true);
        }
    }
    public void RecycleItem()
    {
        gameObject.Recycle();
    }
}
