// A plain stand-in for the Unity engine: audio. Nothing is heard: a sound that starts prints a line "♪ CLIP".
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool playOnAwake = true;
        public bool loop;
        float endTime;

        // The clip plays for its length, in time that doesn't stop with the game.
        public bool isPlaying { get { return Time.unscaledTime < endTime; } }

        public void Play()
        {
            endTime = Time.unscaledTime + clip.length;
            AudioMixerSnapshot snapshot = outputAudioMixerGroup?.audioMixer.snapshot;
            if (snapshot == null || !snapshot.muted)
            {
                Console.WriteLine("♪ " + clip.name);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        internal AudioMixerSnapshot snapshot;
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        public bool muted;

        public void TransitionTo(float timeToReach)
        {
            audioMixer.snapshot = this;
        }
    }
}
