// A stand-in for Unity's scene package: the host loads the scene asked for.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene asked for, for the host to load; -1 while none is.
        /// </summary>
        public static int requested = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            requested = sceneBuildIndex;
        }
    }
}
