// Stand-in for the Unity engine: Animation (legacy clips played by name; states advance in time, nothing moves)
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps one AnimationState per clip name and advances each state's time, weight and fade in
    /// EngineUpdate without moving anything. Unlike Unity's Animation, it cannot be enumerated with
    /// foreach, and only the clip field becomes a state by itself. It has no Blend or Sample.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        private List<AnimationState> states = new List<AnimationState>();
        private List<string> queued = new List<string>();
        private bool started;

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState old = this[newName];
            if (old != null)
            {
                states.Remove(old);
            }
            states.Add(new AnimationState(clip, newName));
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            if (this[clip.name] == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name);
        }

        // Stops the others (of its layer or all); a state already playing goes on from its time.
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return false;
            }
            foreach (AnimationState other in states)
            {
                if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer))
                {
                    StopState(other);
                }
            }
            s.enabled = true;
            s.weight = 1f;
            s.fadeTarget = 1f;
            s.fadeSpeed = 0f;
            return true;
        }

        // The state fades in while the others (of its layer or all) fade out and then stop.
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return;
            }
            if (fadeLength <= 0f)
            {
                Play(animation, mode);
                return;
            }
            foreach (AnimationState other in states)
            {
                if (other != s && other.enabled && (mode == PlayMode.StopAll || other.layer == s.layer))
                {
                    other.fadeTarget = 0f;
                    other.fadeSpeed = 1f / fadeLength;
                }
            }
            if (!s.enabled)
            {
                s.enabled = true;
                s.weight = 0f;
            }
            s.fadeTarget = 1f;
            s.fadeSpeed = 1f / fadeLength;
        }

        // CompleteOthers waits until nothing else plays; then the state plays from its start.
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation);
            if (s == null)
            {
                return null;
            }
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                StopState(s);
                Play(animation, mode);
            }
            else
            {
                queued.Add(animation);
            }
            return s;
        }

        public void Rewind()
        {
            foreach (AnimationState s in states)
            {
                s.time = 0f;
            }
        }

        public void Rewind(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                s.time = 0f;
            }
        }

        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states)
            {
                StopState(s);
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null)
            {
                StopState(s);
            }
        }

        private AnimationState Find(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
            }
            return s;
        }

        private static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
            s.weight = 0f;
            s.fadeSpeed = 0f;
        }

        private WrapMode ModeOf(AnimationState s)
        {
            WrapMode m = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            return m == WrapMode.Default ? WrapMode.Once : m;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!started)
            {
                started = true;
                if (playAutomatically && clip != null && !isPlaying)
                {
                    Play();
                }
            }
            foreach (AnimationState s in states)
            {
                if (!s.enabled)
                {
                    continue;
                }
                s.time += deltaTime * s.speed;
                if (s.fadeSpeed > 0f)
                {
                    float step = s.fadeSpeed * deltaTime;
                    s.weight = s.weight < s.fadeTarget ? Mathf.Min(s.weight + step, s.fadeTarget) : Mathf.Max(s.weight - step, s.fadeTarget);
                    if (s.weight == s.fadeTarget)
                    {
                        s.fadeSpeed = 0f;
                        if (s.fadeTarget == 0f)
                        {
                            StopState(s);
                            continue;
                        }
                    }
                }
                // Once ends at the clip's end (at its start when playing backwards) and rewinds;
                // Loop, PingPong and ClampForever play on.
                if (ModeOf(s) == WrapMode.Once && ((s.speed > 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f)))
                {
                    StopState(s);
                }
            }
            if (queued.Count > 0 && !isPlaying)
            {
                string next = queued[0];
                queued.RemoveAt(0);
                Play(next);
            }
        }

        internal override void OnCloned(Component source)
        {
            states = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)source).states)
            {
                states.Add(s.Copy());
            }
            queued = new List<string>(queued);
            started = false;
        }
    }
}
