/*
 * A stationary ranged enemy that wakes once it enters the screen from the right, then fires arrows
 * at the player on a fixed cooldown for as long as it stays ahead of the player. Update drives a
 * one-shot activation latch through the inherited count field, then alternates isAttack between
 * firing and waiting. SpecialAbility does the delayed spawn and aims each arrow from the current
 * gap to the player. OnStart returns the latches to their starting values so a pooled instance can
 * be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
public class ArcherCreep : CreepController
{
    public GameObject arrow;
    public Transform bow;
    public AudioClip attack;

    Transform pool;
    bool isAttack;
    [SerializeField] float timeToResetAttack;
    float startTimeToReset;
    [SerializeField] float ratioForcePerDistance;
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
        // Once the player is more than 6 units to the right, the creep has been left behind and
        // goes back to its pool.
        if (Controller2D.instance.transform.position.x - transform.position.x > 6)
        {
            gameObject.Recycle();
        }

        if (count == 0)
        {
            // This is the world x of the screen's right edge; when it reaches the creep, the creep
            // is on screen and becomes active, and count stops this check from repeating.
            if (Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x >= transform.position.x)
            {
                isAlive = true;
                SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
                count++;
            }
        }
        if (Manager.instance.isGameRun && isAlive)
        {

            if (!isAttack)
            {
                // A shot only starts while the creep is still to the right of the player; once the
                // player has passed it, no new shot starts.
                if (transform.position.x > Controller2D.instance.transform.position.x)
                {
                    if (PlayerPrefs.GetInt("Audio") == 1)
                    {
                        AudioManager.instance.AudioCreep(audioSource, attack);
                    }
                    startTimeToReset = Time.time;
                    SkeletonAnimationController.instance.AnimationCreepAction("attack", creep, "idle");
                    StartCoroutine(SpecialAbility());
                    isAttack = true;
                }
            }
            else
            {
                // For example, with timeToResetAttack 2 and a shot at Time.time 10, the next shot
                // is allowed after Time.time 12.
                if (Time.time - startTimeToReset > timeToResetAttack)
                {
                    isAttack = false;
                }
            }
        }

    }

    public override void Move()
    {
    }

    public override IEnumerator SpecialAbility()
    {
        yield return new WaitForSeconds(0.5f);

        // The gap is measured after the 0.5 s delay, so it uses the player's position at release.
        // Atan2(-1, 1) is -45 degrees, so the arrow spawns rotated 135 degrees about Z.
        float diffX = transform.position.x - Controller2D.instance.transform.position.x;
        float diffY = transform.position.y/PointAppearPlatform1Y;
        float angle = Mathf.Atan2(-1, 1) * Mathf.Rad2Deg;
        GameObject obj = ObjectPoolExtensions.Spawn(arrow, bow.position, Quaternion.AngleAxis(angle + 180, Vector3.forward));
        // Both speeds scale with distance: with ratioForcePerDistance 0.5, diffX 4 and diffY 1,
        // horizontal is -2.8 (leftward) and vertical is 2.6.
        obj.GetComponent<ArrowController>().horizontalSpeed = -1.4f * ratioForcePerDistance * diffX;
        obj.GetComponent<ArrowController>().verticalSpeed = 1.3f * ratioForcePerDistance* diffY * diffX;
        obj.GetComponent<ArrowController>().ownArrow = OwnArrow.Enemy;
        obj.GetComponent<ArrowController>().isFly = true;
    }

    public override void OnStart()
    {
        isAlive = false;
        isAttack = false;
        count = 0;
        SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
    }

    public override void CountMission()
    {
        Player.instance.countKillArcherCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield break;
    }
}
