/*
 * Serializable structs that pair names with audio clips and nest sound effects into named groups
 * for editing in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public struct MusicTrack
{
    public string trackName;
    public AudioClip clip;
}

[System.Serializable]
public struct SoundEffect
{
    public string soundName;
    public AudioClip[] clips;
}

[System.Serializable]
public struct SoundEffectGroup
{
    public string catergoryName;
    public SoundEffect[] soundEffects;
}
