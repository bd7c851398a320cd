// Stand-in for the Unity engine's SpriteRenderer, Sprite, AudioSource and AudioClip (UnityEngine); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        /// <summary>Stub-only: every clip this source played, in order.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }

        // Like Unity, a disabled or inactive source does not play.
        bool CanPlay => go == null || isActiveAndEnabled;
        public void Play() { if (clip == null || !CanPlay) return; isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null && CanPlay) played.Add(c); }
        public void Stop() => isPlaying = false;
    }
}
