// Stand-in for the Unity engine, not the engine itself: the running scene and its frame loop
// (Start, OnMouseDown, Update, 2D triggers, coroutines, destruction), prefab copies, and the two
// yield instructions. Engine is this stand-in's own door for the host: it has no engine twin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static int frame;

        /// <summary>Empties the scene for a new one: every object in it is destroyed, time starts at 0.</summary>
        public static void Clear()
        {
            scene.ForEach(o => o.destroyed = true);
            scene.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Time.time = 0f;
            Application.QuitAsked = false;
            SceneManagement.SceneManager.LoadAsked = null;
            AudioSource.Played.Clear();
        }

        /// <summary>Takes an object and its children out of the running scene, to be copied as an asset.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Tree())
            {
                scene.Remove(t.gameObject);
            }
        }

        /// <summary>Runs one frame of deltaTime seconds, with a left click at that point when given.</summary>
        public static void Step(float deltaTime, Vector3? click = null)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.down = click.HasValue;
            StartNew();
            if (click.HasValue)
            {
                Input.mousePosition = click.Value;
                BoxCollider2D hit = Colliders().Where(c => c.Overlaps(click.Value, new Vector3()))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault();
                if (hit != null)
                {
                    Send(hit.gameObject, "OnMouseDown", null);
                }
            }
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    Call(script, "Update", null);
                }
            }
            StartNew();
            Triggers();
            foreach (Routine routine in routines.ToList())
            {
                routine.Resume();
            }
            foreach (GameObject obj in doomed)
            {
                obj.transform.parent?.children.Remove(obj.transform);
                foreach (Transform t in obj.transform.Tree())
                {
                    t.gameObject.destroyed = true;
                    scene.Remove(t.gameObject);
                }
            }
            doomed.Clear();
            Input.down = false;
        }

        internal static void Add(GameObject obj) => scene.Add(obj);

        internal static IEnumerable<GameObject> Live() => scene.Where(o => o.activeInHierarchy).ToList();

        private static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static List<BoxCollider2D> Colliders() => Live().SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();

        // Start once on each new active script, before its first Update or trigger.
        private static void StartNew()
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && script.enabled)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            }
        }

        // OnTriggerEnter2D to both objects, once, when two enabled boxes begin to overlap.
        private static void Triggers()
        {
            List<BoxCollider2D> colliders = Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var begun = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (colliders[i].Overlaps(colliders[j].transform.position, colliders[j].Extent) && now.Add(pair) && !touching.Contains(pair))
                    {
                        begun.Add(pair);
                    }
                }
            }
            touching = now;
            foreach ((BoxCollider2D a, BoxCollider2D b) in begun)
            {
                Send(a.gameObject, "OnTriggerEnter2D", b);
                Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        internal static void Send(GameObject obj, string method, object arg)
        {
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToList())
            {
                Call(script, method, arg);
            }
        }

        // Calls a script's method by name, private or public, with arg when it takes one.
        internal static object Call(MonoBehaviour script, string method, object arg)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
            {
                return null;
            }
            object[] args = info.GetParameters().Length == 0 ? null : new[] { arg };
            return info.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Destroy(GameObject obj)
        {
            if (obj != null && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        // Copies an object with its tag, components and children into the scene. Public fields are
        // copied; those that point at the original's own parts point at the copy's, and each
        // renderer gets its own material.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component))
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Material material)
                    {
                        value = new Material(material);
                    }
                    else if (value is Object part && map.TryGetValue(part, out Object mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(pair.Value, value);
                }
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            foreach (Component component in original.components)
            {
                map[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            routine.Advance();
        }

        // A coroutine runs to its next yield and waits there; it ends with its object.
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            private object wait;
            private float until;
            private int yieldedAt;

            public void Advance()
            {
                if (!body.MoveNext())
                {
                    routines.Remove(this);
                    return;
                }
                yieldedAt = frame;
                wait = body.Current;
                if (wait is WaitForSeconds seconds)
                {
                    until = Time.time + seconds.seconds;
                }
            }

            public void Resume()
            {
                if (owner == null)
                {
                    routines.Remove(this);
                }
                else if (yieldedAt < frame && (wait is WaitForSeconds ? Time.time + 1e-4f >= until : !(wait is WaitUntil w) || w.predicate()))
                {
                    Advance();
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }
}
