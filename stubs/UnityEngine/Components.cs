// Stand-in for the Unity engine, not the engine itself: the components and assets that the game's
// scripts touch (sprites, renderers, colliders, animator, audio, camera), plain and without
// drawing or sound. Sprites, clips and materials are placeholders that have only a name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
        public Color color = Color.white;
        public Material material = new Material(); // each renderer's own
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector3 size = new Vector3(1f, 1f, 0f);

        internal Vector3 Extent => new Vector3(Math.Abs(size.x * transform.localScale.x), Math.Abs(size.y * transform.localScale.y), 0f);

        // 2D: z is ignored.
        internal bool Overlaps(Vector3 center, Vector3 extent)
        {
            Vector3 here = transform.position;
            return Math.Abs(here.x - center.x) * 2 < Extent.x + extent.x && Math.Abs(here.y - center.y) * 2 < Extent.y + extent.y;
        }
    }

    // Keeps its enabled flag and its bools; plays no clip.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    // Plays nothing: prints and records the clip's name.
    public class AudioSource : Component
    {
        /// <summary>Stand-in only: the names of the clips played, oldest first.</summary>
        public static readonly List<string> Played = new List<string>();

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + clip.name);
            Played.Add(clip.name);
        }
    }

    // Plain: screen x, y are world x, y, and the ray goes straight into the scene.
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0f, 0f, 1f));
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }
}
