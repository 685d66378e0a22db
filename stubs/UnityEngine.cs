// Stand-in for the Unity engine, which these machines lack and no registry serves: one scene of
// named objects, frames that the host drives, and only the members that the game's scripts, the
// example and the tests call. It draws nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// Blank placeholders: only their names tell them apart.
    /// </summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            all.Add(this);
            foreach (Type type in types.Prepend(typeof(Transform)))
            {
                Component component = (Component)Activator.CreateInstance(type);
                component.gameObject = this;
                components.Add(component);
            }
        }

        public Transform transform => (Transform)components[0];

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return all.Find(gameObject => gameObject.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        private Transform parent;

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }

        public Transform Find(string name)
        {
            return GameObject.all.Find(child => child.transform.parent == this && child.name == name)?.transform;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now; the frames resume it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public record WaitForSeconds(float seconds);

    /// <summary>
    /// The host's side of the stand-in: it hands over the scene builder and drives the frames.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Makes the named scene's objects and fills their [SerializeField] fields.
        /// </summary>
        public static Action<string> builder;
        public static string scene = "";
        internal static string pending;
        private static float time;
        private static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
            }
        }

        /// <summary>
        /// One frame: the clock moves on, due coroutines resume, then Update; a scene loaded during
        /// the frame replaces the old one at its end and wakes, and new behaviours get Start.
        /// </summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            foreach (var routine in routines.Where(routine => routine.at <= time).ToList())
            {
                routines.Remove(routine);
                Resume(routine.owner, routine.routine);
            }
            Call("Update", Object.FindObjectsOfType<MonoBehaviour>());

            if (pending != null)
            {
                GameObject.all.Clear();
                routines.Clear();
                scene = pending;
                pending = null;
                builder(scene);
                Call("Awake", Object.FindObjectsOfType<MonoBehaviour>());
            }

            MonoBehaviour[] starting = Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => !behaviour.started).ToArray();
            foreach (MonoBehaviour behaviour in starting)
            {
                behaviour.started = true;
            }
            Call("Start", starting);
        }

        private static void Call(string method, MonoBehaviour[] behaviours)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            }
        }
    }

    public class AudioSource : Component
    {
        public bool mute;
        /// <summary>
        /// There is no sound device: the clips played are kept for the host to show.
        /// </summary>
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
            {
                played.Add(clip);
            }
        }
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color black => new Color(0f, 0f, 0f);

        public override string ToString()
        {
            return $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
        }
    }

    /// <summary>
    /// Kept as key=value lines in one file, so that the record survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cardgame", "playerprefs.txt");

        private static Dictionary<string, int> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            return Read().GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        /// <summary>
        /// The player settings, which the host gives.
        /// </summary>
        public static string productName = "", version = "";
        /// <summary>
        /// There is no browser: the last address opened is kept for the host to show.
        /// </summary>
        public static string openedURL;
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            openedURL = url;
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullScreen)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullScreen;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the current frame, as in Unity.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
