using UnityEngine;
using DG.Tweening;

public class BombArrowItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerTakeItem, false, true);
        // HUD timer only in Game mode; the bomb flag is set in every mode.
        if (Manager.instance.mode == Manager.Mode.Game)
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
