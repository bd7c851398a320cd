/*
 * Reads keyboard and button input each frame and passes it to the Player on the same object,
 * keeping the player running right on its own.
 */
using UnityEngine;

[RequireComponent(typeof(Player))]
public class PlayerInput : MonoBehaviour
{
    Player player;

    void Start()
    {
        player = GetComponent<Player>();
    }

    void Update()
    {
        // This runs even while the game is stopped, and the speed comes from the Player singleton
        // rather than the cached component.
        player.SetDirectionalInput(Vector2.right * Player.instance.speedMove);
        if (Manager.instance.isGameRun)
        {
            if (Input.GetButtonDown("Jump"))
            {
                player.OnJumpInputDown();
            }
            if (Input.GetButtonUp("Jump"))
            {
                player.OnJumpInputUp();
            }

            // GetKey is true on every frame the key is held, so these item calls repeat while it
            // is held, not only on the press.
            if (Input.GetKey(KeyCode.A))
            {
                UIManager.instance.PressedSlowDownItem();
            }
            if (Input.GetKey(KeyCode.S))
            {
                UIManager.instance.PressedBombArrowItem();
            }
            if (Input.GetKey(KeyCode.D))
            {
                UIManager.instance.PressedTrippleArrowItem();
            }
            if (Input.GetKey(KeyCode.F))
            {
                UIManager.instance.PressedShieldItem();
            }

        }
    }
}
