/*
 * Health pickup that plays the slow-down-free pickup sound, lowers the heal-item mission counter,
 * shows the heal effect and restores 2 HP capped at the current character's maximum before
 * recycling.
 */
using UnityEngine;
using DG.Tweening;

public class HpItem : Item
{
    public override void Affect(bool isRecyle)
    {
        AudioManager.instance.AudioPlayerAction(AudioManager.instance.playerTakeItem, false, true);

        Player.instance.countEatHealItem--;
        Player.instance.CheckMissionItem();
        Player.instance.ActiveEffect(Player.instance.effectHeal, 0.7f, false);
        // Cap example: curHp 9 with max 10 gives 10 instead of 11.
        if(Player.instance.curHp + 2 > Player.instance.maxHp[Manager.instance.player])
        {
            Player.instance.curHp = Player.instance.maxHp[Manager.instance.player];
        }
        else
        {
            Player.instance.curHp += 2;
        }
        UIManager.instance.SetHealthBarPlayer();
        // Recycles whatever isRecyle says.
        gameObject.Recycle();
        transform.DOKill();
    }
}
