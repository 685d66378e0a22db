/*
 * Tests the card scene by calling CardsControler's handlers directly and moving the clock one
 * frame per second. They read the results from named texts and images, the sounds played, stored
 * preferences and private fields. Each test starts from a new preferences file with sound on and a
 * freshly loaded Game scene. Host.Fill and Private.Call set chosen values or run private steps, so
 * a hand or a clock can be tested without random deals.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly CardsControler cards;

    /// <summary>
    /// xUnit builds a new instance for each test. Sound is stored as on before loading so the
    /// AudioSource is unmuted and Play.Sounds sees clips.
    /// </summary>
    public GameTests()
    {
        Play.NewPrefs();
        PlayerPrefs.SetInt("dravotor_sound", 1);
        Play.Load("Game");
        cards = Play.Script<CardsControler>();
    }

    private static void Wait(int seconds)
    {
        for (int i = 0; i < seconds; i++)
        {
            Engine.Frame(1f);
        }
    }

    /// <summary>
    /// Returns the grid's sprite names in placement order: index i sits at column i % 5, row i / 5.
    /// </summary>
    private static string[] Grid()
    {
        return Enumerable.Range(0, 25).Select(i => Play.Sprite("ImgCards_" + i % 5 + "_" + i / 5)).ToArray();
    }

    [Fact]
    public void DealShowsACardThatIsNotOnTheGrid()
    {
        // The check is made before each of the 25 placements and once more after the last.
        for (int i = 0; i < 25; i++)
        {
            Assert.StartsWith("card", Play.Sprite("ImgDonne"));
            Assert.DoesNotContain(Play.Sprite("ImgDonne"), Grid());
            cards.BtnClick(i);
        }
        Assert.DoesNotContain(Play.Sprite("ImgDonne"), Grid());
    }

    [Fact]
    public void PlacePutsTheDealtCardOnColumnNMod5RowNDiv5()
    {
        string dealt = Play.Sprite("ImgDonne");

        // 7 maps to column 2, row 1.
        cards.BtnClick(7);

        Assert.Equal(dealt, Play.Sprite("ImgCards_2_1"));
        Assert.Equal("place", Play.Sounds());
    }

    [Fact]
    public void OneUsedCellMayBeReplacedOnceThenUsedCellsAreRefused()
    {
        cards.BtnClick(0);
        cards.BtnClick(1);
        string dealt = Play.Sprite("ImgDonne");
        cards.BtnClick(0);
        Assert.Equal(dealt, Play.Sprite("ImgCards_0_0"));
        Assert.Equal(23, Private.Get(cards, "nbrCoups"));
        // This clears the sounds so far, so the next check sees only the refused clicks.
        Play.Sounds();

        cards.BtnClick(0);
        cards.BtnClick(1);

        Assert.Equal("error,error", Play.Sounds());
        Assert.Equal(dealt, Play.Sprite("ImgCards_0_0"));
        Assert.Equal(23, Private.Get(cards, "nbrCoups"));
        cards.BtnClick(2);
        Assert.Equal("place", Play.Sounds());
    }

    [Fact]
    public void AFullRowScoresAndLightsItsLabelUntilTheNextPlacement()
    {
        int[] royalFlush = { 9, 10, 11, 12, 0 };
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal("", Play.Text("TextHighScore").text);
            // Forcing intDonne makes the next click place a chosen card instead of the dealt one.
            Host.Fill(cards, "intDonne", royalFlush[i]);
            cards.BtnClick(i);
        }
        Assert.Equal("300 points", Play.Text("TextHighScore").text);
        Assert.Equal(Color.cyan, Play.Text("TextLevel0").color);

        cards.BtnClick(5);

        Assert.Equal(Play.Gold, Play.Text("TextLevel0").color);
    }

    [Theory]
    [InlineData(new[] { 1, 14, 4, 19, 8 }, 5, "TextLevel8")]
    [InlineData(new[] { 1, 14, 4, 17, 8 }, 10, "TextLevel7")]
    [InlineData(new[] { 1, 14, 27, 4, 8 }, 25, "TextLevel6")]
    [InlineData(new[] { 1, 15, 3, 4, 5 }, 50, "TextLevel5")]
    [InlineData(new[] { 0, 22, 10, 11, 12 }, 50, "TextLevel5")]
    [InlineData(new[] { 0, 2, 4, 6, 8 }, 75, "TextLevel4")]
    [InlineData(new[] { 17, 1, 14, 4, 27 }, 100, "TextLevel3")]
    [InlineData(new[] { 1, 14, 4, 27, 40 }, 150, "TextLevel2")]
    [InlineData(new[] { 5, 1, 2, 3, 4 }, 200, "TextLevel1")]
    [InlineData(new[] { 12, 0, 9, 10, 11 }, 300, "TextLevel0")]
    [InlineData(new[] { 0, 2, 4, 6, 21 }, 0, null)]
    [InlineData(new[] { 0, 9, 10, 11, -1 }, 0, null)]
    public void HandsScoreTheirPointsAndLightTheirLabel(int[] line, int points, string label)
    {
        // GetPoints is called directly on five cards; a null label means no label may light and no
        // points show.
        Private.Call(cards, "GetPoints", line);

        Assert.Equal(points == 0 ? "" : points + " points", Play.Text("TextHighScore").text);
        for (int i = 0; i < 9; i++)
        {
            // A label must be cyan exactly when it is the expected one.
            Assert.Equal("TextLevel" + i == label, Play.Text("TextLevel" + i).color == Color.cyan);
        }
    }

    [Fact]
    public void The26thPlacementStoresTheRoundAndLoadsWinGame()
    {
        // Waiting 30 of the 120 seconds leaves 90, so the record expected is the score times 90.
        Wait(30);
        for (int i = 0; i < 25; i++)
        {
            cards.BtnClick(i);
        }
        cards.BtnClick(0);
        string shown = Play.Text("TextHighScore").text;
        int score = shown == "" ? 0 : int.Parse(shown.Split(' ')[0]);

        // The 26th click only asks for WinGame; this frame applies the load.
        Engine.Frame(0f);

        Assert.Equal("WinGame", Engine.scene);
        Assert.Equal(score, PlayerPrefs.GetInt("dravotor_userscore"));
        Assert.Equal(90, PlayerPrefs.GetInt("dravotor_usertime"));
        Assert.Equal(score * 90, PlayerPrefs.GetInt("dravotor_highscore"));
    }

    [Theory]
    [InlineData(899, 900)]
    [InlineData(901, 901)]
    public void RecordIsRaisedOnlyWhenScoreTimesSecondsLeftBeatsIt(int stored, int record)
    {
        PlayerPrefs.SetInt("dravotor_highscore", stored);
        Host.Fill(cards, "intScore", 10);
        // With 90 seconds left, 10 points make 900: a stored 899 is raised and a stored 901 is
        // kept.
        Wait(30);

        Private.Call(cards, "WinGame");

        Assert.Equal(record, PlayerPrefs.GetInt("dravotor_highscore"));
    }

    [Fact]
    public void ClockShowsTwoMinutesAndCountsDownEachSecond()
    {
        Assert.Equal("02:00", Play.Text("ProgressBarText").text);

        Wait(1);

        Assert.Equal("01:59", Play.Text("ProgressBarText").text);
        Assert.Equal(119f / 120f, GameObject.Find("ProgressBarColor").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }

    [Fact]
    public void LastTwentySecondsWarnAndFlashRedThenGameOver()
    {
        UnityEngine.UI.Image bar = GameObject.Find("ProgressBarColor").GetComponent<UnityEngine.UI.Image>();
        // The warning starts at the 100th second, with 20 left. Red then alternates with gold each
        // second, until GameOver at 120.
        Wait(99);
        Assert.Equal("", Play.Sounds());

        Wait(1);
        Assert.Equal("warning", Play.Sounds());
        Assert.Equal((Color.red, Color.red), (bar.color, Play.Text("ProgressBarText").color));
        Wait(1);
        Assert.Equal("warning", Play.Sounds());
        Assert.Equal((Play.Gold, Color.black), (bar.color, Play.Text("ProgressBarText").color));

        Wait(18);
        Assert.Equal("Game", Engine.scene);
        Wait(1);
        Assert.Equal("GameOver", Engine.scene);
    }

    [Fact]
    public void QuitGoesBackToTheMenu()
    {
        cards.ImgQuit_Click();
        Engine.Frame(0f);

        Assert.Equal("Menu", Engine.scene);
    }
}
