// Stand-in for UnityEngine.SceneManagement: every client shares this process, so a scene is built
// on its first load and counts its loads; the last unload destroys its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>
		/// The code that builds each scene, by build index; the host fills it.
		/// </summary>
		public static Dictionary<int, Func<GameObject>> builders = new Dictionary<int, Func<GameObject>>();
		internal static Dictionary<int, (GameObject root, int loads)> scenes = new Dictionary<int, (GameObject, int)>();

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			scenes[sceneBuildIndex] = scenes.TryGetValue(sceneBuildIndex, out var scene)
				? (scene.root, scene.loads + 1)
				: (builders[sceneBuildIndex](), 1);
		}

		public static void UnloadSceneAsync(int sceneBuildIndex)
		{
			if (!scenes.TryGetValue(sceneBuildIndex, out var scene)) return;
			if (scene.loads > 1)
			{
				scenes[sceneBuildIndex] = (scene.root, scene.loads - 1);
				return;
			}
			scenes.Remove(sceneBuildIndex);
			Object.Destroy(scene.root);
		}
	}
}
