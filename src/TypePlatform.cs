/// <summary>
/// The rows of the endless level, from the ground up.
/// </summary>
public enum TypePlatform
{
    PLATFORM_1,
    PLATFORM_2,
    PLATFORM_3
}
