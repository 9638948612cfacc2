// Stand-in for Unity's UI components (UnityEngine.UI) and scene manager
// (UnityEngine.SceneManagement): only the members the game's scripts call. Nothing is drawn; the
// start prints what they hold.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene opens at the end of the frame, from the builder the host registered for it.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.sceneToLoad = sceneBuildIndex;
        }
    }
}
