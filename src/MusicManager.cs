using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Manages playing and crossfading a library of music tracks.
/// </summary>
public class MusicManager : Singleton<MusicManager>
{
    [SerializeField] private bool playOnAwake = true;
    [Header("Settings")]
    [SerializeField] private MusicTrack trackToPlayOnAwake;

    [Header("References")]
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private MusicLibrary _musicLibrary;
    private Coroutine _crossfade;


    //Plays a music track with crossfade
    public void PlayMusic(string trackName, float fadeDuration = 0.5f)
    {
        // A running crossfade is stopped, so only the newest one sets the volume and track.
        if (_crossfade != null) StopCoroutine(_crossfade);
        _crossfade = StartCoroutine(AnimateMusicCrossfade(_musicLibrary.GetTrackFromName(trackName), fadeDuration));
    }

    //Plays the main track on awake if enabled
    void Start()
    {
        // Only the name of trackToPlayOnAwake is used, so that name must also exist in the
        // library.
        if(playOnAwake && _musicLibrary != null)
            PlayMusic(trackToPlayOnAwake.trackName);
    }

    //Fades out current music then fades in the track clip
    private IEnumerator AnimateMusicCrossfade(AudioClip nextTrack, float fadeDuration = 0.5f)
    {
        // Each phase lasts fadeDuration seconds of scaled time, so 0.5 gives 1 second in total.
        // Fade-out always starts from full volume. With timeScale at 0 the fade never finishes.
        float percent = 0;

        //Fade out current track
        while(percent < 1)
        {
            percent += Time.deltaTime * 1 / fadeDuration;
            
            //Fade out audio
            musicSource.volume = Mathf.Lerp(1, 0, percent);
            
            yield return null;
        }

        //Play new track
        musicSource.clip = nextTrack;
        musicSource.Play();

        percent = 0;

        //Fade in new track
        while(percent < 1)
        {
            percent += Time.deltaTime * 1 / fadeDuration;

            //Fade in audio
            musicSource.volume = Mathf.Lerp(0, 1, percent);

            yield return null;
        }
    
    }
}
