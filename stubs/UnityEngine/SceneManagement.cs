// Stand-in for the Unity engine's SceneManager (UnityEngine.SceneManagement): one scene, loading only records the name. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "Main", buildIndex = 0 };
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int index) => active = new Scene { name = "Scene" + index, buildIndex = index };
        public static void LoadScene(string name) => active = new Scene { name = name, buildIndex = -1 };
    }
}
