// Stand-in for the Unity engine: the built-in components that the scripts in src/ use. There is no renderer
// and no sound: a camera keeps its size, an audio source whether it plays, an animator its parameters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Component
    {
        public float orthographicSize = 5;
    }

    /// <summary>Sound data; the game's clips are not here, so a clip is a blank placeholder.</summary>
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class Animator : Component
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>A box of the given size around the object's position.</summary>
    public sealed class Collider2D : Component
    {
        public Vector2 size = Vector2.one;
    }

    public static class Physics2D
    {
        /// <summary>A collider of an active object whose layer is in layerMask and whose box overlaps the circle, else null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                var center = collider.transform.position;
                float dx = Math.Max(Math.Abs(point.x - center.x) - collider.size.x / 2, 0);
                float dy = Math.Max(Math.Abs(point.y - center.y) - collider.size.y / 2, 0);
                if (dx * dx + dy * dy < radius * radius) return collider;
            }
            return null;
        }
    }
}
