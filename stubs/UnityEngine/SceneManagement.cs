// Stand-in for Unity's UnityEngine.SceneManagement: the active scene's name and LoadScene.
namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name { get; internal set; } }
	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Application.loadedLevelName };
		public static void LoadScene(string name) => Application.LoadLevel(name);
	}
}
