using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Database of all the music tracks in the game.
/// </summary>
public class MusicLibrary : MonoBehaviour, IGameSystem
{
    /// <summary>
    /// Tracks are indexed by trackName in Awake, so name lookups made before that find nothing.
    /// </summary>
    [SerializeField] private MusicTrack[] musicTracks;
    // Convert the MusicTracks to a Dictionary for easier lookup
    public Dictionary<string, MusicTrack> musicDictionary = new Dictionary<string, MusicTrack>();

    private void Awake()
    {
        // Fill the dictionary with the music tracks
        foreach (MusicTrack mTrack in musicTracks)
        {
            // A duplicate trackName throws here, and any later tracks are not added.
            musicDictionary.Add(mTrack.trackName, mTrack);
        }
    }

    /// <summary>
    /// Asks every track's clip to load its audio data; IsComplete reports when all have.
    /// </summary>
    public void Initialise()
    {
        foreach (MusicTrack mTrack in musicTracks)
        {
            mTrack.clip.LoadAudioData();
        }
    }

    public bool IsComplete()
    {
        return musicTracks.All(mTrack => mTrack.clip.loadState == AudioDataLoadState.Loaded);
    }

    public MusicTrack GetRandomTrack()
    {
        if (musicTracks.Length == 0)
        {
            Debug.LogWarning("No music tracks available in the library.");
            return new MusicTrack(); // Return a default MusicTrack object
        }

        // The upper bound is exclusive, so every track can be picked.
        int randomIndex = UnityEngine.Random.Range(0, musicTracks.Length);
        return musicTracks[randomIndex]; // Return the randomly selected track
    }

    public AudioClip GetTrackFromName(string name)
    {
        MusicTrack mTrack;
        musicDictionary.TryGetValue(name, out mTrack);
        if (mTrack.clip != null)
        {
            return mTrack.clip;
        }
        else
        {
            Debug.LogWarning("Music track not found: " + name);
            return null;
        }
        
    }
    
}
