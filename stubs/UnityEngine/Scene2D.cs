// Stand-in for the Unity engine's 2D parts: sprites, colliders, rigidbodies (moved by the player
// loop's fixed steps; no physics solver: contacts come from the host) and particle systems
// (their state only: nothing is drawn).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public int sortingOrder;
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool simulated = true;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
    }

    public class ParticleSystem : Component
    {
        private MinMaxGradient startColor;

        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// This stub's Emit ignores count and creates no particles, whereas Unity's Emit spawns
        /// that many particles at once.
        /// </summary>
        public void Emit(int count)
        {
            // nothing is drawn
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            public MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get => system.startColor;
                set => system.startColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public ParticleSystemGradientMode mode;

            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
                mode = ParticleSystemGradientMode.Gradient;
            }
        }
    }

    /// <summary>
    /// This stub has only two of Unity's modes, and Unity also has Color, TwoColors and
    /// TwoGradients, so the numeric values here differ from Unity's.
    /// </summary>
    public enum ParticleSystemGradientMode
    {
        Gradient,
        RandomColor
    }

    public enum GradientMode
    {
        Blend,
        Fixed
    }

    public class Gradient
    {
        public GradientMode mode;
        public GradientColorKey[] colorKeys;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }
}
