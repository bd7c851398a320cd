// Stand-in for the Unity engine's SpriteRenderer, AudioSource and AudioClip (UnityEngine); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        /// <summary>Stub-only: every clip this source played, in order.</summary>
        [NonSerialized] public List<AudioClip> played = new List<AudioClip>();

        // Like Unity, a disabled or inactive source does not play.
        bool CanPlay => go == null || isActiveAndEnabled;
        public void Play() { if (clip == null || !CanPlay) return; played.Add(clip); }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null && CanPlay) played.Add(c); }
    }
}
