// Stand-in for Unity's UI, scene management and event system, not Unity's code.
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Host.objects.Where(o => o.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame, through the builder that the host registered.
        public static void LoadScene(string sceneName)
        {
            Host.pending = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.scene };
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject;
        public static EventSystem current { get { return Host.Active<EventSystem>().FirstOrDefault(); } }
    }
}
