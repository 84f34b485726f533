// Stand-in for Unity's Animator, particle systems and other scene effects: they keep their
// parameters and state; nothing is animated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Every state lasts one second here; Unity reports the current state's actual length in
        /// seconds.
        /// </summary>
        public float length => 1;
        public bool IsName(string n) => state == n;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state = "";
        float stateSince;
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetInteger(string n, int v) => parameters[n] = v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void SetFloat(string n, float v) => parameters[n] = v;
        /// <summary>
        /// The damped overload sets the value at once, ignoring damp and dt, whereas Unity moves
        /// the parameter toward it over the damping time.
        /// </summary>
        public void SetFloat(string n, float v, float damp, float dt) => parameters[n] = v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        /// <summary>
        /// A trigger stays set until ResetTrigger or Rebind, whereas in Unity the transition it
        /// fires resets it.
        /// </summary>
        public void SetTrigger(string n) => triggers.Add(n);
        public void ResetTrigger(string n) => triggers.Remove(n);
        public bool IsTriggerSet(string n) => triggers.Contains(n);
        public void Play(string s) => Play(s, 0, 0);
        public void Play(string s, int layer) => Play(s, layer, 0);
        public void Play(string s, int layer, float normalizedTime) { state = s; stateSince = Time.time; }
        public void CrossFade(string s, float d) => Play(s);
        public void Rebind() { parameters.Clear(); triggers.Clear(); state = ""; }
        public string CurrentState => state;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = Time.time - stateSince };
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string n) => Play();
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public Color startColor { get; set; }
            public float simulationSpeed { get; set; }
        }
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.emitting; set => ps.emitting = value; }
            public float rateOverTime { get; set; }
        }
        bool playing;
        float startedAt;
        internal bool emitting = true;
        public float startLifetime { get; set; } = 5;
        public float duration { get; set; } = 5;
        public bool loop { get; set; } = true;
        public MainModule main => new MainModule { ps = this };
        public EmissionModule emission => new EmissionModule { ps = this };
        /// <summary>Playing from Play until Stop, or for one lifetime past its duration when not looping.</summary>
        public bool isPlaying => playing && (loop || Time.time - startedAt < duration + startLifetime);
        public bool isStopped => !isPlaying;
        public int particleCount => isPlaying ? 1 : 0;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Play(bool withChildren) => Play();
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => Stop();
        /// <summary>
        /// Pause acts as Stop here, so a later Play restarts the timing; Unity keeps the particles
        /// frozen and resumes the same run.
        /// </summary>
        public void Pause() => playing = false;
        public void Clear() { }
        public void Emit(int count) => Play();
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
        /// <summary>One particle rising from the system at a slow speed since it started.</summary>
        public int GetParticles(Particle[] particles, int size)
        {
            if (!isPlaying || particles.Length == 0) return 0;
            float age = Time.time - startedAt;
            particles[0] = new Particle { position = transform.position + transform.up * age * 5f, remainingLifetime = startLifetime - age };
            return 1;
        }
    }

    public class LensFlare : Behaviour
    {
        public float brightness { get; set; } = 1;
        public Color color { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        string value = "";
        public string text { get => value; set { if (this.value == value) return; this.value = value ?? ""; if (gameObject.activeInHierarchy && this.value.Length > 0) Engine.Print($"[text] {name}: {this.value}"); } }
        public Color color { get; set; } = Color.white;
    }

    public struct WheelHit { public Collider collider; public Vector3 point; }

    /// <summary>A wheel that turns with its motor torque and stops under its brake.</summary>
    public class WheelCollider : Collider
    {
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float radius { get; set; } = 0.4f;
        public float mass { get; set; } = 20;
        float turning;
        public float rpm
        {
            get
            {
                var rb = attachedRigidbody;
                if (rb == null) return 0;
                float forward = Vector3.Dot(rb.velocity, transform.forward);
                return forward / (2 * Mathf.PI * radius) * 60f;
            }
        }
        /// <summary>
        /// Always grounded, and GetGroundHit always succeeds with an empty hit whose collider is
        /// null; Unity reports contact with real ground only.
        /// </summary>
        public bool isGrounded => true;
        protected override Vector3 LocalCenter => Vector3.zero;
        protected override Vector3 LocalSize => Vector3.one * radius * 2;
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            turning += rpm / 60f * 360f * Time.deltaTime;
            quat = transform.rotation * Quaternion.Euler(turning, steerAngle, 0);
        }
        public bool GetGroundHit(out WheelHit hit) { hit = default; return true; }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static float fogDensity { get; set; }
        public static Color fogColor { get; set; }
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1;
    }

    /// <summary>A microphone device whose loudness the host sets ("mic LEVEL").</summary>
    public static class Microphone
    {
        public static float level;
        static AudioClip recording;
        static float startedAt;
        public static string[] devices => new[] { "Host microphone" };
        public static AudioClip Start(string device, bool loop, int seconds, int frequency)
        {
            recording = new AudioClip { name = "Microphone", length = seconds, frequency = frequency };
            startedAt = Time.unscaledTime;
            return recording;
        }
        public static void End(string device) => recording = null;
        public static bool IsRecording(string device) => recording != null;
        /// <summary>The write head; the recorded samples are a tone at the set level.</summary>
        public static int GetPosition(string device)
        {
            if (recording == null) return 0;
            int n = 1024;
            var data = new float[n];
            float amp = (float)Math.Sqrt(Math.Max(0, level));
            for (int i = 0; i < n; i++) data[i] = amp * (float)Math.Sin(i * 0.3);
            recording.SetData(data, 0);
            // Unlike Unity's position, which wraps within the recording clip, this one keeps
            // growing with unscaled time from 1024 samples ahead; each call also rewrites the clip
            // with a tone of amplitude sqrt(level).
            return (int)((Time.unscaledTime - startedAt) * recording.frequency) + n;
        }
    }
}
