// Stand-in for Unity's camera, rendering, animation and audio types: Camera, Renderer, Material,
// Shader, Texture2D (a blank image, written as a real PNG through StbImageWriteSharp),
// TextureFormat, Animation (legacy clips that only advance their time), AnimationState, WrapMode
// and AudioSource (prints the name of the object it plays on).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Picks the first enabled live camera whatever its tag; Unity's Camera.main looks only at
        /// cameras tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Host.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled); }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [NonSerialized] Material own;

        // The first read copies the shared material for this renderer alone.
        public Material material
        {
            get
            {
                if (sharedMaterial != own)
                    sharedMaterial = own = new Material(sharedMaterial);
                return own;
            }
        }
    }

    public class Shader
    {
        public string name;
        /// <summary>
        /// Always makes a new shader with the given name, even for a name no shader has, where
        /// Unity's Shader.Find gives null when it finds none.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material
    {
        public Shader shader;
        public readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) : this(source.shader) { foreach (var pair in source.properties) properties[pair.Key] = pair.Value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetTextureScale(string name, Vector2 scale) { properties[name + "_Scale"] = scale; }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        // Nothing is rendered, so the pixels stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, stream);
            return stream.ToArray();
        }
    }

    public enum WrapMode { Default, Once, Loop, PingPong }

    public class AnimationState
    {
        public string name;
        public float length, time, speed = 1;
        public WrapMode wrapMode;
        internal bool playing;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        /// <summary>Host call: gives the animation a clip of the given length in seconds.</summary>
        public void AddClip(string clipName, float length)
        {
            states.Add(new AnimationState { name = clipName, length = length });
        }

        public AnimationState this[string clipName] { get { return states.First(s => s.name == clipName); } }
        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

        public bool Play()
        {
            if (states.Count > 0)
                states[0].playing = true;
            return states.Count > 0;
        }

        public bool Play(string clipName)
        {
            this[clipName].playing = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.playing = false;
                s.time = 0;
            }
        }

        void Update()
        {
            foreach (AnimationState s in states.Where(s => s.playing))
            {
                s.time += s.speed * Time.deltaTime;
                if (s.time >= 0 && s.time <= s.length)
                    continue;
                if (s.wrapMode == WrapMode.PingPong)
                {
                    s.speed = -s.speed;
                    s.time = Mathf.Clamp(s.time, 0, s.length);
                }
                else if (s.wrapMode == WrapMode.Loop)
                    s.time = s.speed > 0 ? 0 : s.length;
                else
                {
                    // Once and Default hold the clip at its end and stop it; Unity's Once rewinds
                    // the time to the start when the clip finishes.
                    s.time = Mathf.Clamp(s.time, 0, s.length);
                    s.playing = false;
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            Console.WriteLine("sound: " + name);
            isPlaying = true;
        }
    }
}
