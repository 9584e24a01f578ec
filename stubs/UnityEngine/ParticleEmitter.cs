// Stand-in for the Unity engine: ParticleEmitter (legacy particles counted, not drawn)
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        private List<float> ages = new List<float>();
        private float owed;

        public bool enabled = true;
        public bool emit = true;
        public float minEmission = 50f;
        public float maxEmission = 50f;
        public float maxEnergy = 3f;
        public Vector3 worldVelocity;
        public Vector3 localVelocity;
        public Vector3 rndVelocity;

        // Live particles; each lives maxEnergy seconds.
        public int particleCount
        {
            get { return ages.Count; }
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                ages.Add(0f);
            }
        }

        // While emit is on, new particles come at the mean emission rate a second.
        internal override void EngineUpdate(float deltaTime)
        {
            if (!enabled)
            {
                return;
            }
            for (int i = ages.Count - 1; i >= 0; i--)
            {
                ages[i] += deltaTime;
                if (ages[i] >= maxEnergy)
                {
                    ages.RemoveAt(i);
                }
            }
            if (emit)
            {
                owed += (minEmission + maxEmission) * 0.5f * deltaTime;
                int n = (int)owed;
                owed -= n;
                Emit(n);
            }
        }

        internal override void OnCloned(Component source)
        {
            ages = new List<float>(ages);
        }
    }
}
