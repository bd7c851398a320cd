using UnityEngine;

/// <summary>
/// Moves the hero by an amount and lands it on the platform colliders below. Platforms are one-way:
/// rays are cast only while moving down, so a jump passes up through a raised row and lands on it.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    public static Controller2D instance;

    [SerializeField] LayerMask collisionMask;
    // How far the feet may have sunk below a tile's top and still land on it (a tile that appears
    // under the hero a frame late, or the top of a jump through a raised row).
    [SerializeField] float landTolerance = 0.2f;
    [SerializeField] int verticalRayCount = 4;

    BoxCollider2D boxCollider;
    bool below;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        boxCollider = GetComponent<BoxCollider2D>();
    }

    public void Move(Vector2 amount)
    {
        below = false;
        if (amount.y <= 0)
        {
            VerticalCollisions(ref amount);
        }
        transform.position = transform.position + new Vector3(amount.x, amount.y, 0);
    }

    public bool IsGrounded()
    {
        return below;
    }

    void VerticalCollisions(ref Vector2 amount)
    {
        Bounds bounds = boxCollider.bounds;
        float feet = bounds.min.y;
        float rayLength = Mathf.Abs(amount.y) + landTolerance;
        float spacing = bounds.size.x / Mathf.Max(1, verticalRayCount - 1);

        for (int i = 0; i < verticalRayCount; i++)
        {
            // Rays start above the feet, at the x the hero moves to this frame.
            Vector2 origin = new Vector2(bounds.min.x + spacing * i + amount.x, feet + landTolerance);
            RaycastHit2D hit = Physics2D.Raycast(origin, Vector2.down, rayLength, collisionMask);
            // A tile whose top is above the ray's start is one the hero is passing through from below.
            if (hit && hit.collider.bounds.max.y <= origin.y)
            {
                float step = hit.collider.bounds.max.y - feet;
                if (step >= amount.y)
                {
                    amount.y = step;
                    below = true;
                }
            }
        }
    }
}
