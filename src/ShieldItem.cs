using UnityEngine;
using DG.Tweening;

public class ShieldItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerTakeItem, false, true);
        
        // The mission counter drops in every mode, while the triple-arrow item counts only in Endless
        // mode.
        Player.instance.countEatShieldItem--;
        Player.instance.CheckMissionItem();
        Player.instance.isShield = true;
        Player.instance.ActiveEffect(Player.instance.effectShield, duration, true);
        UIManager.instance.ActiveEffectShield(duration);
        if (isRecyle)
        {
            gameObject.Recycle();

            transform.DOKill();
        }
    }
}
