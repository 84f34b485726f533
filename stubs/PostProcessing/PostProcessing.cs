// Stand-in for Unity's Post Processing v2 (and v1's namespace): a volume whose profile holds
// the effect settings the game reads and writes; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;
        public ParameterOverride() { }
        public ParameterOverride(T v) { value = v; }
        public void Override(T v) { value = v; overrideState = true; }
        public static implicit operator T(ParameterOverride<T> p) => p.value;
    }
    public class FloatParameter : ParameterOverride<float> { }
    public class IntParameter : ParameterOverride<int> { }
    public class BoolParameter : ParameterOverride<bool> { }
    public class ColorParameter : ParameterOverride<Color> { }
    public class Vector4Parameter : ParameterOverride<Vector4> { }

    public abstract class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
        public bool active = true;
    }
    public class ColorGrading : PostProcessEffectSettings
    {
        public Vector4Parameter gamma = new Vector4Parameter { value = new Vector4(1, 1, 1, 0) };
        public Vector4Parameter lift = new Vector4Parameter { value = new Vector4(1, 1, 1, 0) };
        public Vector4Parameter gain = new Vector4Parameter { value = new Vector4(1, 1, 1, 0) };
        public FloatParameter postExposure = new FloatParameter();
        public FloatParameter saturation = new FloatParameter();
        public FloatParameter contrast = new FloatParameter();
        public FloatParameter temperature = new FloatParameter();
        public ColorParameter colorFilter = new ColorParameter { value = Color.white };
    }
    public class MotionBlur : PostProcessEffectSettings
    {
        public FloatParameter shutterAngle = new FloatParameter { value = 270 };
        public IntParameter sampleCount = new IntParameter { value = 10 };
    }
    public class Vignette : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); public ColorParameter color = new ColorParameter(); }
    public class DepthOfField : PostProcessEffectSettings { public FloatParameter focusDistance = new FloatParameter { value = 10 }; public FloatParameter aperture = new FloatParameter { value = 5.6f }; }
    public class Grain : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class Bloom : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class ChromaticAberration : PostProcessEffectSettings { public FloatParameter intensity = new FloatParameter(); }
    public class AutoExposure : PostProcessEffectSettings { }

    /// <summary>The scene's profile: it holds each kind of setting the game asks for.</summary>
    public class PostProcessProfile : ScriptableObject
    {
        /// <summary>
        /// Every effect is already present here, so TryGetSettings and HasSettings succeed for
        /// these types, unlike Post Processing v2, where a new profile is empty until settings are
        /// added.
        /// </summary>
        public readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>
        { new ColorGrading(), new MotionBlur(), new Vignette(), new DepthOfField(), new Grain(), new Bloom(), new ChromaticAberration() };
        public bool TryGetSettings<T>(out T s) where T : PostProcessEffectSettings { s = settings.OfType<T>().FirstOrDefault(); return s != null; }
        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();
        public bool HasSettings<T>() where T : PostProcessEffectSettings => settings.OfType<T>().Any();
    }

    public class PostProcessVolume : MonoBehaviour
    {
        /// <summary>
        /// In this stub profile and sharedProfile are one object, unlike Post Processing v2, where
        /// reading profile makes a copy of the shared profile for this volume, so edits here would
        /// also change the shared asset.
        /// </summary>
        public PostProcessProfile profile { get; set; } = new PostProcessProfile();
        public PostProcessProfile sharedProfile { get => profile; set => profile = value; }
        public float weight { get; set; } = 1;
        public bool isGlobal { get; set; } = true;
        public float priority { get; set; }
    }
    public class PostProcessLayer : MonoBehaviour { }
}

namespace UnityEngine.PostProcessing { class PackageMarker { } }
