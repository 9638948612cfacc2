// Stand-in for what the Unity player does around the game's scripts: the frame loop, messages,
// coroutines, Instantiate and Destroy, scene loading and the pointer and keys. The start
// (example/) and the tests call its public members; the game's own code never does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double due;
        }

        /// <summary>
        /// Game time of one frame, in seconds (Time.deltaTime).
        /// </summary>
        public const double Step = 0.02;

        static readonly Dictionary<int, Action> m_Builders = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> m_Routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> m_Doomed = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, Vector3>> m_Pointer = new List<KeyValuePair<string, Vector3>>();
        static readonly HashSet<KeyCode> m_KeysPressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, MethodInfo> m_Messages = new Dictionary<string, MethodInfo>();
        static List<MonoBehaviour> m_Building;
        static GameObject m_Pressed;
        static double m_Time;
        internal static int? sceneToLoad;

        /// <summary>
        /// Every line told to the console (log, url, leaderboard, sound, ad) since the last Reset.
        /// </summary>
        public static readonly List<string> Output = new List<string>();

        internal static void Tell(string kind, string text)
        {
            Console.Error.WriteLine(kind + ": " + text);
            Output.Add(kind + ": " + text);
        }

        public static void RegisterScene(int buildIndex, Action builder)
        {
            m_Builders[buildIndex] = builder;
        }

        /// <summary>
        /// An object kept out of the scene, to be copied by Instantiate: it gets no messages and no
        /// Find finds it.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, true);
        }

        /// <summary>
        /// A new start: every object, coroutine and pending input is gone, and PlayerPrefs are read
        /// again from their file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            m_Routines.Clear();
            m_Doomed.Clear();
            m_Pointer.Clear();
            m_KeysPressed.Clear();
            m_Pressed = null;
            sceneToLoad = null;
            Output.Clear();
            PlayerPrefs.Reload();
        }

        public static void PressPointer(Vector3 screenPoint)
        {
            m_Pointer.Add(new KeyValuePair<string, Vector3>("OnMouseDown", screenPoint));
        }

        public static void MovePointer(Vector3 screenPoint)
        {
            m_Pointer.Add(new KeyValuePair<string, Vector3>("move", screenPoint));
        }

        public static void ReleasePointer(Vector3 screenPoint)
        {
            m_Pointer.Add(new KeyValuePair<string, Vector3>("OnMouseUp", screenPoint));
        }

        public static void PressKey(KeyCode key)
        {
            m_KeysPressed.Add(key);
        }

        public static void Run(double seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: pending Start calls, input, Update, due coroutines; then game time moves on,
        /// due destroys happen and a pending scene opens.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (KeyValuePair<string, Vector3> pointer in m_Pointer.ToArray())
            {
                Input.mousePosition = pointer.Value;
                if (pointer.Key == "OnMouseDown")
                {
                    m_Pressed = Hit(pointer.Value);
                }
                if (pointer.Key != "move")
                {
                    SendAll(m_Pressed, pointer.Key);
                }
            }
            m_Pointer.Clear();
            keysDown.UnionWith(m_KeysPressed);
            m_KeysPressed.Clear();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Routine routine in m_Routines.ToArray())
            {
                if (routine.due <= m_Time + 1e-6)
                {
                    Resume(routine);
                }
            }
            // Game time moves by the fixed 0.02 s of Step on every frame, unlike Unity, where
            // Time.deltaTime follows the real time each frame took; so Run(1) gives exactly 50
            // frames here.
            m_Time += Step;
            keysDown.Clear();
            foreach (KeyValuePair<Object, double> doomed in m_Doomed.ToArray())
            {
                if (doomed.Value <= m_Time + 1e-6)
                {
                    m_Doomed.Remove(doomed);
                    Kill(doomed.Key);
                }
            }
            if (sceneToLoad.HasValue)
            {
                Load(sceneToLoad.Value);
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, runs the scene's builder, then wakes
        /// what it made, whose fields the builder has set as a scene file would.
        /// </summary>
        static void Load(int buildIndex)
        {
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.keep)
                {
                    Kill(go);
                }
            }
            m_Building = new List<MonoBehaviour>();
            m_Builders[buildIndex]();
            List<MonoBehaviour> made = m_Building;
            m_Building = null;
            foreach (MonoBehaviour behaviour in made)
            {
                Send(behaviour, "Awake");
            }
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => !go.destroyed && go.activeInHierarchy);
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && !behaviour.gameObject.prefab && behaviour.gameObject.activeInHierarchy;
        }

        static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!m_Messages.TryGetValue(key, out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                m_Messages[key] = method;
            }
            return method;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = Message(behaviour.GetType(), message);
            // A behaviour that is not Alive gets nothing, so a disabled script gets no Awake here,
            // unlike Unity, which calls Awake on a disabled component of an active GameObject.
            if (method == null || !Alive(behaviour))
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException ex)
            {
                Debug.Log(ex.InnerException);
            }
        }

        static void SendAll(GameObject go, string message)
        {
            if (go != null)
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// The object whose one-unit square holds the pointer's world point, among those with a
        /// behaviour that takes OnMouseDown.
        /// </summary>
        static GameObject Hit(Vector3 screenPoint)
        {
            // Hits are found by distance alone, with no colliders: an object counts when a live
            // behaviour on it has OnMouseDown and its position lies within 0.5 of the world point
            // on x and y, and the least x-plus-y distance wins; Unity sends OnMouseDown only to an
            // object whose Collider is under the pointer.
            Vector3 world = Camera.main.ScreenToWorldPoint(screenPoint);
            return Live()
                .Where(go => go.components.OfType<MonoBehaviour>().Any(b => Alive(b) && Message(b.GetType(), "OnMouseDown") != null))
                .Where(go => Mathf.Abs(go.transform.position.x - world.x) <= .5f && Mathf.Abs(go.transform.position.y - world.y) <= .5f)
                .OrderBy(go => Mathf.Abs(go.transform.position.x - world.x) + Mathf.Abs(go.transform.position.y - world.y))
                .FirstOrDefault();
        }

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour && !component.gameObject.prefab)
            {
                if (m_Building != null)
                {
                    m_Building.Add(behaviour);
                }
                else
                {
                    Send(behaviour, "Awake");
                }
            }
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            // Only the root object is copied, not its children, unlike Unity's Instantiate, which
            // copies the whole hierarchy; each component is a shallow MemberwiseClone, so fields
            // that pointed at the original's parts still point there, where Unity remaps them to
            // the copies.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            List<Component> made = new List<Component>();
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                made.Add(clone);
                copy.components.Add(clone);
            }
            foreach (Component component in made)
            {
                Added(component);
            }
            return copy;
        }

        internal static void Destroy(Object obj, float t)
        {
            m_Doomed.Add(new KeyValuePair<Object, double>(obj, m_Time + t));
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                objects.Remove(go);
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Runs to the first yield at once; WaitForSeconds resumes after that much game time, any
        /// other yield on the next frame.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            m_Routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more = false;
            // Only a destroyed owner stops a coroutine here; Unity also stops a behaviour's
            // coroutines when its GameObject is deactivated.
            if (!routine.owner.destroyed)
            {
                try
                {
                    more = routine.steps.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.Log(ex);
                }
            }
            if (!more)
            {
                m_Routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.due = m_Time + (wait != null ? wait.seconds : Step / 2);
        }
    }
}
