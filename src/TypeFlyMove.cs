/// <summary>
/// Which way a hunt bird flies; 0 keeps it facing left.
/// </summary>
public enum TypeFlyMove
{
    RIGHT_TO_LEFT,
    LEFT_TO_RIGHT
}
