using UnityEngine;
using DG.Tweening;

public class TrippleArrowItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerTakeItem, false, true);
        // Mission count and HUD only in Endless mode; the triple-arrow flag is set in every mode.
        if (Manager.instance.mode == Mode.Endless)
        {
            Player.instance.countEatTrippleShotItem--;
            Player.instance.CheckMissionItem();
            UIManager.instance.ActiveEffectTrippleArrow(duration);
        }
        Player.instance.isTrippleArrow = true;
        if (isRecyle)
        {
            transform.DOKill();
            gameObject.Recycle();
        }
    }
}
