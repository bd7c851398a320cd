/*
 * Abstract base for every creep: it holds the shared tuning, reach-circle settings and activation
 * state, declares the per-type hooks, and runs the common death sequence. Die clears isAlive,
 * which the subclass Update loops check, plays the non-looping die animation, and stops tweens and
 * colliders. It then waits timeEndAnimation seconds and returns the object to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
public abstract class CreepController : MonoBehaviour
{
    public float hp;
    public float attackDamage;
    public float speedMove;
    public int gold;
    public AudioSource audioSource;
    public AudioClip dead;

    [SerializeField] protected LayerMask layerMaskPlayer;
    [SerializeField] protected Transform pointTocheck;
    [SerializeField] protected float radiusToCheck;
    [SerializeField] protected float timeEndAnimation;
    [SerializeField] protected bool isDie;
    /// <summary>
    /// Subclasses use this as a one-shot latch: it stays 0 until the creep activates and is nonzero
    /// afterwards.
    /// </summary>
    protected int count;

    public bool isAlive;

    public float PointAppearPlatform1Y;
    public float PointAppearPlatform2Y;
    public float PointAppearPlatform3Y;

    public TypeObjectDesign typeObject;

    public SkeletonAnimation creep;

    public abstract IEnumerator SpecialAbility();
    public abstract void Move();
    public abstract void OnStart();
    public abstract IEnumerator OnAttack();
    public abstract void CountMission();

    public void Die()
    {

        isAlive = false;
        SkeletonAnimationController.instance.StartAnimationCreep("die", creep, false);
        if (PlayerPrefs.GetInt("Audio") == 1)
        {
            AudioManager.instance.AudioCreep(audioSource, dead);
        }
        // DOKill stops any DOTween running on the transform, such as a dive tween that has not
        // finished.
        transform.DOKill();
        transform.GetComponent<BoxCollider2D>().enabled = false;
        if (typeObject == TypeObjectDesign.BigCreep || typeObject == TypeObjectDesign.ShieldCreep)
        {
            // This relies on the third child of these two types carrying a second BoxCollider2D.
            transform.GetChild(2).GetComponent<BoxCollider2D>().enabled = false;
        }
        // The coroutine is started by name, so renaming EndAnimationDie breaks this call without a
        // compile error.
        StartCoroutine("EndAnimationDie");
    }

    public int GetCoin()
    {
        return gold;
    }

    public IEnumerator EndAnimationDie()
    {
        yield return new WaitForSeconds(timeEndAnimation);
        gameObject.Recycle();
    }
}
