using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the hero's sound effects through one AudioSource and the creeps' through their own, only while
/// PlayerPrefs "Audio" is 1. Every source it has played through keeps its pitch at Time.timeScale.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource audioSourcePlayer;
    public AudioClip playerTakeItem;
    public AudioClip playerFireNormal;
    public AudioClip playerFireExplosive;

    List<AudioSource> creepSources = new List<AudioSource>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // A fresh install starts with sound on.
        if (!PlayerPrefs.HasKey("Audio"))
        {
            PlayerPrefs.SetInt("Audio", 1);
        }
    }

    bool IsAudioOn()
    {
        return PlayerPrefs.GetInt("Audio") == 1;
    }

    public void AudioCreep(AudioSource source, AudioClip clip)
    {
        if (!IsAudioOn())
        {
            return;
        }
        if (!creepSources.Contains(source))
        {
            creepSources.Add(source);
        }
        source.pitch = Time.timeScale;
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// With overlap the clip plays over whatever the hero's source is playing (a pick-up during a shot);
    /// without it the clip replaces the sound playing, so a later call in the same shot (the explosive
    /// sound after the normal one) is the one heard. loop only applies to a replacing clip.
    /// </summary>
    public void AudioPlayerAction(AudioClip clip, bool loop, bool overlap)
    {
        if (!IsAudioOn())
        {
            return;
        }
        if (overlap)
        {
            audioSourcePlayer.PlayOneShot(clip);
        }
        else
        {
            audioSourcePlayer.clip = clip;
            audioSourcePlayer.loop = loop;
            audioSourcePlayer.Play();
        }
    }

    public void SetPitchAudio()
    {
        audioSourcePlayer.pitch = Time.timeScale;
        // Sources of recycled creeps are gone.
        creepSources.RemoveAll(source => source == null);
        foreach (AudioSource source in creepSources)
        {
            source.pitch = Time.timeScale;
        }
    }

    /// <summary>
    /// The slow-down pick-up's sound; SlowDownItem changes the time scale and calls SetPitchAudio itself.
    /// </summary>
    public void AffectSlowDownItem()
    {
        AudioPlayerAction(playerTakeItem, false, true);
    }
}
