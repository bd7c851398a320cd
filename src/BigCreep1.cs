/*
 * A stationary heavy enemy that roars and fires a straight bullet on a cooldown, and switches to a
 * melee strike when the player enters its reach circle. It only acts once its x comes within
 * GetWidth() of the camera. Update chains activation, the isShoot cooldown and the reach test.
 * SpecialAbility and OnAttack run as coroutines that each wait 0.5 s before acting. OnStart resets
 * the activation latches for pooled reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class BigCreep1 : CreepController
{
    bool isAttack;
    bool isShoot;
    [SerializeField] float timeToResetAttack;
    float startTimeToReset;

    public GameObject bullet;
    public Transform mouth;

    public AudioClip attack;
    public AudioClip roar;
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
            // The creep activates when its x is no more than GetWidth() ahead of the camera's x.
            if (transform.position.x - Camera.main.transform.position.x <= GamePlayVariable.GetWidth())
            {
                isAlive = true;
                SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
                count++;
            }
        }

        // Everything in this block needs !isAttack, and only OnStart clears isAttack, so after the
        // first melee strike the creep neither shoots nor strikes again.
        if (Manager.instance.isGameRun && isAlive && !isAttack)
        {
            if (!isShoot)
            {
                if (PlayerPrefs.GetInt("Audio") == 1)
                {
                    AudioManager.instance.AudioCreep(audioSource, roar);
                }
                startTimeToReset = Time.time;
                SkeletonAnimationController.instance.AnimationCreepAction("attack2", creep, "idle");
                StartCoroutine(SpecialAbility());
                isShoot = true;
            }
            else
            {
                // Shooting reopens once timeToResetAttack seconds have passed since the last roar.
                if (Time.time - startTimeToReset > timeToResetAttack)
                {
                    isShoot = false;
                }
            }

            // Reach is tested on every frame this block runs, regardless of the shot cooldown, so
            // a shot and a strike can start in the same frame.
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
        yield return new WaitForSeconds(0.5f);
        // The bullet is placed under Manager.instance.pool at the mouth and travels straight left
        // at speed 7, with no vertical motion.
        GameObject obj = ObjectPoolExtensions.Spawn(bullet, Manager.instance.pool, mouth.position);
        obj.GetComponent<BulletController>().horizontalSpeed = -7;
        obj.GetComponent<BulletController>().verticalSpeed = 0;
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
        Player.instance.countKillBigCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield return new WaitForSeconds(0.5f);
        // Reach is tested again after the delay, so a player who left the circle in those 0.5 s
        // takes no hit; a shield also blocks it.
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
