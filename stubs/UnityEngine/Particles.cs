// Stand-in for the Unity engine: legacy particles (ParticleEmitter, ParticleAnimator, ParticleRenderer, Particle).
// Settings are kept; nothing is emitted or simulated.
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position { get; set; }
        public float energy { get; set; }
        public float startEnergy { get; set; }
        public float size { get; set; }
        public float rotation { get; set; }
        public Color color { get; set; }
    }

    public class ParticleEmitter : Component
    {
        public Particle[] particles { get; set; } = new Particle[0];
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public float emitterVelocityScale { get; set; } = 0.05f;
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public float angularVelocity { get; set; }
        public float rndAngularVelocity { get; set; }
        public bool rndRotation { get; set; }
        public bool useWorldSpace { get; set; } = true;

        public void ClearParticles() { particles = new Particle[0]; }
        /// <summary>
        /// This is empty here, so particles never change. Unity advances the emitter's particles by
        /// deltaTime.
        /// </summary>
        public void Simulate(float deltaTime) { }
    }

    public class ParticleAnimator : Component
    {
        public bool doesAnimateColor { get; set; } = true;
        public Color[] colorAnimation { get; set; } = new Color[5];
        public Vector3 worldRotationAxis { get; set; }
        public Vector3 localRotationAxis { get; set; }
        public Vector3 force { get; set; }
        public Vector3 rndForce { get; set; }
        public float damping { get; set; } = 1f;
        public float sizeGrow { get; set; }
    }

    public class ParticleRenderer : Renderer { }
}
