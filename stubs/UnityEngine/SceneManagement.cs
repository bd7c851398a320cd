// Stand-in for the Unity engine's SceneManager (UnityEngine.SceneManagement): one scene, loading only records the name. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
