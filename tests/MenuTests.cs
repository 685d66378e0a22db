/*
 * Tests the menu scene. Each test gets its own preferences file, loads Menu and calls its handlers
 * directly. It then checks the texts, sprite names, stored values, the window size and the scene
 * that loads next. One test runs Host.Main on redirected console streams.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{

    public MenuTests()
    {
        Play.NewPrefs();
    }

    [Fact]
    public void MenuOpensWithProductVersionRecordAndSound()
    {
        // These values must be set before loading, since the menu shows them once loaded.
        Application.productName = "Cards";
        Application.version = "2.1";
        PlayerPrefs.SetInt("dravotor_highscore", 1234);
        PlayerPrefs.SetInt("dravotor_sound", 1);

        Play.Load("Menu");

        Assert.Equal("Cards", Play.Text("TextApplication").text);
        Assert.Equal("Version : 2.1", Play.Text("TextVersion").text);
        Assert.Equal("1234", Play.Text("TextHighScore").text);
        Assert.Equal("button2", Play.Sprite("ImgSound"));
    }

    [Fact]
    public void SoundSwitchStoresItAndTheNextSceneMutesOrNot()
    {
        Play.Load("Menu");
        // With nothing stored, the sound setting reads 0, so the switch shows button8 and the
        // source is muted.
        Assert.Equal("button8", Play.Sprite("ImgSound"));
        Assert.True(Play.Script<AudioSource>().mute);

        Play.Script<MenuControler>().ImgSound_Click();
        Assert.Equal("button2", Play.Sprite("ImgSound"));
        Assert.Equal(1, PlayerPrefs.GetInt("dravotor_sound"));
        // Each newly loaded scene mutes or unmutes its AudioSource from the stored setting.
        Play.Load("Game");
        Assert.False(Play.Script<AudioSource>().mute);

        Play.Load("Menu");
        Play.Script<MenuControler>().ImgSound_Click();
        Assert.Equal("button8", Play.Sprite("ImgSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("dravotor_sound"));
        Play.Load("Game");
        Assert.True(Play.Script<AudioSource>().mute);
    }

    [Fact]
    public void ResetStoresAndShowsZero()
    {
        PlayerPrefs.SetInt("dravotor_highscore", 500);
        Play.Load("Menu");

        Play.Script<MenuControler>().ImgReset_Click();

        Assert.Equal(0, PlayerPrefs.GetInt("dravotor_highscore"));
        Assert.Equal("0", Play.Text("TextHighScore").text);
    }

    [Fact]
    public void SiteLinkOpensTheAddress()
    {
        Play.Load("Menu");

        Play.Script<MenuControler>().TextSite_Click();

        Assert.Equal("https://www.cardgame.example", Application.openedURL);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Play.Load("Menu");

        Play.Script<MenuControler>().ImgPlay_Click();
        Engine.Frame(0f);

        Assert.Equal("Game", Engine.scene);
        Assert.NotNull(Play.Script<CardsControler>());
    }

    [Fact]
    public void QuitEndsTheHost()
    {
        StringWriter output = new StringWriter();
        // The first line quits, so the second is never read and the game scene never shows.
        Console.SetIn(new StringReader("ImgQuit_Click\nImgPlay_Click\n"));
        Console.SetOut(output);

        Host.Main();

        Assert.Contains("scene Menu", output.ToString());
        Assert.DoesNotContain("scene Game", output.ToString());
    }

    /// <summary>
    /// Checks that a hover pair swaps the image's sprite and then restores it.
    /// </summary>
    private static void Hover(Action on, Action off, string image, string shownOn, string shownOff)
    {
        on();
        Assert.Equal(shownOn, Play.Sprite(image));
        off();
        Assert.Equal(shownOff, Play.Sprite(image));
    }

    [Fact]
    public void HoverFeedback()
    {
        Play.Load("Menu");
        MenuControler menu = Play.Script<MenuControler>();

        Hover(menu.ImgSound_MouseOn, menu.ImgSound_MouseOff, "ImgSound", "button3", "button8");
        Hover(menu.ImgReset_MouseOn, menu.ImgReset_MouseOff, "ImgReset", "button5", "button4");
        Hover(menu.ImgQuit_MouseOn, menu.ImgQuit_MouseOff, "ImgQuit", "button7", "button6");
        Hover(menu.ImgPlay_MouseOn, menu.ImgPlay_MouseOff, "ImgPlay", "button1", "button0");
        menu.TextSite_MouseOn();
        Assert.Equal(Color.blue, Play.Text("TextSite").color);
        menu.TextSite_MouseOff();
        Assert.Equal(Play.Gold, Play.Text("TextSite").color);
        // Once Play is clicked, hovering no longer changes the button while the load is pending.
        menu.ImgPlay_Click();
        menu.ImgPlay_MouseOn();
        Assert.Equal("button0", Play.Sprite("ImgPlay"));

        Engine.Frame(0f);
        CardsControler cards = Play.Script<CardsControler>();
        Hover(cards.ImgQuit_MouseOn, cards.ImgQuit_MouseOff, "ImgQuit", "button1", "button0");
    }

    [Fact]
    public void WindowIs800x600Windowed()
    {
        // Setting another size first shows that loading Menu itself sets 800x600 windowed.
        Screen.SetResolution(1, 1, true);

        Play.Load("Menu");

        Assert.Equal((800, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
    }
}
