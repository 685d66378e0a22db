using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scenes as the example does, with preferences kept apart from the player's.
/// </summary>
static class Play
{
    /// <summary>
    /// The scripts' base colour for labels, the bar and the site link.
    /// </summary>
    public static readonly Color Gold = new Color(200f / 255f, 145f / 255f, 30f / 255f);

    public static void NewPrefs()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "cardgame-test-" + Guid.NewGuid() + ".txt");
    }

    public static void Load(string scene)
    {
        Engine.builder = Host.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame(0f);
    }

    public static T Script<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>()[0];
    }

    public static Text Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>();
    }

    public static string Sprite(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite?.name;
    }

    /// <summary>
    /// The sounds played since the last call.
    /// </summary>
    public static string Sounds()
    {
        AudioSource source = Script<AudioSource>();
        string played = string.Join(",", source.played.Select(clip => clip.name));
        source.played.Clear();
        return played;
    }
}

/// <summary>
/// Reads the scripts' private members and calls their private methods; Host.Fill sets their fields.
/// </summary>
static class Private
{
    const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

    public static object Get(object script, string field)
    {
        return script.GetType().GetField(field, Flags).GetValue(script);
    }

    public static void Call(object script, string method, params object[] arguments)
    {
        script.GetType().GetMethod(method, Flags).Invoke(script, arguments);
    }
}
