// Stand-in for the Unity engine's UnityEngine.SceneManagement namespace, which the game names in a using and
// calls nothing from (the host builds the one scene). C# knows a namespace of another assembly only through
// a type in it, so it holds SceneManager with no members. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
