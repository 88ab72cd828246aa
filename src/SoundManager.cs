using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
    [Header("References")]
    [SerializeField] private AudioMixerGroup sfxAudioMixerGroup;
    [SerializeField] private AudioSource sfx2DSource;
    [SerializeField] private SoundLibrary _soundLibrary;
    private List<AudioSource> _audioSourcePool = new List<AudioSource>();
    private List<AudioSource> _sourcesInScene = new List<AudioSource>();

    protected override void Awake()
    {
        base.Awake();
        if(_soundLibrary == null)
        {
            _soundLibrary = GetComponent<SoundLibrary>();
        }

        // Initialize the pool of AudioSources
        for (int i = 0; i < 10; i++)
        {
            // Each pooled source sits on a child of its own, so placing one for a 3D sound moves no
            // other.
            AudioSource audioSource = new GameObject("PooledAudioSource").AddComponent<AudioSource>();
            audioSource.transform.SetParent(transform);
            audioSource.playOnAwake = false;
            audioSource.spatialBlend = 1f; // Set to 3D sound
            audioSource.outputAudioMixerGroup = sfxAudioMixerGroup;
            _audioSourcePool.Add(audioSource);
        }
    }

    private void Start()
    {
        // Only sources that exist at Start, including the pool created in Awake, are stopped by
        // StopAllSFX.
        _sourcesInScene.AddRange(FindObjectsByType<AudioSource>(FindObjectsSortMode.None));
    }

    #region Sound Playback Methods

    //Plays an audio clip in 3D at the given position!
    public void PlaySFX3D(string clipName, Vector3 position, float pitch = 1f, float volume = 1f)
    {
        AudioSource audioSource = GetAvailableAudioSource();

        if (audioSource != null)
        {
            audioSource.transform.position = position;
            audioSource.clip = _soundLibrary.GetClipFromName(clipName);
            audioSource.spatialBlend = 1f; // Set to 3D sound
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }

    public void PlaySFX3D(string clipName, AudioSource audioSource, float pitch = 1f, float volume = 1f)
    {
        if (audioSource != null)
        {
            audioSource.clip = _soundLibrary.GetClipFromName(clipName);
            audioSource.spatialBlend = 1f; // Set to 3D sound
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }


    //Plays an audio clip in 2D for the player.
    public void PlaySFX2D(string clipName, float pitch = 1f, float volume = 1f)
    {
        AudioClip clipToPlay = _soundLibrary.GetClipFromName(clipName);
        sfx2DSource.loop = false;

        AudioSource audioSource = sfx2DSource;
        //Guarantees sound plays
        if(sfx2DSource.isPlaying)
        {
            audioSource = GetAvailableAudioSource();
        }

        if (clipToPlay != null && audioSource != null)
        {
            audioSource.outputAudioMixerGroup = sfx2DSource.outputAudioMixerGroup;
            audioSource.loop = false;
            audioSource.clip = clipToPlay;
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }   
    }

    public void StartSFX2DLoop(string clipName, float pitch = 1f, float volume = 1f)
    {
        AudioClip clipToPlay = _soundLibrary.GetClipFromName(clipName);

        AudioSource audioSource = sfx2DSource;

        // Any clip left on the 2D source, even a stopped one, sends the loop to a pooled source.
        if(sfx2DSource.isPlaying || sfx2DSource.clip != null)
        {
            audioSource = GetAvailableAudioSource();
            // With every pooled source busy, the loop is not started.
            if (audioSource == null) return;
            audioSource.outputAudioMixerGroup = sfx2DSource.outputAudioMixerGroup;
        }

        if (clipToPlay != null)
        {
            audioSource.loop = true;
            audioSource.clip = clipToPlay;
            audioSource.pitch = pitch;
            audioSource.volume = volume;
            audioSource.Play();
        }
    }

    public void EndSFX2DLoop(string clipName, float pitch = 1f, float volume = 1f)
    {
        AudioClip clipToStop = _soundLibrary.GetClipFromName(clipName);

        // GetClipFromName picks at random, so every clip of the sound is looked for.
        AudioSource audioSource = null;
        if (clipToStop != null)
        {
            foreach (AudioClip clip in _soundLibrary.sfxDictionary[clipName].clips)
            {
                if (audioSource == null) audioSource = FindAudioSourcePlayingThis(clip);
            }
        }

        if (clipToStop != null && audioSource != null)
        {
            audioSource.loop = false;
            audioSource.Stop();
        }   
    }
    

    //Plays an audio clip in 2D for the player.
    public void PlaySFX2D(string clipName)
    {
        // A call with only a name binds to this overload, not the one with defaulted pitch and
        // volume. It replaces a one-shot on the 2D source and keeps that source's last pitch and
        // volume; a loop playing there is left alone and the clip goes to a pooled source.
        AudioClip clipToPlay = _soundLibrary.GetClipFromName(clipName);
        AudioSource audioSource = sfx2DSource.loop && sfx2DSource.isPlaying ? GetAvailableAudioSource() : sfx2DSource;
        if (clipToPlay != null && audioSource != null)
        {
            audioSource.outputAudioMixerGroup = sfx2DSource.outputAudioMixerGroup;
            audioSource.loop = false;
            audioSource.clip = clipToPlay;
            audioSource.Play();
        }   
    }

    public void StopAllSFX()
    {
        foreach (AudioSource source in _sourcesInScene)
        {
            source.Stop();
        }
    }

    public void FadeOutSFX(AudioSource source, float fadeTime)
    {
        StartCoroutine(FadeOutRoutine(source, fadeTime));
    }

    public void FadeInSFX(AudioSource source, float fadeTime)
    {
        StartCoroutine(FadeInRoutine(source, fadeTime));
    }

    private IEnumerator FadeInRoutine(AudioSource source, float fadeTime)
    {
        float startVolume = 0;
        source.volume = startVolume;
        source.Play();

        // Uses scaled time. A fadeTime of zero or less skips the loop and leaves the volume at 0.
        // The last step may end just short of 1.
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(startVolume, 1, t / fadeTime);
            yield return null;
        }
    }

    //Fade out and stop audio source
    private IEnumerator FadeOutRoutine(AudioSource source, float fadeTime)
    {
        float startVolume = source.volume;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(startVolume, 0, t / fadeTime);
            yield return null;
        }
        source.Stop();
        // The original volume is restored after stopping, so the next Play is not silent.
        source.volume = startVolume;
    }

    #endregion

    #region Audio Source Methods
    //Gets the next available audiosource used to play sound effects
    private AudioSource GetAvailableAudioSource()
    {
        // Returns the first idle pooled source, or null when all are busy or the pool is empty.
        foreach (AudioSource s in _audioSourcePool)
        {
            if (s.isPlaying == false)
            {
                return s;
            }
        }
        return null;
    }

    private AudioSource FindAudioSourcePlayingThis(AudioClip clip)
    {
        if(clip == null)
        {
            return null;
        }
        foreach (AudioSource s in FindObjectsOfType<AudioSource>())
        {
            if (s.isPlaying && s.clip == clip)
            {
                return s;
            }
        }
        return null;
    }
    #endregion
}
