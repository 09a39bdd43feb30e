/*
 * Each test checks one rule the jobs depend on, using the same Game helpers. It places the player,
 * holds keys or touches, runs a few frames and compares speeds, flags, PlayerPrefs values or the
 * scene. Private player flags and the ad callback are reached through Game.Private.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Game.Private reads a private field when one has this name, and otherwise calls a private
    /// method; the result must be a bool.
    /// </summary>
    static bool Flag(string name)
    {
        return (bool)Game.Private(Game.Player, name);
    }

    // Lands the player, then releases W over the air at x, falling or rising at vy.
    static float AirJump(float vy, float x = 1)
    {
        // W is up for one frame before each press, and the speed is read 2 frames after it.
        Host.Release(KeyCode.W);
        Game.Run();
        Game.Place(1, 0.25f);
        Game.Run();
        Game.Place(x, 3, 0, vy);
        Host.Press(KeyCode.W);
        Game.Run(2);
        return Game.Body.velocity.y;
    }

    [Fact]
    public void WallsSlowingIceAndWindRuleTheSidewaysSpeed()
    {
        Game.Play("Tutorial");
        Host.Press(KeyCode.A);
        Game.Run(20);
        // Held left, the player ends against a wall between x 0.25 and 0.3. After D is released,
        // the speed two frames on is 3.2 rather than 0, and at x 6 a held key gives 2 instead of
        // 4.
        Assert.InRange(Game.Body.transform.position.x, 0.25f, 0.3f);
        Assert.Equal(0, Game.Body.velocity.x);
        Host.Release(KeyCode.A);
        Host.Press(KeyCode.D);
        Game.Run(3);
        Host.Release(KeyCode.D);
        Game.Run(2);
        Assert.Equal(3.2f, Game.Body.velocity.x, 4);

        Game.Place(6, 0.25f);
        Host.Press(KeyCode.A);
        Game.Run(3);
        Assert.Equal(2, Game.Body.velocity.x);
        Host.Release(KeyCode.A);
        Game.Run();

        Game.Place(11.5f, 3);
        Game.Run();
        Host.Press(KeyCode.D);
        Game.Run(2);
        Assert.Equal(0, Game.Body.velocity.x);
    }

    [Fact]
    public void JumpsAndFallsFollowTheRoofTheSpeedBandsAndTheCaps()
    {
        Game.Play("Tutorial");
        // Gravity stays off for the whole test, so in the stub's Step only the game's scripts and
        // collisions change the vertical speed.
        Game.Body.gravityScale = 0;
        Game.Place(9.25f, 0.25f);
        Host.Press(KeyCode.W);
        Game.Run(2);
        Assert.Equal(0, Game.Body.velocity.y);
        // From height 3 the result depends on the vertical speed: falling at 3 gives 6, at 7 gives
        // 5 and at 12 gives -6; rising at 4 gives 8, and rising at 4 at x 12.75 gives 10.
        Assert.Equal(6, AirJump(-3));
        Assert.Equal(5, AirJump(-7));
        Assert.Equal(-6, AirJump(-12));
        Assert.Equal(8, AirJump(4));
        Assert.Equal(10, AirJump(4, 12.75f));

        Host.Release(KeyCode.W);
        Game.Place(4, 2.5f, 0, -10);
        Game.Run(2);
        // A fall at 10 is eased to 7.2 in two frames, and a fall at 20 is capped at 15.
        Assert.Equal(-7.2f, Game.Body.velocity.y, 4);
        Game.Place(1, 5);
        Game.Run();
        Game.Body.velocity = new Vector2(0, -20);
        Game.Run();
        Assert.Equal(-15, Game.Body.velocity.y);
    }

    [Fact]
    public void ReleasingATouchClearsTheZoneItBeganIn()
    {
        Game.Play("Tutorial");
        // Touches at x 100, 600 and 1200 set the left, up and right flags; each release clears
        // only the flag of its own zone.
        Host.BeginTouch(1, 100);
        Host.BeginTouch(2, 600);
        Host.BeginTouch(3, 1200);
        Game.Run();
        Assert.True(Flag("playerLeft") && Flag("playerUp") && Flag("playerRight"));
        Host.EndTouch(1);
        Game.Run();
        Assert.True(!Flag("playerLeft") && Flag("playerUp") && Flag("playerRight"));
        Host.EndTouch(3);
        Game.Run();
        Assert.True(Flag("playerUp") && !Flag("playerRight"));
        Host.EndTouch(2);
        Game.Run();
        Assert.False(Flag("playerUp"));
    }

    [Fact]
    public void LivesStayWithinZeroAndNine()
    {
        Game.Load("Menu");
        Lives.setLives(9);
        Lives.addLives(1);
        Assert.Equal(9, PlayerPrefs.GetInt("lives"));
        Lives.setLives(0);
        Lives.loseLives(1);
        Assert.Equal(0, PlayerPrefs.GetInt("lives"));
    }

    [Fact]
    public void OnlyTheTenthCoinGivesALife()
    {
        Game.Play("Tutorial");
        for (int i = 1; i <= 9; i++)
        {
            Game.PlaceAt("Coin" + i);
            Game.Run();
        }
        // Nine coins leave 3 lives; the tenth adds one life and the allCoins particle; the moving
        // coin then counts as the eleventh without adding a life.
        Assert.Equal(3, PlayerPrefs.GetInt("lives"));
        Game.PlaceAt("Coin10");
        Game.Run();
        Assert.Equal(4, PlayerPrefs.GetInt("lives"));
        Assert.Equal(1, Game.Active("allCoinsParticle(Clone)"));
        Game.PlaceAt("MovingCoin");
        Game.Run();
        Assert.Equal(11, PlayerPrefs.GetInt("coins"));
        Assert.Equal(4, PlayerPrefs.GetInt("lives"));
    }

    [Fact]
    public void ADeadPlayerDoesNotFinishTheLevel()
    {
        Game.Play("Tutorial");
        Game.Player.dead = true;
        Game.PlaceAt("End");
        // 50 frames outlast the 41 after which other tests see a level's end load the next scene.
        Game.Run(50);
        Assert.Equal("Tutorial", Game.Scene);
    }

    [Fact]
    public void TutorialEndZeroesCoinsAndRollsTheSplit()
    {
        Game.Play("Tutorial");
        Score.addPoints(5);
        // The seed picks the next scene, 1 giving levelSix and 0 giving levelFive, as drawn from
        // the stub's System.Random; Unity's generator may pick otherwise.
        UnityEngine.Random.InitState(1);
        Game.PlaceAt("End");
        Game.Run(41);
        Assert.Equal("levelSix", Game.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));

        Game.Play("Tutorial");
        UnityEngine.Random.InitState(0);
        Game.PlaceAt("End");
        Game.Run(41);
        Assert.Equal("levelFive", Game.Scene);
    }

    [Fact]
    public void OfflineSkipsTheVideos()
    {
        Game.LoseTheLastLife();
        Application.internetReachability = NetworkReachability.NotReachable;
        Scenes.Click("watch");
        Assert.Equal("No connection", Game.Get<Text>("AdText").text);
        Assert.Equal(0, PlayerPrefs.GetInt("lives"));

        Game.Load("Lose");
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the Lose and Win taps go straight to the Menu and print no video line.
        Game.Tap();
        Game.Run(40);
        Assert.Equal("Menu", Game.Scene);
        Assert.DoesNotContain("ad video", Game.output.ToString());

        Game.Load("Win");
        Application.internetReachability = NetworkReachability.NotReachable;
        Game.Run();
        Game.Get<WinningFade>("Win").displayUI();
        Assert.Equal(1, Game.Active("forestSection"));
        Game.Tap();
        Assert.Equal("Menu", Game.Scene);
        Assert.DoesNotContain("ad endVideo", Game.output.ToString());
    }

    [Fact]
    public void ASkippedOrFailedVideoOffersAgain()
    {
        Game.LoseTheLastLife();
        RewardAd ad = Game.Get<RewardAd>("RewardAdUI");
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            ad.UIText.text = "Loading video...\nplease wait.";
            // The callback is called through reflection as though the video had ended with that
            // result.
            Game.Private(ad, "AdCallbackhandler", result);
            Assert.Equal("Watch a short video\nfor an extra life ?", ad.UIText.text);
            Assert.Equal(1, Game.Active("RewardAdUI"));
            Assert.Equal(0, PlayerPrefs.GetInt("lives"));
        }
    }

    [Fact]
    public void MenuIgnoresAPressWhileAButtonIsSelected()
    {
        Game.Load("Menu");
        Game.Run();
        Scenes.Click("SFX");
        // After the SFX click, the G press does nothing for 50 frames, yet a tap still starts the
        // Tutorial.
        Host.Press(KeyCode.G);
        Game.Run(50);
        Assert.Equal("Menu", Game.Scene);
        Game.Tap();
        Game.Run(40);
        Assert.Equal("Tutorial", Game.Scene);
    }

    [Fact]
    public void SplashScreenOffFromTheStartLetsThePlayerMove()
    {
        Game.Load("Tutorial");
        // With the splash screen off before the first frame, the player moves at once, but GameUI
        // stays hidden, unlike after a tap.
        Game.Get<SplashScreen>("SplashScreen").display = false;
        Host.Press(KeyCode.D);
        Game.Run(2);
        Assert.Equal(0, Game.Active("TapText"));
        Assert.Equal(4, Game.Body.velocity.x);
        Assert.Equal(0, Game.Active("GameUI"));
    }
}
