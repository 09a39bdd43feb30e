/*
 * Each test plays a scene end to end through the Game helpers. It sets saved preferences, keys,
 * touches or button clicks, runs a counted number of frames, and then checks the active scene,
 * PlayerPrefs values, positions, speeds, which objects are active and the lines printed to
 * Game.output. Several tests check the frames just before and just after a timed change, so their
 * frame counts are part of what is tested. Game.Load clears the preferences and the captured
 * output before each scene, and the assembly runs the tests one at a time, as they share that
 * static state.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One test a job of DESIGN.md, through the example's scenes.
public class JobTests
{
    [Fact]
    public void MenuStartsARun()
    {
        Game.Load("Menu");
        // This is set before the first frame, so the Menu's reset of coins to 0 can be seen.
        PlayerPrefs.SetInt("coins", 7);
        Game.Run();
        Assert.Equal(3, PlayerPrefs.GetInt("startingLives"));
        Assert.Equal(3, PlayerPrefs.GetInt("lives"));
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Host.Press(KeyCode.G);
        // The scene change lands between 31 and 41 frames after the press.
        Game.Run(30);
        Assert.Equal("Menu", Game.Scene);
        Game.Run(11);
        Assert.Equal("Tutorial", Game.Scene);

        Game.Load("Menu");
        // With completed saved as 1, the same press leads to levelFive instead.
        PlayerPrefs.SetInt("completed", 1);
        Host.Press(KeyCode.G);
        Game.Run(41);
        Assert.Equal("levelFive", Game.Scene);
    }

    [Fact]
    public void MusicButtonAppliesAndFlipsTheSavedChoice()
    {
        Game.Load("Menu");
        // The saved choice is read on the first frame and sets both the sprite and the playing
        // state.
        PlayerPrefs.SetInt("music", 1);
        Game.Run();
        Image button = Game.Get<Image>("Music");
        AudioSource music = Game.Get<AudioSource>("music");
        Assert.Equal("musicOn", button.sprite.name);
        Assert.True(music.isPlaying);
        Scenes.Click("Music");
        Assert.Equal("musicOff", button.sprite.name);
        Assert.False(music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void SoundEffectsPlayOnlyWhenOn()
    {
        Game.Play("Tutorial");
        Game.PlaceAt("Coin1");
        // Effects start off, as the sfxOff sprite shows, so this pickup prints no sound line.
        Game.Run();
        Assert.DoesNotContain("sound coin", Game.output.ToString());
        Assert.Equal("sfxOff", Game.Get<Image>("SFX").sprite.name);
        Scenes.Click("SFX");
        Assert.Equal("sfxOn", Game.Get<Image>("SFX").sprite.name);
        Game.PlaceAt("Coin2");
        Game.Run();
        Game.PlaceAt("Enemy");
        Game.Run();
        Game.Player.gameOver();
        Assert.Contains("sound coin", Game.output.ToString());
        Assert.Contains("sound death", Game.output.ToString());
        Assert.Contains("sound gameOver", Game.output.ToString());
    }

    [Fact]
    public void SplashScreenHoldsInputUntilTheFirstTap()
    {
        Game.Load("Tutorial");
        Host.Press(KeyCode.D);
        // While the splash screen shows, a held D moves nothing and the game UI stays hidden.
        Game.Run(3);
        Assert.Equal(0, Game.Body.velocity.x);
        Assert.Equal(0, Game.Active("GameUI"));
        Game.Tap();
        Assert.False(Game.Get<SplashScreen>("SplashScreen").display);
        Assert.Equal(0, Game.Active("TapText"));
        Assert.Equal(1, Game.Active("GameUI"));
    }

    [Fact]
    public void KeysAndTouchesMoveThePlayer()
    {
        Game.Play("Tutorial");
        Animator animator = Game.Get<Animator>("Player");
        Host.Press(KeyCode.D);
        Game.Run(2);
        Assert.Equal(4, Game.Body.velocity.x);
        Assert.True(animator.bools["playerRight"]);
        Host.Release(KeyCode.D);
        Host.Press(KeyCode.W);
        Game.Run(2);
        Assert.True(Game.Body.velocity.y > 5);
        Assert.True(animator.bools["playerJumping"]);
        Host.Release(KeyCode.W);
        Game.Run(60);
        // Touch id 1 at x 100 falls in the left zone, unlike the jump zone at 600 that Game.Tap
        // uses.
        Host.BeginTouch(1, 100);
        Game.Run(2);
        Assert.Equal(-4, Game.Body.velocity.x);
        Host.EndTouch(1);
        Game.Run();
    }

    [Fact]
    public void EnemyContactCostsALifeAndRespawns()
    {
        Game.Play("Tutorial");
        Game.PlaceAt("Enemy");
        Game.Run();
        Animator animator = Game.Get<Animator>("Player");
        Assert.True(Game.Player.dead);
        Assert.Equal(2, PlayerPrefs.GetInt("lives"));
        Assert.Equal("Death", animator.state);
        Assert.Equal(1, Game.Active("deathParticle(Clone)"));
        // The 40 frames cover the respawn: by then the particle clone is gone and the player is
        // back at x 1.
        Game.Run(40);
        Assert.False(Game.Player.dead);
        Assert.Equal(1, Game.Body.transform.position.x);
        Assert.Equal("Idle", animator.state);
        Assert.Equal(0, Game.Active("deathParticle(Clone)"));
    }

    [Fact]
    public void CoinPickupScoresAPoint()
    {
        Game.Play("Tutorial");
        Game.PlaceAt("Coin1");
        Game.Run();
        Assert.Null(Scenes.Find("Coin1"));
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, Game.Active("coinParticle(Clone)"));
    }

    [Fact]
    public void LivesIconsAndScoreFollowTheStoredCounts()
    {
        Game.Play("Tutorial");
        Game.Run();
        Assert.Equal(3, Game.Active("life(Clone)"));
        // After loseLives(1), the next frame shows one life icon fewer.
        Lives.loseLives(1);
        Score.addPoints(5);
        Game.Run();
        Assert.Equal(2, Game.Active("life(Clone)"));
        Assert.Equal("5", Game.Get<Text>("Score").text);
    }

    [Fact]
    public void OutOfLivesOffersAVideoOrTheEnd()
    {
        Game.LoseTheLastLife();
        Assert.Equal(1, Game.Active("RewardAdUI"));
        Scenes.Click("watch");
        Assert.Contains("ad rewardedVideo", Game.output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("lives"));
        Assert.Equal(0, Game.Active("RewardAdUI"));
        Assert.Equal(1, Game.Body.transform.position.x);

        // Dying again with one life left, and giving up this time, reaches the Lose scene in 41
        // frames.
        Game.PlaceAt("Enemy");
        Game.Run(40);
        Scenes.Click("giveup");
        Game.Run(41);
        Assert.Equal("Lose", Game.Scene);
    }

    [Fact]
    public void LoseTapShowsTheVideoThenMenu()
    {
        Game.Load("Lose");
        Game.Run();
        Game.Tap();
        // The Menu comes 41 frames after the touch begins: 2 in Tap, 38 here and 1 more.
        Game.Run(38);
        Assert.Equal("Lose", Game.Scene);
        Game.Run();
        Assert.Contains("ad video", Game.output.ToString());
        Assert.Equal("Menu", Game.Scene);

        // An ad service that never gets ready still lets the game go on to the Menu.
        Game.Load("Lose");
        Game.Run();
        // The field is static, so SetValue takes null as its target.
        typeof(Advertisement).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Game.Tap();
        Game.Run(300);
        Assert.Equal("Menu", Game.Scene);
        Assert.Contains("failed", Game.output.ToString());
    }

    [Fact]
    public void LevelEndSavesTheAreaAndLoadsTheNextScene()
    {
        Game.Play("levelFive");
        Score.addPoints(7);
        Game.PlaceAt("End");
        Game.Run(41);
        Assert.Equal("Win", Game.Scene);
        // levelFive keeps its results under the ice keys: the 7 coins and the 3 lives given by
        // Play.
        Assert.Equal(7, PlayerPrefs.GetInt("iceCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("iceLives"));
    }

    [Fact]
    public void WinShowsEachAreaThenTheEndVideo()
    {
        Game.Load("Win");
        PlayerPrefs.SetInt("iceCoins", 40);
        PlayerPrefs.SetInt("iceLives", 3);
        PlayerPrefs.SetInt("forestCoins", 120);
        PlayerPrefs.SetInt("forestLives", 5);
        Game.Run();
        Assert.Equal(1, PlayerPrefs.GetInt("completed"));
        Assert.Equal(5, PlayerPrefs.GetInt("lives"));
        // The sections stay hidden through frame 100 and show on frame 101.
        Game.Run(99);
        Assert.Equal(0, Game.Active("iceSection"));
        Game.Run();
        Assert.Equal(1, Game.Active("iceSection"));
        Assert.Equal("58%", Game.Get<Text>("iceSectionPercentage").text);
        Assert.Equal("0%", Game.Get<Text>("townSectionPercentage").text);
        Assert.Equal("146%", Game.Get<Text>("forestSectionPercentage").text);
        // Each sum has one term per section, for ice, town and forest, and each section's active
        // and inactive terms add to five stars.
        Assert.Equal(2 + 0 + 5, Game.Active("starActive(Clone)"));
        Assert.Equal(3 + 5 + 0, Game.Active("starInactive(Clone)"));
        // The end video and the Menu both come within the two frames that Game.Tap runs.
        Game.Tap();
        Assert.Contains("ad endVideo", Game.output.ToString());
        Assert.Equal("Menu", Game.Scene);
    }

    [Fact]
    public void MovingCoinAndEnemyPatrolWhileSeen()
    {
        Game.Play("levelFive");
        float enemyX = Game.X("Enemy");
        float coinY = Game.Y("MovingCoin");
        // After 100 frames the enemy has moved right and the coin up; 5 frames later both are
        // heading back, so each has turned.
        Game.Run(100);
        float turnX = Game.X("Enemy");
        float turnY = Game.Y("MovingCoin");
        Assert.True(turnX > enemyX && turnY > coinY);
        Game.Run(5);
        Assert.True(Game.X("Enemy") < turnX && Game.Y("MovingCoin") < turnY);
        // With the player at x 30, the enemy's x holds still over 10 frames.
        Game.Place(30, 0.25f);
        Game.Run();
        float unseenX = Game.X("Enemy");
        Game.Run(10);
        Assert.Equal(unseenX, Game.X("Enemy"));
    }

    [Fact]
    public void CameraFollowsWithinTheBordersOrYAlone()
    {
        Game.Play("levelFive");
        Game.Place(20, 0.25f);
        Game.Run();
        Assert.Equal(20, Game.X("Main Camera"), 3);
        Game.Place(1, 0.25f);
        Game.Run();
        // Near the left edge the camera stops short of the player at x 1: -1 + 5 × 1280 / 720 ≈
        // 7.889, with y held at 4.
        Assert.Equal(-1 + 5 * 1280f / 720, Game.X("Main Camera"), 3);
        Assert.Equal(4, Game.Y("Main Camera"), 3);
        Game.Play("Tutorial");
        Game.Place(3, 0.25f);
        Game.Run();
        Assert.Equal(7, Game.X("Main Camera"));
    }

    [Fact]
    public void BackgroundScalesToFillTheScreen()
    {
        Game.Load("Tutorial");
        Game.Run();
        Vector3 scale = Scenes.Find("Background").transform.localScale;
        // 10 × 1280 / 720 / 20 ≈ 0.889, compared to four decimal places.
        Assert.Equal(10 * 1280f / 720 / 20, scale.x, 4);
        Assert.Equal(1, scale.y, 4);
    }

    [Fact]
    public void FadingClearsAtStartAndTurnsBlackBeforeAChange()
    {
        Game.Load("Menu");
        Image image = Game.Get<Image>("Fade");
        Assert.Equal(1, image.color.a);
        Game.Run(40);
        Assert.Equal(0, image.color.a, 4);
        float seconds = Game.Get<Fading>("Fade").beginFade(1);
        // beginFade gives the fade's length in seconds. Divided by Time.deltaTime and rounded,
        // that is its frame count, so one frame short alpha is still below 1 and the last frame
        // brings it to 1.
        Game.Run((int)System.Math.Round(seconds / Time.deltaTime) - 1);
        Assert.True(image.color.a < 1);
        Game.Run();
        Assert.Equal(1, image.color.a, 4);
    }
}
