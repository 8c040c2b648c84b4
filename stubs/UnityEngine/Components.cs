// Stand-in for the engine's built-in components and assets: Camera, AudioSource, AudioClip, Material,
// MeshRenderer, ParticleSystem, Animation with its AnimationStates.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The first enabled camera in the scene.
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.live)
                    if (c is Camera cam && !c.destroyed && cam.isActiveAndEnabled) return cam;
                return null;
            }
        }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute, loop;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>Stand-in only: the clip PlayOneShot played last.</summary>
        public AudioClip LastOneShot { get; private set; }
        public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0f; }
    }

    public sealed class MeshRenderer : Component { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    [Serializable]
    public sealed class AnimationState
    {
        public string name;
        public float length = 1f, speed = 1f, time;
        internal bool playing;
    }

    // A clip plays for its length at its state's speed, advanced by the frame loop, then stops.
    // A name not yet known gets a state of 1 s when played or indexed (the placeholders carry no clips).
    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] internal List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null) states.Add(s = new AnimationState { name = name });
                return s;
            }
        }

        public bool isPlaying { get { return states.Exists(s => s.playing); } }
        public bool IsPlaying(string name) { return states.Exists(s => s.name == name && s.playing); }

        public void Play(string animation)
        {
            AnimationState s = this[animation];
            foreach (AnimationState o in states) if (o != s) { o.playing = false; o.time = 0; }
            s.playing = true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void Rewind(string name) { this[name].time = 0; }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0; } }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states)
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                if (s.time >= s.length || s.time < 0) { s.playing = false; s.time = 0; }
            }
        }
    }
}
