/*
 * Slow-down pickup: sets global Time.timeScale to 0.6 in every mode and adjusts audio pitch; only
 * Endless shows the HUD timer and records 0.6 on the player.
 */
using UnityEngine;
using DG.Tweening;

public class SlowDownItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AffectSlowDownItem();
        if(Manager.instance.mode == Mode.Endless)
        {
            UIManager.instance.ActiveEffectSlowDown(duration);
            Player.instance.curTimeScale = 0.6f;
        }
        Time.timeScale = 0.6f;
        AudioManager.instance.SetPitchAudio();
        if (isRecyle)
        {
            transform.DOKill();
            gameObject.Recycle();
        }
    }
}
