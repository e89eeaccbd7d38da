// Stand-in for Unity's scene manager: scenes are the builders registered with Engine.AddScene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(obj => obj.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.current_scene].name };

        public static void LoadScene(string sceneName) => Engine.Load(index_of(sceneName));

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Leaves allowSceneActivation false, unlike Unity, where a new load starts with it
            // true.
            var operation = new AsyncOperation { scene = index_of(sceneName) };
            Engine.loads.Add(operation);
            return operation;
        }

        static int index_of(string sceneName) => Engine.scenes.FindIndex(scene => scene.name == sceneName);
    }
}
