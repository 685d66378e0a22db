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
