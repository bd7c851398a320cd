using UnityEngine;
using DG.Tweening;

public class BombArrowItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerTakeItem, false, true);
        // HUD timer only in Endless mode; the bomb flag is set in every mode.
        if (Manager.instance.mode == Mode.Endless)
        {
            UIManager.instance.ActiveEffectBombArrow(duration);
        }
        Player.instance.isBombArrow = true;
        if (isRecyle)
        {
            transform.DOKill();
            gameObject.Recycle();
        }
    }
}
