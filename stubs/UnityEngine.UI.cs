// Stand-in for the engine's UI, navigation and scene modules (UnityEngine.UI, UnityEngine.AI,
// UnityEngine.SceneManagement): only the members that the scripts call. Nothing is drawn, and the
// NavMeshAgent finds no path: it heads straight for its destination.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        // Kept between 0 and 1, as the engine keeps it.
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public Vector3 destination;
        public float speed = 3.5f;

        void Update()
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build index last loaded, or -1.</summary>
        public static int loadedScene = -1;
        /// <summary>The host, which builds the objects of the scene with the given build index.</summary>
        public static Action<int> host;

        // Destroys every object that DontDestroyOnLoad did not keep, then has the host build the scene.
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject o in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Object.DestroyImmediate(o);
            loadedScene = sceneBuildIndex;
            host?.Invoke(sceneBuildIndex);
        }
    }
}
