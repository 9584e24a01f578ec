// Stand-in for the Unity engine: AudioSource (play state and a volume from 0 to 1 only, on the real clock; no sound: a clip started by Play or a one-shot prints its name, a one-shot below full volume its volume too)
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private List<float> shots = new List<float>();
        private float lastReal;

        public AudioClip clip;
        private float volumeLevel = 1f;
        public bool loop;

        // Held between 0 and 1.
        public float volume
        {
            get { return volumeLevel; }
            set { volumeLevel = Mathf.Clamp01(value); }
        }

        // Seconds into the clip.
        public float time;

        // True while the clip or a one-shot plays; false while paused.
        public bool isPlaying
        {
            get { return !paused && (playing || shots.Count > 0); }
        }

        // Resumes after Pause; otherwise starts the clip from its beginning.
        public void Play()
        {
            lastReal = Time.realtimeSinceStartup;
            if (paused)
            {
                paused = false;
                return;
            }
            if (clip != null)
            {
                System.Console.WriteLine("Sound: " + clip.name);
                playing = true;
                time = 0f;
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            time = 0f;
        }

        public void Pause()
        {
            paused = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                float shotVolume = volume * volumeScale;
                System.Console.WriteLine("Sound: " + clip.name + (shotVolume < 1f ? " (volume " + shotVolume.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")" : ""));
                if (shots.Count == 0 && !playing)
                {
                    lastReal = Time.realtimeSinceStartup;
                }
                shots.Add(clip.length);
            }
        }

        internal override void EngineUpdate(float deltaTime)
        {
            float now = Time.realtimeSinceStartup;
            float dt = now - lastReal;
            lastReal = now;
            if (paused)
            {
                return;
            }
            for (int i = shots.Count - 1; i >= 0; i--)
            {
                shots[i] -= dt;
                if (shots[i] <= 0f)
                {
                    shots.RemoveAt(i);
                }
            }
            if (!playing)
            {
                return;
            }
            time += dt;
            float length = clip != null ? clip.length : 0f;
            if (time >= length)
            {
                if (loop && length > 0f)
                {
                    time %= length;
                }
                else
                {
                    Stop();
                }
            }
        }

        internal override void OnCloned(Component source)
        {
            shots = new List<float>(shots);
        }
    }
}
