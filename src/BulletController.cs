using UnityEngine;

/// <summary>
/// A creep's bullet: flies straight by its speeds, hurts the hero unless shielded, and is recycled
/// on hitting the hero or leaving the screen.
/// </summary>
public class BulletController : MonoBehaviour
{
    public float horizontalSpeed;
    public float verticalSpeed;

    void Update()
    {
        transform.position = transform.position + new Vector3(horizontalSpeed, verticalSpeed, 0) * Time.deltaTime;

        Vector3 cam = Camera.main.transform.position;
        if (Mathf.Abs(transform.position.x - cam.x) > GamePlayVariable.GetWidth() + 1
            || Mathf.Abs(transform.position.y - cam.y) > GamePlayVariable.GetHeight() + 1)
        {
            gameObject.Recycle();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponentInParent<Player>() != null)
        {
            if (!Player.instance.isShield)
            {
                Player.instance.OnAttackedByHit();
            }
            gameObject.Recycle();
        }
    }
}
