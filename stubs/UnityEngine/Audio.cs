// Stand-in for the game engine's scripting API (UnityEngine, UnityEngine.Audio): clips, sources and mixers; no sound is made.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object { }

    // Playing lasts from Play until Stop or Pause.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public AudioMixerGroup outputAudioMixerGroup;
        bool playing;


        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }
        public void PlayDelayed(float delay) { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        // A one-shot plays over the source and leaves its own clip and state alone.
        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    // A mixer asset: the host makes one with its group names, e.g. new AudioMixer("Main", "Default").
    public class AudioMixer : Object
    {
        readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer(string name, params string[] groupNames)
        {
            this.name = name;
            foreach (string g in groupNames) groups.Add(new AudioMixerGroup { name = g, audioMixer = this });
        }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.FindAll(g => g.name.IndexOf(subPath ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
    }
}
