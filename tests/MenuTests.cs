using UnityEngine;
using Xunit;

public class MenuTests
{
    public MenuTests()
    {
        Play.NewPrefs();
    }

    [Fact]
    public void J1_MenuOpensWithProductVersionRecordAndSound()
    {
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
}
