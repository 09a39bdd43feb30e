using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scenes through the stand-in: fresh saved preferences in a home of the tests'
// own, the machine online, and what the game prints kept in output.
static class Game
{
    public static StringWriter output;

    static Game()
    {
        string home = Path.Combine(Path.GetTempPath(), "platformer-tests-home");
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("HOME", home);
        Scenes.Register();
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }
    public static Player Player { get { return Get<Player>("Player"); } }
    public static Rigidbody2D Body { get { return Get<Rigidbody2D>("Player"); } }

    public static void Load(string scene)
    {
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        output = new StringWriter();
        Console.SetOut(output);
        Host.Load(scene);
    }

    // A level with three lives, as the Menu starts a run, and its splash screen dismissed.
    public static void Play(string scene)
    {
        Load(scene);
        PlayerPrefs.SetInt("lives", 3);
        Run();
        Host.Press(KeyCode.G);
        Run();
    }

    // A Tutorial run whose last life is lost to the enemy, up to the video offer.
    public static void LoseTheLastLife()
    {
        Play("Tutorial");
        PlayerPrefs.SetInt("lives", 1);
        PlaceAt("Enemy");
        Run(40);
    }

    public static void Run(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    public static T Get<T>(string name)
    {
        return Scenes.Find(name).GetComponent<T>();
    }

    public static int Active(string name)
    {
        return Scenes.All().Count(o => o.name == name && o.activeInHierarchy);
    }

    public static void Place(float x, float y, float vx = 0, float vy = 0)
    {
        Body.transform.position = new Vector3(x, y, 0);
        Body.velocity = new Vector2(vx, vy);
    }

    public static void PlaceAt(string name)
    {
        Vector3 target = Scenes.Find(name).transform.position;
        Place(target.x, target.y);
    }

    public static float X(string name)
    {
        return Scenes.Find(name).transform.position.x;
    }

    public static float Y(string name)
    {
        return Scenes.Find(name).transform.position.y;
    }

    // Taps the screen in the jump zone and lifts the finger a frame later.
    public static void Tap()
    {
        Host.BeginTouch(0, 600);
        Run();
        Host.EndTouch(0);
        Run();
    }

    public static object Private(object target, string name, params object[] args)
    {
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        return field != null ? field.GetValue(target) : target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }
}
