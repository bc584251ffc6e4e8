// Stand-in for Unity's physics and particle components: colliders and particle systems hold their settings;
// nothing is simulated, so no collision messages are sent and no particles are emitted.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true, playOnAwake = true;
        public float duration = 5, startLifetime = 5;
        [NonSerialized] bool stopped;
        [NonSerialized] float started = -1;

        // With playOnAwake the system counts as started when it is first asked about.
        bool Running()
        {
            if (!stopped && started < 0 && playOnAwake) started = Time.time;
            return !stopped && started >= 0 && gameObject.activeInHierarchy;
        }

        public bool isPlaying { get { return Running() && (loop || Time.time - started < duration); } }
        public void Play(bool withChildren = true) { stopped = false; started = Time.time; }
        public void Stop(bool withChildren = true) { stopped = true; }

        // Alive while emitting, and for a particle's lifetime after the last one would have been emitted.
        public bool IsAlive(bool withChildren = true) { return Running() && (loop || Time.time - started < duration + startLifetime); }
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float energy, startEnergy, size, rotation, angularVelocity;
        public Color color;
    }

    // Legacy particle emitter: keeps its settings; with no simulation it holds no particles.
    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3, maxEnergy = 3, minEmission = 50, maxEmission = 50;
        public Particle[] particles = new Particle[0];
    }

    public class ParticleAnimator : Component
    {
        public float sizeGrow;
    }
}
