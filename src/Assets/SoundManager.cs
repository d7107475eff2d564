/*
 * Plays named sound effects from pools of AudioSources. Start builds the pools: each Sound entry
 * gets its own child object holding numChannels sources, all routed to the mixer group of this
 * object's own AudioSource. PlaySound picks an idle source and plays a random clip on it.
 * ToggleSound switches between two mixer snapshots, and the static current gives the rest of the
 * game access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public static SoundManager current;    

    public AudioMixerGroup audioMixerGroup;
    public AudioMixerSnapshot audioNormal;
    public AudioMixerSnapshot audioMuted;

    private bool isMuted;

    public Sound[] sounds;

    public void ToggleSound()
    {
        // isMuted starts out false, so the first toggle moves to the muted snapshot; both
        // transitions take 0.1 seconds.
        if (isMuted)
        {
            audioNormal.TransitionTo(0.1f);
        }
        else
        {
            audioMuted.TransitionTo(0.1f);
        }
        isMuted = !isMuted;
    }

    // Start is called before the first frame update
    void Start()
    {
        current = this;

        // Needs an AudioSource on this object, and overrides any group set in the Inspector.
        audioMixerGroup = GetComponent<AudioSource>().outputAudioMixerGroup;

        foreach(Sound s in sounds)
        {
            GameObject channelHolder = new GameObject();
            channelHolder.name = "Audio Channel: " + s.name;
            s.channels = new List<AudioSource>();

            for(int i = 0; i < s.numChannels; i++)
            {

                AudioSource channel = channelHolder.AddComponent<AudioSource>();


                channel.outputAudioMixerGroup = audioMixerGroup;

                s.channels.Add(channel);

                // Needs at least one clip per Sound; the clip is replaced again on each play.
                channel.clip = s.clips[0];
                channel.playOnAwake = false;
                channel.loop = false;

                
            }
            channelHolder.transform.SetParent(this.transform);

        }
    }

    public void PlaySound(string name)
    {
        foreach(Sound s in sounds)
        {
            if(s.name == name)
            {
                foreach(AudioSource channel in s.channels)
                {
                    // If every source of a sound is busy, the request is dropped. A later entry
                    // with the same name is tried only when all sources of the earlier ones are
                    // busy.
                    if(!channel.isPlaying)
                    {
                        channel.clip = s.clips[Random.Range(0, s.clips.Length)];
                        channel.Play();
                        return;
                    }
                }
            }
        }
    }



    [System.Serializable]
    public class Sound
    {
        public string name;
        public AudioClip[] clips;
        /// <summary>
        /// The channels list is built at runtime in Start, not loaded from saved data.
        /// </summary>
        [System.NonSerialized]
        public List<AudioSource> channels;
        public int numChannels = 4;
    }
}
