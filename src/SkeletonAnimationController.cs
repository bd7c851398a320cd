using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Starts the Spine animations of the creeps and of the hero in use (Manager.playerGraphic[player]).
/// Everything plays on track 0.
/// </summary>
public class SkeletonAnimationController : MonoBehaviour
{
    public static SkeletonAnimationController instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void StartAnimationCreep(string name, SkeletonAnimation creep, bool loop)
    {
        creep.state.SetAnimation(0, name, loop);
    }

    /// <summary>
    /// Plays action once, then then in a loop.
    /// </summary>
    public void AnimationCreepAction(string action, SkeletonAnimation creep, string then)
    {
        creep.state.SetAnimation(0, action, false);
        creep.state.AddAnimation(0, then, true, 0);
    }

    public void AnimationPlayerRun()
    {
        PlayPlayerLoop("run");
    }

    public void AnimationPlayerIdle()
    {
        PlayPlayerLoop("idle");
    }

    public void AnimationPlayerFireEndless()
    {
        PlayPlayerFire("run");
    }

    public void AnimationPlayerFireBirdHunting()
    {
        PlayPlayerFire("idle");
    }

    public void AnimationDrawPathArrow()
    {
        PlayPlayerLoop("aim");
    }

    SkeletonAnimation PlayerAnimation()
    {
        return Manager.instance.playerGraphic[Manager.instance.player].GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Manager asks for the aim pose every frame of a drag, so a loop already playing is left running
    /// instead of being restarted.
    /// </summary>
    void PlayPlayerLoop(string name)
    {
        SkeletonAnimation player = PlayerAnimation();
        TrackEntry current = player.state.GetCurrent(0);
        if (current == null || !current.Loop || current.Animation.Name != name)
        {
            player.state.SetAnimation(0, name, true);
        }
    }

    void PlayPlayerFire(string then)
    {
        SkeletonAnimation player = PlayerAnimation();
        player.state.SetAnimation(0, "fire", false);
        player.state.AddAnimation(0, then, true, 0);
    }
}
