// Stands in for Unity's engine (UnityEngine.SceneManagement): not Unity's code, written from what the game's scripts call.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>
        /// The scene's objects go and the scene registered under the name is built anew.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Load(sceneName);
    }
}
