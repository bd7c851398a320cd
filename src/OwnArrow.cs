/// <summary>
/// Who shot an arrow: the hero's arrows hit creeps, the enemy's hit the hero.
/// </summary>
public enum OwnArrow
{
    Player,
    Enemy
}
