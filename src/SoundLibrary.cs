using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Library containing sound effects that can be used with the SoundManager.
/// </summary>
public class SoundLibrary : MonoBehaviour, IGameSystem
{
    /// <summary>
    /// All groups are flattened into one dictionary, so soundName must be unique across every group
    /// or Add throws.
    /// </summary>
    [SerializeField] private SoundEffectGroup[] soundEffects;

    //Converts the arrays to dictionary to make retrieval easier
    private void Awake()
    {
        //Iterate through sfx
        foreach(SoundEffectGroup group in soundEffects)
        {
            foreach (SoundEffect sfx in group.soundEffects)
            {
                sfxDictionary.Add(sfx.soundName, sfx);
            }
        }
    }

    //Gets an audio clip from the library
    public AudioClip GetClipFromName(string name)
    {
        SoundEffect sfx;
        bool found = sfxDictionary.TryGetValue(name, out sfx);
        // A missing name and an empty clip list both return null with a warning.
        if (found && sfx.clips != null && sfx.clips.Length > 0)
        {
            // A random clip is picked on each call for variation.
            int randomIndex = UnityEngine.Random.Range(0, sfx.clips.Length);
            return sfx.clips[randomIndex];
        }        
        else
        {
            Debug.LogWarning("Sound effect not found: " + name);
            return null;
        }
    }

    /// <summary>
    /// Asks every clip of every group to load its audio data; IsComplete reports when all have.
    /// </summary>
    public void Initialise()
    {
        foreach (AudioClip clip in AllClips())
        {
            clip.LoadAudioData();
        }
    }

    public bool IsComplete()
    {
        return AllClips().All(clip => clip.loadState == AudioDataLoadState.Loaded);
    }

    private IEnumerable<AudioClip> AllClips()
    {
        return soundEffects.SelectMany(group => group.soundEffects).SelectMany(sfx => sfx.clips);
    }

    #region Dictionary
    //SFX dictionary for easy access
    public Dictionary<string, SoundEffect> sfxDictionary = new Dictionary<string, SoundEffect>();
    #endregion
}
