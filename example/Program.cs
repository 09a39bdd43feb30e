// Starts the game in the Menu scene and runs frames on the input lines it reads; see README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Example
{
    public static void Main()
    {
        // Parsing and formatting ignore the machine's locale, so input such as "touch 0 640.5" and
        // the 0.00 formats in Show always use a dot.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // Scenes must be registered before the first load, because Host.Load of a name that has no
        // builder only prints a message and builds nothing.
        Scenes.Register();
        Host.Load("Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Each line is applied as one batch. Its presses and touches are queued first, then
            // frames run: one unless wait gives another count, so an empty line still advances one
            // frame.
            int frames = 1;
            bool show = false;
            for (int i = 0; i < words.Length; i++)
            {
                KeyCode key;
                // When a command lacks its arguments, the guard fails and the word falls through
                // to the key parse, which reports it as unknown input.
                if (words[i] == "touch" && i + 2 < words.Length) Host.BeginTouch(int.Parse(words[++i]), float.Parse(words[++i]));
                else if (words[i] == "-touch" && i + 1 < words.Length) Host.EndTouch(int.Parse(words[++i]));
                else if (words[i] == "click" && i + 1 < words.Length) Scenes.Click(words[++i]);
                else if (words[i] == "wait" && i + 1 < words.Length) frames = int.Parse(words[++i]);
                else if (words[i] == "show") show = true;
                else if (Enum.TryParse(words[i].TrimStart('-'), out key)) (words[i].StartsWith("-") ? (Action<KeyCode>)Host.Release : Host.Press)(key);
                else Console.WriteLine("unknown input " + words[i]);
            }
            // Queued input is applied in the first of these frames only, because Input.down is
            // cleared every frame. So "D wait 5" has D down for one frame, then four frames with
            // no key event.
            for (int i = 0; i < frames; i++) Host.Frame();
            if (show) Show();
        }
    }

    // The frame, the scene, then each active object with what it shows.
    static void Show()
    {
        Console.WriteLine("frame " + Host.frame + " scene " + SceneManager.GetActiveScene().name);
        // Objects are listed roots first, each parent before its children, and anything under an
        // inactive parent is skipped.
        foreach (GameObject obj in Scenes.All().Where(o => o.activeInHierarchy))
        {
            Vector3 p = obj.transform.position;
            string line = string.Format("  {0} ({1:0.00}, {2:0.00})", obj.name, p.x, p.y);
            Text text = obj.GetComponent<Text>();
            Image image = obj.GetComponent<Image>();
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
            Animator animator = obj.GetComponent<Animator>();
            AudioSource audio = obj.GetComponent<AudioSource>();
            if (text) line += " text \"" + text.text.Replace("\n", " ") + "\"";
            if (image) line += string.Format(" image {0} alpha {1:0.00}", image.sprite ? image.sprite.name : "-", image.color.a);
            if (sprite) line += " sprite " + sprite.sprite.name;
            if (body) line += string.Format(" velocity ({0:0.00}, {1:0.00})", body.velocity.x, body.velocity.y);
            // The animator's current state comes first, then the names of its bools that are true.
            // A null state is left out.
            if (animator) line += " animator " + string.Join(" ", animator.bools.Where(b => b.Value).Select(b => b.Key).Prepend(animator.state).Where(s => s != null));
            if (audio) line += audio.isPlaying ? " playing" : " paused";
            Console.WriteLine(line);
        }
    }
}
