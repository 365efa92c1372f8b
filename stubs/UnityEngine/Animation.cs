// Stand-in for the Unity engine: the legacy Animation component, AnimationState, AnimationClip, AnimationEvent.
// Nothing moves: a state is made for any clip name asked for, lasts its clip's length (placeholders: 1 s) and
// counts as playing from Play/CrossFade until that time has passed (looping and clamped states until Stop).
// Animation events are kept on their clip but not sent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }

        /// <summary>The state of the named clip (made on first use).</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null)
                {
                    s = new AnimationState(this, name);
                    states.Add(s);
                }
                return s;
            }
        }

        /// <summary>Plays the clip, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            foreach (AnimationState other in states) if (other != s) other.Stop();
            s.Start();
            return true;
        }

        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public bool IsPlaying(string name)
        {
            AnimationState s = states.Find(x => x.name == name);
            return s != null && s.IsPlaying;
        }

        public void Stop() { foreach (AnimationState s in states) s.Stop(); }

        public void Rewind(string name) { this[name].time = 0f; }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public class AnimationState : TrackedReference
    {
        readonly Animation owner;
        bool playing;
        float startTime;     // state time when playback (re)started
        float startedAt;     // Time.time then

        internal AnimationState(Animation owner, string name)
        {
            this.owner = owner;
            this.name = name;
            clip = new AnimationClip { name = name };
        }

        public string name { get; private set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip.length; } }
        public float speed { get; set; } = 1f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        public float time
        {
            get { return playing ? startTime + (Time.time - startedAt) * speed : startTime; }
            set { startTime = value; startedAt = Time.time; }
        }

        internal bool IsPlaying
        {
            get
            {
                if (!playing) return false;
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                if (speed > 0f ? time < length : time > 0f) return true;
                Stop();
                return false;
            }
        }

        internal void Start()
        {
            if (!playing) time = startTime;
            playing = true;
        }

        internal void Stop()
        {
            playing = false;
            startTime = 0f;
        }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        internal float length = 1f;

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public string stringParameter { get; set; } = "";
        public float time { get; set; }
    }
}
