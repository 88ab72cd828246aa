// Stand-in for the speakers: Unity's AudioClip, AudioSource, AudioListener and AudioMixerGroup.
// Nothing is heard; a source plays for its clip's length at its pitch, in unscaled time.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioDataLoadState loadState { get; private set; }

        /// <summary>
        /// Channels and stream are ignored and no samples are kept, only the name and the length as
        /// samples over frequency, unlike Unity, where the clip holds its sample data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] float _time = -1;

        public bool isPlaying => _time >= 0;

        public void Play() => _time = clip == null ? -1 : 0;
        public void Stop() => _time = -1;

        internal override void Enabled() { if (playOnAwake && !isPlaying) Play(); }

        internal static void Step(float dt)
        {
            if (AudioListener.pause) return;
            foreach (var s in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.enabled))
            {
                s._time += dt * s.pitch;
                if (s._time < s.clip.length) continue;
                s._time = s.loop ? s._time % s.clip.length : -1;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
