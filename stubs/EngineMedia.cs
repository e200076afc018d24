// Stand-in for the Unity engine (no Unity on these machines): cameras, sound, animation and the
// art placeholders (sprites, textures, clips), which carry a name and a size or length only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                Camera found = null;
                Engine.WalkScene(g =>
                {
                    if (found == null && g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) found = c;
                    }
                });
                return found;
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Does nothing here and plays no sound, unlike Unity, which starts playing the clip.
        /// </summary>
        public void Play() { }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; set; }
    }

    /// <summary>Plays clips by name: a clip is playing for its length after Play, queued ones after that.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly List<(string name, float start, float end)> playing = new List<(string, float, float)>();
        public AnimationClip clip;

        public void AddClip(AnimationClip clip) { AddClip(clip, clip.name); }
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out AnimationClip c) ? c : null; }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null) return false;
            playing.Clear();
            playing.Add((animation, Time.time, Time.time + c.length));
            return true;
        }

        public void PlayQueued(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null) return;
            float start = Time.time;
            foreach (var p in playing) if (p.end > start) start = p.end;
            playing.Add((animation, start, start + c.length));
        }

        public bool IsPlaying(string name)
        {
            foreach (var p in playing)
                if (p.name == name && Time.time >= p.start && Time.time < p.end) return true;
            return false;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Length of the current state's clip.</summary>
        public float stateLength = 1f;

        /// <summary>
        /// Ignores layerIndex and always reports the stateLength field, unlike Unity, which reads
        /// the current state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { length = stateLength }; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "Texture2D";
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}
