/*
 * A flying enemy whose behaviour depends on the game mode. In Endless mode it waits until it is
 * within GetWidth() plus 3 units of the camera, drops bombs straight down on a cooldown, and is
 * recycled once left 6 units behind. In other modes it is alive from Start, drops no bombs, and is
 * recycled when it is more than 12 units from the player in either direction. While the game runs
 * it flies every frame and deals one immediate hit on contact. OnStart prepares a pooled Endless
 * creep, while OnStartBirdHunting launches an already active creep with a given direction and
 * speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyCreep : CreepController
{
    bool isAttack;
    bool isDropBullet;
    public int typeMove;
    [SerializeField] float timeToResetAttack;
    float startTimeToReset;
    public GameObject bullet;
    public Transform mouth;

    public AudioClip attack;
    public AudioClip dropBullet;
    // Start is called before the first frame update
    void Start()
    {
        if(Manager.instance.mode == Mode.Endless)
        {
            isAlive = false;
            transform.rotation = Quaternion.identity;
        }
        else
        {
            isAlive = true;
        }
        isAttack = false;
        count = 0;
        typeMove = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Manager.instance.mode == Mode.Endless)
        {
            if (Controller2D.instance.transform.position.x - transform.position.x > 6)
            {
                gameObject.Recycle();
            }

            if (count == 0)
            {
                // The extra 3 units make it activate before it reaches the screen edge, earlier
                // than ground creeps that use GetWidth() alone.
                if (transform.position.x - Camera.main.transform.position.x <= GamePlayVariable.GetWidth() + 3)
                {
                    isAlive = true;
                    SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
                    count++;
                }
            }
        }
        else
        {
            // Using Abs lets a creep that flies right and ends up ahead of the player be recycled
            // too.
            if (Mathf.Abs(Controller2D.instance.transform.position.x - transform.position.x) > 12)
            {
                gameObject.Recycle();
            }
        }
        if (Manager.instance.isGameRun && isAlive)
        {
            Move();
            // Bombing and contact damage both need !isAttack, so after the first contact neither
            // continues until OnStart or OnStartBirdHunting clears it.
            if (!isAttack)
            {
                if (Manager.instance.mode == Mode.Endless)
                {
                    if (!isDropBullet)
                    {
                        startTimeToReset = Time.time;
                        SkeletonAnimationController.instance.AnimationCreepAction("attack", creep, "idle");
                        StartCoroutine(SpecialAbility());
                        isDropBullet = true;
                    }
                    else
                    {
                        if (Time.time - startTimeToReset > timeToResetAttack)
                        {
                            isDropBullet = false;
                        }
                    }
                }
                Collider2D playerInReach = Physics2D.OverlapCircle(pointTocheck.position, radiusToCheck, layerMaskPlayer);
                if (playerInReach != null)
                {
                    isAttack = true;
                    if (PlayerPrefs.GetInt("Audio") == 1)
                    {
                        AudioManager.instance.AudioCreep(audioSource, attack);
                    }

                    // Unlike the ground creeps, the hit is applied at once, with no delayed
                    // recheck.
                    if ((!Player.instance.isShield) && (Manager.instance.isGameRun))
                    {
                        Player.instance.OnAttackedByHit();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both branches translate left in local space, so the direction actually flown comes from the
    /// rotation. With the 180 degree Y turn that OnStartBirdHunting sets for typeMove 1, local left
    /// is world right.
    /// </summary>
    public override void Move()
    {
        if (typeMove == 0)
        {
            transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        }
        else
        {            
            transform.Translate(Vector3.left * speedMove * Time.deltaTime);
        }
    }

    public override IEnumerator SpecialAbility()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject obj = ObjectPoolExtensions.Spawn(bullet, Manager.instance.pool, mouth.position);
        // The bomb falls straight down at speed 7.
        obj.GetComponent<BulletController>().horizontalSpeed = 0;
        obj.GetComponent<BulletController>().verticalSpeed = -7;
    }

    public override void OnStart()
    {
        isAlive = false;
        isAttack = false;
        count = 0;
        typeMove = 0;
        transform.rotation = Quaternion.identity;
        SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
    }

    public void OnStartBirdHunting(int move,float speed)
    {
        isAlive = true;
        isAttack = false;
        count = 0;
        typeMove = move;
        if(move == 0)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            // Quaternion (0, 1, 0, 0) is a 180 degree turn about Y, which mirrors the creep and
            // reverses its local left.
            transform.rotation = new Quaternion(0, 1, 0, 0);
        }
        // This overwrites the serialized speedMove; for example, speed 3 moves the creep 3 units
        // per second.
        speedMove = speed;
        SkeletonAnimationController.instance.StartAnimationCreep("idle", creep, true);
    }

    public override void CountMission()
    {
        Player.instance.countKillFlyCreep--;
        Player.instance.countKillAnyCreep--;
    }

    public override IEnumerator OnAttack()
    {
        yield break;
    }
}
