// Stand-in for Unity's scene manager, not Unity's code: only the members that the game's scripts
// call. No scene files exist; loading one prints its index and empties the scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene activeScene;

        /// <summary>
        /// Prints the scene's index and, as a single-mode load does, removes every object of the
        /// scene that was loaded before.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("[scene] load " + sceneBuildIndex);
            activeScene.buildIndex = sceneBuildIndex;
            GameObject.lScene.Clear();
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}
