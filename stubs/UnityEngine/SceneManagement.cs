// Stand-in for UnityEngine.SceneManagement: LoadScene at the end of the frame through the builders
// that the host registered with UnityEngine.Host.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name; }
    public static class SceneManager
    {
        public static void LoadScene(string name) { Host.QueueScene(name, false); }
        public static void LoadScene(string name, LoadSceneMode mode) { Host.QueueScene(name, mode == LoadSceneMode.Additive); }
        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
    }
}
