/*
 * A stationary melee enemy that roars at intervals and strikes once when the player enters its
 * reach circle. A repeating invoke calls RoarAnim every timeToRoar seconds after a 1 s delay.
 * Update handles activation and the reach test, and OnAttack applies the hit 0.3 s after the
 * strike starts. OnStart resets the latches for pooled reuse and schedules the roar again. Die
 * disables its third child's collider when typeObject is ShieldCreep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;

public class ShieldCreep : CreepController
{
    bool isAttack;
    [SerializeField] private float timeToRoar;

    public AudioClip roar;
    public AudioClip attack;
    // Start is called before the first frame update
    void Start()
    {
        isAlive = false;
        isAttack = false;
        count = 0;
        // InvokeRepeating looks up RoarAnim by name, so the method name must match this string.
        InvokeRepeating("RoarAnim", 1f, timeToRoar);
    }

    void RoarAnim()
    {
        if(Manager.instance.isGameRun && isAlive)
        {
            // The roar is skipped while track 0 is playing attack, so it never cuts off a strike
            // in progress.
            if (!creep.state.Tracks.Items[0].Animation.Name.Equals("attack"))
            {
                SkeletonAnimationController.instance.AnimationCreepAction("roar", creep, "idle");
                if (PlayerPrefs.GetInt("Audio") == 1)
                {
                    AudioManager.instance.AudioCreep(audioSource, roar);
                }
            }
        }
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
                SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
                count++;
            }
        }

        // Only OnStart clears isAttack, so the creep strikes at most once per activation, while
        // roaring goes on afterwards.
        if (Manager.instance.isGameRun && isAlive && !isAttack)
        {
            Collider2D playerInReach = Physics2D.OverlapCircle(pointTocheck.position, radiusToCheck, layerMaskPlayer);
            if (playerInReach != null)
            {
                SkeletonAnimationController.instance.AnimationCreepAction("attack", creep, "idle");
                isAttack = true;
                if (PlayerPrefs.GetInt("Audio") == 1)
                {
                    AudioManager.instance.AudioCreep(audioSource, attack);
                }
                StartCoroutine(OnAttack());
            }
        }
    }

    public override void Move()
    {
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
        SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
        InvokeRepeating("RoarAnim", 1f, timeToRoar);
    }

    public override void CountMission()
    {
        Player.instance.countKillShieldCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield return new WaitForSeconds(0.3f);
        // 0.3 s after the strike begins, the hit lands only if the player is still in reach and
        // has no shield.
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
