// Stand-in for Unity's audio: an AudioSource plays its clip for the clip's length (placeholder
// clips are short) and prints what it plays, from when it is enabled if set to play on awake;
// the mixer keeps its exposed floats.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Placeholder clips last one second.</summary>
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public int samples => (int)(length * frequency);
        internal float[] data;
        public bool GetData(float[] buffer, int offset)
        {
            for (int i = 0; i < buffer.Length; i++) buffer[i] = data != null && data.Length > 0 ? data[(offset + i) % data.Length] : 0;
            return true;
        }
        public bool SetData(float[] d, int offset) { data = (float[])d.Clone(); return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency, channels = channels, frequency = frequency, data = new float[lengthSamples] };
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public float dopplerLevel { get; set; } = 1;
        public float reverbZoneMix { get; set; } = 1;
        public int priority { get; set; } = 128;
        public bool bypassEffects { get; set; }
        public bool ignoreListenerPause { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        bool playing, paused;
        float startedAt, pausedAt;

        float Length => clip == null ? 0 : clip.length / Math.Max(0.01f, Math.Abs(pitch));
        public bool isPlaying => playing && !paused && (loop || Time.time - startedAt < Length);
        public float time
        {
            get => clip == null ? 0 : ((paused ? pausedAt : Time.time) - startedAt) % Math.Max(Length, 1e-4f);
            set => startedAt = Time.time - value;
        }

        public void Play()
        {
            playing = true; paused = false; startedAt = Time.time;
            Engine.Print($"[audio] {name}: {(clip != null ? clip.name : "(no clip)")}");
        }
        /// <summary>
        /// Plays at once, ignoring the delay, whereas Unity starts after that many samples at 44.1
        /// kHz.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay)
        {
            Engine.Schedule(Time.time + delay, () => { if (this) Play(); });
        }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
        public void PlayOneShot(AudioClip c, float volumeScale) => Engine.Print($"[audio] {name}: {(c != null ? c.name : "(no clip)")}");
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.time; } }
        public void UnPause() { if (paused) { paused = false; startedAt += Time.time - pausedAt; } }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) => Engine.Print($"[audio] {(c != null ? c.name : "(no clip)")}");
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) => PlayClipAtPoint(c, p);
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioReverbZone : Behaviour { }
    public class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 5000; }
    public class AudioHighPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 10; }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Stores any name and returns true; Unity returns false for a parameter the mixer does not
        /// expose.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
        public bool ClearFloat(string name) => floats.Remove(name);
        public AudioMixerGroup[] FindMatchingGroups(string path) => new[] { new AudioMixerGroup { name = path } };
    }
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        /// <summary>
        /// Only prints the snapshot's name; mixer values do not change, unlike Unity, which blends
        /// to the snapshot over the given time.
        /// </summary>
        public void TransitionTo(float time) => Engine.Print($"[audio] snapshot: {name}");
    }
}
