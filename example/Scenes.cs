// The host's part: builds the scenes that the scripts expect, with the objects and public fields
// that the Unity editor would give them, and keeps each scene's button wiring.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every builder is wrapped by Add, so clicks only ever holds the handlers of the scene being built
/// or last loaded.
/// </summary>
public static class Scenes
{
    // Button name to the handler that the inspector would wire to its click.
    static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();

    public static void Register()
    {
        // Must be set before any scene is built, since Box and the player's layer masks look
        // layers up by these names.
        Host.layers = new[] { "Default", "Ground", "Ice", "Enemies", "Coins", "Slowfall", "Wind", "WindUp" };
        Add("Menu", Menu);
        // Tutorial is 14 units wide, so it holds only the zone part of a level. Passing null as
        // the split gives levelSplit false at the end.
        Add("Tutorial", () => Level(14, "levelFive", "levelSix", false));
        Add("levelFive", () => Level(40, "Win", null, true));
        Add("levelSix", () => Level(40, "Win", "levelSeven", false));
        Add("levelSeven", () => Level(40, "Win", null, false));
        Add("Lose", Lose);
        Add("Win", Win);
    }

    public static GameObject Find(string name)
    {
        // Searches the active scene depth-first, inactive objects included, and returns the first
        // match or null. Names are case-sensitive, so "Music" and "music" are different objects.
        return All().FirstOrDefault(o => o.name == name);
    }

    public static IEnumerable<GameObject> All()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree);
    }

    // Selects the button and calls its handler, as a tap on it does.
    public static void Click(string name)
    {
        GameObject button = Find(name);
        // A button counts only if it exists, is active in the hierarchy and has a handler. For
        // example, "watch" while RewardAdUI is inactive prints "no button watch".
        if (button == null || !button.activeInHierarchy || !clicks.ContainsKey(name))
        {
            Console.WriteLine("no button " + name);
            return;
        }
        // Every scene gets an EventSystem from Basics, so current is found here. A later
        // BeginTouch clears this selection again.
        EventSystem.current.currentSelectedGameObject = button;
        clicks[name]();
    }

    static IEnumerable<GameObject> Tree(GameObject obj)
    {
        // Recursive: the object itself, then each child's whole subtree in child order.
        return new[] { obj }.Concat(obj.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
    }

    static void Add(string name, Action build)
    {
        Host.Register(name, () =>
        {
            // Cleared on each load before building, so a click never reaches a handler of the
            // previous scene, whose objects Host.Load has already destroyed.
            clicks.Clear();
            Console.WriteLine("scene " + name);
            build();
        });
    }

    static void Menu()
    {
        Basics(20);
        // loadTutorial and loadfirstLevel are scene names and must match names given to Add in
        // Register.
        Menu menu = Make("Menu", 0, 0).AddComponent<Menu>();
        menu.loadTutorial = "Tutorial";
        menu.loadfirstLevel = "levelFive";
        menu.startingLives = 3;
        menu.fadingObject = Fade("Fade");
        // With a null parent the sound buttons are roots and clickable at once. In levels they sit
        // under GameUI, which starts inactive, so Click reports them missing until GameUI is
        // active.
        SoundButtons(null);
    }

    // A level from x 0 to width: a wall at the left end, an enemy near the spawn point, ground with
    // coins and an ice patch, a low roof and the zones in the first 14 units, the end at width.
    static void Level(float width, string next, string split, bool snowy)
    {
        // For width 40 Basics puts the camera at x 8.5. For the 14-wide tutorial it puts it at x
        // 7.
        Transform camera = Basics(width).transform;
        // Made under the camera, so Make places it at the camera's position.
        GameObject background = Make("Background", 0, 0, camera);
        background.AddComponent<SpriteRenderer>().sprite = new Sprite("background", 20, 10);
        background.AddComponent<scaleBackground>();
        // Centred at width/2 with width+2 units, so it spans x -1 to width+1. Its top is y 0,
        // where everything standing rests.
        Box("Ground", "Ground", width / 2, -0.5f, width + 2, 1, false);
        // Spans x 5 to 7, top also at y 0. It overlaps the ground but is on the Ice layer.
        Box("Ice", "Ice", 6, -0.5f, 2, 1, false);
        // Spans x -1 to 0 and y -1 to 11, closing the left end.
        Box("Wall", "Ground", -0.5f, 5, 1, 12, false);
        // Spans x 8.5 to 10 and y 0.52 to 1.02. The 0.5-high player standing on y 0 reaches 0.5,
        // so it passes with 0.02 to spare.
        Box("Roof", "Ground", 9.25f, 0.77f, 1.5f, 0.5f, false);
        Box("Slowfall", "Slowfall", 4, 2.5f, 2, 2, true);
        Box("Wind", "Wind", 11.5f, 3, 1.5f, 2, true);
        Box("WindUp", "WindUp", 12.75f, 2.75f, 0.5f, 2.5f, true);
        // Centred at (2.2, 0.85), 1.2 units right of the spawn at x 1. Its bottom is at 0.65,
        // above a standing player.
        GameObject enemyObject = Box("Enemy", "Enemies", 2.2f, 0.85f, 0.4f, 0.4f, true);
        enemyObject.AddComponent<SpriteRenderer>().sprite = new Sprite("enemy", 0.4f, 0.4f);
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.horizontalSpeed = 0.01f;
        enemy.tilesMovedHorizontal = 2;
        for (int i = 0; i < 10; i++)
        {
            // Coins at x 3.4, 3.9 … 7.9 (3.4 + 0.5 × 9), so some lie over the ice patch from 5 to
            // 7.
            Box("Coin" + (i + 1), "Coins", 3.4f + 0.5f * i, 0.25f, 0.3f, 0.3f, true).AddComponent<SpriteRenderer>().sprite = new Sprite("coin", 0.3f, 0.3f);
        }
        // x 11 lies inside the Wind trigger, which spans 10.75 to 12.25.
        GameObject movingCoin = Box("MovingCoin", "Coins", 11, 0.25f, 0.3f, 0.3f, true);
        movingCoin.AddComponent<SpriteRenderer>().sprite = new Sprite("coin", 0.3f, 0.3f);
        Coin coin = movingCoin.AddComponent<Coin>();
        coin.verticleSpeed = 0.02f;
        coin.tilesMovedVerticle = 4;

        GameObject prefabs = Make("Prefabs", 0, 0);
        // Inactive, so the templates under it are not active in the hierarchy: Host sends them no
        // Start or Update, and Show leaves them out.
        prefabs.SetActive(false);
        GameObject life = Make("life", 0, 0, prefabs.transform);
        life.AddComponent<Image>().sprite = new Sprite("life", 1, 1);

        GameObject gameUI = Make("GameUI", 0, 0);
        // Starts hidden, so its Score, Music and SFX children get no Start or Update while it is
        // inactive.
        gameUI.SetActive(false);
        gameUI.AddComponent<Lives>().livesIcon = life;
        // AddComponent<Text>().gameObject is the Score object itself, so Text and Score share one
        // object.
        Make("Score", 0, 0, gameUI.transform).AddComponent<Text>().gameObject.AddComponent<Score>();
        SFX sfx = SoundButtons(gameUI.transform);

        GameObject splashObject = Fade("SplashScreen");
        SplashScreen splash = splashObject.AddComponent<SplashScreen>();
        splash.gameUI = gameUI;
        Make("TapText", 0, 0, splashObject.transform).AddComponent<Text>().text = "Tap to start";

        // A solid 0.5 × 0.5 box centred at (1, 0.25), resting on the ground top at y 0.
        GameObject playerObject = Box("Player", "Default", 1, 0.25f, 0.5f, 0.5f, false);
        playerObject.AddComponent<Rigidbody2D>();
        // Per the Animator stub, 0.7 s after SetTrigger("Death"), which is 35 frames of 0.02 s,
        // RespawnPlayer is sent to the player's scripts.
        playerObject.AddComponent<Animator>().AddEvent("Death", 0.7f, "RespawnPlayer");
        Player player = playerObject.AddComponent<Player>();
        // Make adds the parent's position, so these offsets are from the player's centre: the foot
        // corners at ±0.2, the sides at ±0.25 and the top at +0.25.
        player.leftGroundCheck = Make("leftGroundCheck", -0.2f, -0.25f, playerObject.transform).transform;
        player.rightGroundCheck = Make("rightGroundCheck", 0.2f, -0.25f, playerObject.transform).transform;
        player.leftWallCheck = Make("leftWallCheck", -0.25f, 0, playerObject.transform).transform;
        player.rightWallCheck = Make("rightWallCheck", 0.25f, 0, playerObject.transform).transform;
        player.roofCheck = Make("roofCheck", 0, 0.25f, playerObject.transform).transform;
        player.groundCheckRadius = 0.05f;
        player.wallCheckRadius = 0.05f;
        // Ground, Wall and Roof are all on the Ground layer, so this one mask covers floor, walls
        // and roof. Ice is kept in its own mask.
        player.whatIsEnv = LayerMask.GetMask("Ground");
        player.whatIsIce = LayerMask.GetMask("Ice");
        player.moveSpeed = 4;
        player.jumpHeight = 6;
        player.maxJumpVelocity = 8;
        player.iceSpeed = 2;
        player.maxFallSpeed = 15;
        // A root object, not a child of the player, so it stays at the start point while the
        // player moves.
        player.spawnLocation = Make("Spawn", 1, 0.25f);
        player.deathParticle = Make("deathParticle", 0, 0, prefabs.transform);
        player.coinParticle = Make("coinParticle", 0, 0, prefabs.transform);
        player.allCoinsParticle = Make("allCoinsParticle", 0, 0, prefabs.transform);
        player.snowy = snowy;
        player.splashScreen = splash;
        player.sfxController = sfx.gameObject;

        player.rewardAdUI = Make("RewardAdUI", 0, 0);
        player.rewardAdUI.SetActive(false);
        RewardAd rewardAd = player.rewardAdUI.AddComponent<RewardAd>();
        // Relies on SoundButtons having run above, since it made the AudioSource object named
        // "music" under the Music button.
        rewardAd.musicPlayer = Find("music").GetComponent<AudioSource>();
        rewardAd.player = player;
        rewardAd.UIText = Make("AdText", 0, 0, player.rewardAdUI.transform).AddComponent<Text>();
        rewardAd.UIText.text = "Watch a short video\nfor an extra life ?";
        // Both buttons are children of RewardAdUI, which is inactive, so Click finds them only
        // once it is active.
        clicks["watch"] = rewardAd.secondChance;
        clicks["giveup"] = rewardAd.GameOver;
        Make("watch", 0, 0, player.rewardAdUI.transform);
        Make("giveup", 0, 0, player.rewardAdUI.transform);

        // A trigger centred at width - 0.5: for width 40 it spans x 39.25 to 39.75 and y 0 to 2.
        loadLevel end = Box("End", "Default", width - 0.5f, 1, 0.5f, 2, true).AddComponent<loadLevel>();
        end.levelToLoad = next;
        end.levelSplit = split != null;
        end.levelToSplit = split;
        end.splitLevelChance = 1;
        end.SplitDenominator = 2;
        end.player = player;
        end.splashScreen = splashObject;

        MainCamera follow = camera.gameObject.AddComponent<MainCamera>();
        follow.bottomLeftBorder = Make("BottomLeftBorder", -1, -1).transform;
        // Borders one unit beyond the level, from (-1, -1) to (width + 1, 15).
        follow.topRightBorder = Make("TopRightBorder", width + 1, 15).transform;
        follow.player = playerObject.transform;
        follow.onlyYPos = Make("OnlyYPos", width / 2, 0).transform;
    }

    static void Lose()
    {
        Basics(20);
        // The Fade object is made before the Lose object is returned, and its reference goes into
        // fadingObject.
        Make("Lose", 0, 0).AddComponent<Lose>().fadingObject = Fade("Fade");
        Make("GameOverText", 0, 0).AddComponent<Text>().text = "Game over";
    }

    static void Win()
    {
        Basics(20);
        GameObject prefabs = Make("Prefabs", 0, 0);
        prefabs.SetActive(false);
        GameObject winObject = Make("Win", 0, 0);
        Win win = winObject.AddComponent<Win>();
        win.starActive = Make("starActive", 0, 0, prefabs.transform);
        win.starActive.AddComponent<Image>().sprite = new Sprite("star", 1, 1);
        win.starInactive = Make("starInactive", 0, 0, prefabs.transform);
        win.starInactive.AddComponent<Image>().sprite = new Sprite("starEmpty", 1, 1);
        // The out argument stores the section's transform in the Win field; the return value is
        // that section's percentage Text.
        win.icePercetange = Section(winObject, "iceSection", out win.iceSection);
        win.townPercetange = Section(winObject, "townSection", out win.townSection);
        win.forestPercetange = Section(winObject, "forestSection", out win.forestSection);
        winObject.AddComponent<WinningFade>().win = win;
    }

    static Text Section(GameObject win, string name, out Transform section)
    {
        GameObject sectionObject = Make(name, 0, 0, win.transform);
        // Each section starts inactive; its percentage Text is created under it.
        sectionObject.SetActive(false);
        section = sectionObject.transform;
        return Make(name + "Percentage", 0, 0, section).AddComponent<Text>();
    }

    // The camera, looking at the middle of the level's first view, and the EventSystem.
    static Camera Basics(float width)
    {
        GameObject camera = new GameObject("Main Camera");
        // x is half the level width capped at 17, so width 40 gives 8.5 and width 14 gives 7. It
        // is made directly, not through Make, and so stays a root object.
        camera.transform.position = new Vector3(Math.Min(width, 17) / 2, 4, -10);
        // One per scene. Host.Load destroys the previous one, so EventSystem.current finds only
        // this one.
        Make("EventSystem", 0, 0).AddComponent<EventSystem>();
        return camera.AddComponent<Camera>();
    }

    // A full-screen black Image that fades.
    static GameObject Fade(string name)
    {
        GameObject fade = Make(name, 0, 0);
        // Opaque black. The stub Image defaults to white otherwise.
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        fade.AddComponent<Fading>();
        return fade;
    }

    static SFX SoundButtons(Transform parent)
    {
        GameObject musicButton = Make("Music", 0, 0, parent);
        musicButton.AddComponent<Image>();
        Music music = musicButton.AddComponent<Music>();
        music.musicOnImage = new Sprite("musicOn", 1, 1);
        music.musicOffImage = new Sprite("musicOff", 1, 1);
        // The AudioSource sits on a child named "music", the name RewardAd's lookup in Level
        // depends on.
        music.musicPlayer = Make("music", 0, 0, musicButton.transform).AddComponent<AudioSource>();
        clicks["Music"] = music.updateMusic;

        GameObject sfxButton = Make("SFX", 0, 0, parent);
        sfxButton.AddComponent<Image>();
        SFX sfx = sfxButton.AddComponent<SFX>();
        sfx.sfxOnImage = new Sprite("sfxOn", 1, 1);
        sfx.sfxOffImage = new Sprite("sfxOff", 1, 1);
        // Each sound is its own child object of the SFX button, named after the sound.
        sfx.coin = Make("coin", 0, 0, sfxButton.transform).AddComponent<AudioSource>();
        sfx.death = Make("death", 0, 0, sfxButton.transform).AddComponent<AudioSource>();
        sfx.gameOver = Make("gameOver", 0, 0, sfxButton.transform).AddComponent<AudioSource>();
        clicks["SFX"] = sfx.updateSFX;
        return sfx;
    }

    static GameObject Box(string name, string layer, float x, float y, float width, float height, bool trigger)
    {
        GameObject obj = Make(name, x, y);
        // Must match a name in Host.layers, which Register sets before any build.
        obj.layer = LayerMask.NameToLayer(layer);
        BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return obj;
    }

    // An object at x, y from its parent's position.
    static GameObject Make(string name, float x, float y, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        // Positions are world positions: x and y are added to the parent's position. For example,
        // roofCheck under the player at (1, 0.25) lands at (1, 0.5).
        Vector3 origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
        obj.transform.SetParent(parent, false);
        obj.transform.position = new Vector3(origin.x + x, origin.y + y, origin.z);
        return obj;
    }
}
