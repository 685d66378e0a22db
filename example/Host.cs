// Plays the Unity engine's part for the card game, and no more: builds the scenes with the objects
// that the scripts look up, loads Menu, then turns typed lines into clicks and seconds and prints
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build is handed to Engine.builder, which calls it when a loaded scene is applied at the end of a
/// frame. Main turns console lines into frames and handler calls.
/// </summary>
public static class Host
{
    /// <summary>
    /// Builds the named scene as the editor would have laid it out; WinGame and GameOver are empty.
    /// </summary>
    public static void Build(string scene)
    {
        // Each GameObject made here joins the engine's global list, so these names are what
        // GameObject.Find matches and what Show prints. Awake runs right after this method
        // returns.
        if (scene == "Menu")
        {
            foreach (string name in new[] { "TextApplication", "TextVersion", "TextHighScore", "TextSite" })
            {
                new GameObject(name, typeof(Text));
            }
            foreach (string name in new[] { "ImgPlay", "ImgSound", "ImgReset", "ImgQuit" })
            {
                new GameObject(name, typeof(Image));
            }
            // GetComponent returns the first component of a type, so this object holds the menu
            // behaviours and the scene's only AudioSource.
            GameObject menu = new GameObject("Menu", typeof(MenuControler), typeof(ScreenControler), typeof(SoundControler), typeof(AudioSource));
            // Fill runs before Awake, so the sprites, named button0 to button8, are in place when
            // the scripts first run.
            Fill(menu.GetComponent<MenuControler>(), "spButton", Sprites("button", 9));
        }
        if (scene == "Game")
        {
            new GameObject("ImgDonne", typeof(Image));
            new GameObject("TextHighScore", typeof(Text));
            new GameObject("ImgQuit", typeof(Image));
            for (int i = 0; i < 25; i++)
            {
                // i % 5 is the column and i / 5 the row, so i = 7 gives ImgCards_2_1. The tests
                // build the same names the same way.
                new GameObject("ImgCards_" + i % 5 + "_" + i / 5, typeof(Image));
            }
            for (int i = 0; i < 9; i++)
            {
                new GameObject("TextLevel" + i, typeof(Text));
            }
            GameObject game = new GameObject("Game", typeof(CardsControler), typeof(ProgressBarControler), typeof(AudioSource), typeof(SoundControler));
            // Transform.Find matches only direct children, so this chain lets each part of the bar
            // be found by name under its parent.
            GameObject bar = new GameObject("ProgressBar", typeof(Image));
            GameObject barColor = new GameObject("ProgressBarColor", typeof(Image));
            bar.transform.SetParent(game.transform);
            barColor.transform.SetParent(bar.transform);
            new GameObject("ProgressBarText", typeof(Text)).transform.SetParent(barColor.transform);

            CardsControler cards = game.GetComponent<CardsControler>();
            Fill(cards, "cards", Sprites("card", 52));
            Fill(cards, "spButton", Sprites("button", 2));
            Fill(cards, "sndPlace", new AudioClip { name = "place" });
            Fill(cards, "sndError", new AudioClip { name = "error" });
            Fill(game.GetComponent<ProgressBarControler>(), "sndWarning", new AudioClip { name = "warning" });
        }
    }

    /// <summary>
    /// Each sprite is blank and told apart only by its name: Sprites("card", 3) gives card0, card1
    /// and card2.
    /// </summary>
    private static List<Sprite> Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToList();
    }

    /// <summary>
    /// A wrong field name makes GetField return null and the call throw. The value must also fit
    /// the field's type.
    /// </summary>
    public static void Fill(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }

    public static void Main()
    {
        Application.productName = "Card Game";
        Application.version = "1.0";
        bool quit = false;
        // Application.Quit raises quitting. The flag then stops the loop before the next line is
        // read and skips the last Show.
        Application.quitting += () => quit = true;
        Engine.builder = Build;
        SceneManager.LoadScene("Menu");
        // The builder must be set before this frame, which applies the pending load, runs Awake
        // and Start, and lets no time pass.
        Engine.Frame(0f);
        Show();

        DateTime last = DateTime.Now;
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // The whole seconds that passed while the player typed pass in the game too.
            int seconds = (int)(DateTime.Now - last).TotalSeconds;
            // Only whole seconds are taken off, so the rest carries over: 2.7 seconds gives two
            // frames and leaves 0.7 for the next line.
            last = last.AddSeconds(seconds);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "wait")
            {
                seconds += int.Parse(words[1]);
            }
            // There is one frame per second, so coroutines and Update see each second in turn.
            for (int i = 0; i < seconds; i++)
            {
                Engine.Frame(1f);
            }

            // Any other line names a handler and its integer arguments: "BtnClick 7" calls
            // BtnClick(7). DeclaredOnly keeps inherited members from matching, and the first
            // behaviour in creation order wins.
            if (words.Length > 0 && words[0] != "wait")
            {
                // The scene's buttons and hover triggers call a public handler of the behaviour that has it.
                var handler = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                    .Select(script => (script, method: script.GetType().GetMethod(words[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)))
                    .FirstOrDefault(found => found.method != null && found.method.GetParameters().Length == words.Length - 1);
                // An unmatched line skips Show, but its seconds have already passed.
                if (handler.method == null)
                {
                    Console.WriteLine("unknown: " + line);
                    continue;
                }
                // The zero-second frame applies any scene load the handler asked for and starts
                // new behaviours.
                handler.method.Invoke(handler.script, words.Skip(1).Select(word => (object)int.Parse(word)).ToArray());
                Engine.Frame(0f);
            }
            if (!quit)
            {
                Show();
            }
        }
    }

    /// <summary>
    /// Played clips and the opened address are cleared once printed, so each report covers only
    /// what happened since the last one.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine($"  {text.gameObject.name}: \"{text.text}\" {text.color}");
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            Console.WriteLine($"  {image.gameObject.name}: {image.sprite?.name ?? "-"} {image.color} fill {image.fillAmount:F2}");
        }
        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        // All is true on an empty array, so a scene without an AudioSource, such as WinGame,
        // prints muted.
        Console.WriteLine("  sounds: " + string.Join(", ", sources.SelectMany(source => source.played).Select(clip => clip.name)) + (sources.All(source => source.mute) ? "(muted)" : ""));
        foreach (AudioSource source in sources)
        {
            source.played.Clear();
        }
        if (Application.openedURL != null)
        {
            Console.WriteLine("  opened " + Application.openedURL);
            Application.openedURL = null;
        }
        Console.WriteLine($"  window {Screen.width}x{Screen.height}" + (Screen.fullScreen ? " full screen" : " windowed"));
    }
}
