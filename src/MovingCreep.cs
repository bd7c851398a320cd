/*
 * A walking enemy that activates once within the screen width of the camera and walks left along
 * the ground. It falls when the ground below is tagged Bottom, and is recycled once it gets close
 * to that surface. Each frame it casts a 3-unit ray down against layerGround to choose between
 * walking and falling. Separately, it strikes once when the player enters its reach circle, and
 * OnAttack applies the hit 0.2 s later. OnStart resets the latches for pooled reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MovingCreep : CreepController
{
    bool isAttack;

    public AudioClip attack;

    [SerializeField] LayerMask layerGround;

    [SerializeField] float fallDownSpeed;
    // Start is called before the first frame update
    void Start()
    {
        isAlive = false;
        isAttack = false;
        count = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Controller2D.instance.transform.position.x - transform.position.x > 6)
        {
            gameObject.Recycle();
        }

        if (count == 0)
        {
            if (transform.position.x - Camera.main.transform.position.x <= GamePlayVariable.GetWidth())
            {
                isAlive = true;
                SkeletonAnimationController.instance.StartAnimationCreep("move", creep, true);
                count++;
            }
        }

        if (Manager.instance.isGameRun && isAlive)
        {
            // The ray starts at the creep's pivot; if nothing is hit within 3 units, the creep
            // neither walks nor falls this frame.
            RaycastHit2D ground = Physics2D.Raycast(transform.position, Vector2.down, 3f, layerGround);
            if (ground)
            {
                if (ground.collider.tag.Equals("Bottom"))
                {
                    // The creep falls while it is more than 0.1 above Bottom. For example, with
                    // fallDownSpeed 5 and a start 0.5 above, it is within 0.1 after about 0.08 s
                    // and is then recycled.
                    if (ground.distance > 0.1f)
                    {
                        FallDown();
                    }
                    else
                    {
                        gameObject.Recycle();
                    }
                }
                else
                {
                    // A hit on any other ground means the creep is standing on a platform, so it
                    // walks.
                    Move();
                }
            }
            if (!isAttack)
            {
                Collider2D playerInReach = Physics2D.OverlapCircle(pointTocheck.position, radiusToCheck, layerMaskPlayer);
                if (playerInReach != null)
                {
                    // After the attack the animation returns to the looping move animation, not to
                    // idle.
                    SkeletonAnimationController.instance.AnimationCreepAction("attack", creep, "move");
                    isAttack = true;
                    if (PlayerPrefs.GetInt("Audio") == 1)
                    {
                        AudioManager.instance.AudioCreep(audioSource, attack);
                    }
                    StartCoroutine(OnAttack());
                }
            }
        }
    }

    public override void Move()
    {
        // The creep moves in local space at speedMove units per second.
        transform.Translate(Vector3.left * speedMove * Time.deltaTime);
    }

    public void FallDown()
    {
        transform.Translate(Vector3.down * fallDownSpeed * Time.deltaTime);
    }

    public override IEnumerator SpecialAbility()
    {
        yield break;
    }

    public override void OnStart()
    {
        isAlive = false;
        isAttack = false;
        count = 0;
        SkeletonAnimationController.instance.StartAnimationCreep("move", creep, true);
    }

    public override void CountMission()
    {
        Player.instance.countKillMovingCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield return new WaitForSeconds(0.2f);
        Collider2D col2D = Physics2D.OverlapCircle(pointTocheck.position, radiusToCheck, layerMaskPlayer);
        if (col2D != null)
        {
            if ((Manager.instance.isGameRun))
            {
                if (!Player.instance.isShield)
                {
                    Player.instance.OnAttackedByHit();
                }
            }
        }
    }
}
