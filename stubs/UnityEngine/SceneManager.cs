// Stand-in for the Unity engine: SceneManager; scenes are the builders the host registers with Player.RegisterScene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Player.LoadSceneAsync(sceneName);
    }
}
