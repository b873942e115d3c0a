// Stand-in for the Unity engine: Animation playback of clips without curves, Animator parameters, Renderer,
// Material and ParticleSystem.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Set by the host: clips carry no curves here.</summary>
        public float length;
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1;
        public float time;
        public float length => clip.length;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        readonly List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName, clip = clip });

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

        public bool isPlaying => states.Any(s => s.playing);

        public bool Play() => clip != null && Play(clip.name);

        /// <summary>Stops the others and plays the named state from its current time.</summary>
        public bool Play(string animation)
        {
            if (this[animation] == null && clip != null && animation == clip.name) AddClip(clip, animation);
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) s.playing = s == state;
            return true;
        }

        public void Stop() { foreach (var s in states) { s.playing = false; s.time = 0; } }

        internal override void EngineAwake() { if (playAutomatically) Play(); }

        /// <summary>A playing state that runs past its length, or below 0 when reversed, stops and rewinds to 0.</summary>
        internal void Advance(float deltaTime)
        {
            foreach (var s in states.Where(s => s.playing))
            {
                s.time += s.speed * deltaTime;
                if (s.time > s.length || s.time < 0) { s.playing = false; s.time = 0; }
            }
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>Get gives the clip last set under that name.</summary>
        public AnimationClip this[string name]
        {
            get => clips.TryGetValue(name, out var c) ? c : null;
            set => clips[name] = value;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>A trigger reads back through GetBool.</summary>
        public void SetTrigger(string name) => bools[name] = true;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>Sets the parameters back to their defaults.</summary>
        public void Rebind() { floats.Clear(); bools.Clear(); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
