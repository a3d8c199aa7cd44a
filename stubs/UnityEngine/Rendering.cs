// Stand-in for the Unity engine: sprites, renderers, materials, particles and an orthographic camera.
// Nothing is drawn; renderers hold their values; a particle system plays or stops, with its children
// when asked.
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) // host side: art is not in the repository, so the host names a blank sprite
        {
            this.name = name;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) // host side
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        private bool _enabled = true;
        /// <summary>
        /// Unity's renderer.material gives the renderer its own copy of the material, but this
        /// field holds and returns one shared instance.
        /// </summary>
        public Material material;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true; // host side: the scene's Play On Awake; it plays each time its object wakes
        private bool _emitting = true;
        private float _startSpeedMultiplier = 1;
        private float _startLifetimeMultiplier = 1;
        private float _shapeRadius = 1;

        public void Play()
        {
            // This stub starts only this system; Unity's Play also starts child systems by
            // default.
            isPlaying = true;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren)) ps.isPlaying = false;
        }

        /// <summary>Whether the system, or with withChildren any system among its children, plays.</summary>
        public bool IsAlive(bool withChildren = true)
        {
            // Only isPlaying counts here, so a system stops being alive as soon as it is stopped;
            // Unity keeps IsAlive true while particles that were already emitted still live.
            return Systems(withChildren).Any(ps => ps.isPlaying);
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] {this};
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _ps;

            internal MainModule(ParticleSystem ps)
            {
                _ps = ps;
            }

            public float startSpeedMultiplier
            {
                get { return _ps._startSpeedMultiplier; }
                set { _ps._startSpeedMultiplier = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return _ps._startLifetimeMultiplier; }
                set { _ps._startLifetimeMultiplier = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _ps;

            internal ShapeModule(ParticleSystem ps)
            {
                _ps = ps;
            }

            public float radius
            {
                get { return _ps._shapeRadius; }
                set { _ps._shapeRadius = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _ps;

            internal EmissionModule(ParticleSystem ps)
            {
                _ps = ps;
            }

            public bool enabled
            {
                get { return _ps._emitting; }
                set { _ps._emitting = value; }
            }
        }
    }

    /// <summary>An orthographic camera mapping screen pixels to world units around its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                return EngineLoop.AllComponents().OfType<Camera>()
                    .FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        public float aspect
        {
            get { return (float) Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var offset = new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);
            return transform.position + transform.rotation * offset;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                (local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
        }
    }
}
