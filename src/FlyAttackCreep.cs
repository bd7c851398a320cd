/*
 * A flying enemy that waits in place until the player comes within 5 units of its check point. It
 * then dives down-left once by tween, and afterwards strikes once when the player is inside its
 * reach circle. Update runs activation, then stage one (detect and dive, which sets isMove) and
 * stage two (the strike, which sets isAttack). OnAttack applies the hit 0.2 s later. OnStart
 * clears all three latches so a pooled creep starts again at stage one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class FlyAttackCreep : CreepController
{
    bool isAttack;
    bool isMove;

    public AudioClip attack;
    public AudioClip fly;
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
                SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
                count++;
            }
        }
        if (Manager.instance.isGameRun && isAlive)
        {
            if (!isMove)
            {
                // The radius is fixed at 5 rather than radiusToCheck, so the dive trigger is tuned
                // apart from the strike reach.
                Collider2D playerInReach = Physics2D.OverlapCircle(pointTocheck.position, 5, layerMaskPlayer);
                if (playerInReach != null)
                {
                    if (PlayerPrefs.GetInt("Audio") == 1)
                    {
                        AudioManager.instance.AudioCreep(audioSource, fly);
                    }
                    Move();
                    isMove = true;
                }
            }
            else
            {
                Collider2D playerInReach = Physics2D.OverlapCircle(pointTocheck.position, radiusToCheck, layerMaskPlayer);
                // Only OnStart clears isAttack, so the strike happens at most once per activation.
                if (playerInReach != null && !isAttack)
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
    }

    public override void Move()
    {
        // The target is 2 units left of and 2.55 units below the current position; for example,
        // from (10, 4) the creep dives to (8, 1.45).
        Vector3 newMove = new Vector3(transform.position.x - 2f,transform.position.y - 2.55f,transform.position.z);
        // DOMove's second argument is a duration, so here speedMove is the time in seconds for the
        // whole dive, and larger values are slower. Die's DOKill stops this tween.
        transform.DOMove(newMove, speedMove).SetEase(Ease.Linear);
    }

    public override IEnumerator SpecialAbility()
    {
        yield break;
    }

    public override void OnStart()
    {
        isAlive = false;
        isAttack = false;
        isMove = false;
        count = 0;
        SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
    }

    public override void CountMission()
    {
        Player.instance.countKillFlyAttackCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield return new WaitForSeconds(0.2f);
        // Reach is tested again after 0.2 s, and there is no hit if the player has left the circle
        // or has a shield.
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
