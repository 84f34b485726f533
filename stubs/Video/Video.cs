// Stand-in for Unity's VideoPlayer: advances frames at its frame rate while playing and raises
// loopPointReached at the end.
using System.Linq;
using UnityEngine;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        /// <summary>
        /// Unity reads these from the video file and they are read-only; here every clip has 300
        /// frames at 30 per second, 10 seconds long.
        /// </summary>
        public ulong frameCount { get; set; } = 300;
        public double frameRate { get; set; } = 30;
        public double length => frameCount / frameRate;
    }

    public enum VideoAudioOutputMode { None, AudioSource, Direct }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        static VideoPlayer()
        {
            Engine.frameHooks.Add(() => { foreach (var v in Engine.FindAll<VideoPlayer>(false).ToList()) v.Advance(); });
        }
        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused => !isPlaying && position > 0;
        public bool isPrepared => true;
        public float playbackSpeed { get; set; } = 1;
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        double position;
        readonly System.Collections.Generic.Dictionary<ushort, float> volumes = new System.Collections.Generic.Dictionary<ushort, float>();
        public ulong frameCount => clip != null ? clip.frameCount : 0;
        public double frameRate => clip != null ? clip.frameRate : 30;
        public long frame { get => (long)position; set => position = System.Math.Max(0, System.Math.Min(value, (long)frameCount)); }
        public double time { get => position / frameRate; set => frame = (long)(value * frameRate); }
        public double length => frameCount / frameRate;
        public void Play() { isPlaying = true; Engine.Print($"[video] {name}: {(clip != null ? clip.name : "(no clip)")}"); }
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; position = 0; }
        /// <summary>
        /// Prepare raises prepareCompleted at once and isPrepared is always true here; in Unity
        /// preparation finishes later.
        /// </summary>
        public void Prepare() => prepareCompleted?.Invoke(this);
        public void SetDirectAudioVolume(ushort track, float volume) => volumes[track] = volume;
        public float GetDirectAudioVolume(ushort track) => volumes.TryGetValue(track, out var v) ? v : 1;

        void Advance()
        {
            if (!isPlaying || clip == null) return;
            position += Time.deltaTime * frameRate * playbackSpeed;
            if (position < frameCount) return;
            if (isLooping) position = 0;
            else { position = frameCount; isPlaying = false; }
            loopPointReached?.Invoke(this);
        }
    }
}
