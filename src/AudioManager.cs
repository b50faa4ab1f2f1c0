/*
 * Loads every AudioClip under the Resources audio folder at startup and plays clips by name
 * through a static instance that survives scene loads. instance is set only in Awake, so callers
 * need that Awake to have run first. Each call to PlayAudioClip adds its own short-lived
 * AudioSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioClipObject
{
    public AudioClip clip;
    public string name;

    public AudioClipObject(AudioClip clip)
    {
        this.clip = clip;
        // PlayAudioClip matches against this name, which comes from the clip asset.
        this.name = clip.name;
    }
}

public class AudioManager : MonoBehaviour
{
    public List<AudioClipObject> audioClipObjects = new List<AudioClipObject>();
    public static AudioManager instance;
    AudioSource audioSource;

    public AudioClip[] audioClips;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        RegisterAllSounds();
        instance = this;
    }

    public void RegisterAllSounds()
    {
        audioClips = Resources.LoadAll<AudioClip>("audio/");
        foreach(AudioClip audioClip in audioClips)
        {
            audioClipObjects.Add(new AudioClipObject(audioClip));
        }
    }

    public void PlayAudioClip(string clipName, float volume, bool randomPitch)
    {
        // Adds a new AudioSource on every call so sounds can overlap; each is removed when its
        // clip ends.
        audioSource = gameObject.AddComponent<AudioSource>();
        // Find returns the first match, so with duplicate names the earliest-loaded clip plays;
        // when nothing matches it returns null.
        AudioClipObject clipObject = audioClipObjects.Find(audioClipObject => audioClipObject.name == clipName);
        audioSource.clip = clipObject.clip;


        if (randomPitch == true)
            audioSource.pitch = UnityEngine.Random.Range(0f, 2f);
        audioSource.Play();
        // Dividing by pitch sets the component's lifetime to the real playback time: a 2 s clip at
        // pitch 0.5 is kept for 4 s.
        Destroy(audioSource, clipObject.clip.length / audioSource.pitch);
    }

}
