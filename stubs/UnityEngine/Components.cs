// Stand-in for the Unity engine's built-in components and assets. Nothing is drawn, simulated or
// heard: each keeps the state that scripts set, and plays are written to standard output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }

    public class FlareLayer : Behaviour
    {
    }

    public class Flare : Object
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public Flare flare;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class MeshRenderer : Component
    {
    }

    public static class DynamicGI
    {
        /// <summary>There is no global illumination to update.</summary>
        public static void SetEmissive(MeshRenderer renderer, Color color)
        {
        }
    }

    public enum ForceMode
    {
        Acceleration
    }

    /// <summary>No physics: velocities change only when something sets them.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        /// <summary>
        /// ForceMode.Acceleration here changes velocity at once by the rotated force times
        /// Time.deltaTime; Unity applies it at the next physics step with Time.fixedDeltaTime.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            velocity += transform.rotation * force * Time.deltaTime;
        }
    }

    public class BoxCollider : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("particles: " + name + " at " + transform.position);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            Console.WriteLine("audio: " + (clip ? clip.name : name) + " plays");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("audio: " + oneShot.name + " plays once");
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    /// <summary>
    /// ContactPoint keeps only the point; Unity's also gives the normal and separation.
    /// </summary>
    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        internal Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }
}
