// Stand-in for Unity, not Unity's code: the camera, renderers, sprites, animator and audio. Nothing
// is drawn or heard: visibility is worked out from the camera's view, and sounds are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main { get { return Host.Active<Camera>().FirstOrDefault(); } }
    }

    public class Renderer : Component
    {
        // True while its bounds meet the main camera's view.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                Sprite sprite = (this as SpriteRenderer)?.sprite;
                Vector3 size = sprite == null ? new Vector3(0, 0, 0) : sprite.bounds.size;
                Vector3 p = transform.position;
                Vector3 c = cam.transform.position;
                return Math.Abs(p.x - c.x) <= size.x * transform.localScale.x / 2 + cam.orthographicSize * cam.aspect
                    && Math.Abs(p.y - c.y) <= size.y * transform.localScale.y / 2 + cam.orthographicSize;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    // Art is not loaded: a sprite is a blank placeholder with a name and a size.
    public class Sprite : Object
    {
        readonly Vector3 size;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector3(width, height, 0);
        }

        public Bounds bounds { get { return new Bounds { size = size }; } }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;
        readonly Dictionary<string, (float seconds, string method)> events = new Dictionary<string, (float, string)>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetTrigger(string name)
        {
            state = name;
            if (events.TryGetValue(name, out var animationEvent)) Host.StartCoroutine(Call(animationEvent.seconds, animationEvent.method), gameObject);
        }

        public void Play(string stateName)
        {
            state = stateName;
        }

        // For the host, as a clip's animation event: that long after the trigger, the method is
        // called on the object's scripts.
        public void AddEvent(string trigger, float seconds, string method)
        {
            events[trigger] = (seconds, method);
        }

        IEnumerator Call(float seconds, string method)
        {
            yield return new WaitForSeconds(seconds);
            Host.Send(gameObject, method);
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound " + name);
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }
}
