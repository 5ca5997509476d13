// Stand-in for the Unity engine, which is not on these machines: objects, components and the
// frame loop, with only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        // A destroyed object equals null and is false as a bool.
        public static implicit operator bool(Object o) => o is object && !o.Dead;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake();
            return copy;
        }

        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        public static void DontDestroyOnLoad(Object target) =>
            Engine.Root((target as GameObject) ?? ((Component)target).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool live, kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            components.Add(new Transform { gameObject = this });
            if (live) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (live) Engine.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children
            .Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// Only whole names are matched, and the first object made wins. Unity also reads a name
        /// containing '/' as a path through the hierarchy, which this stub does not.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// for a tag missing from its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Dead => destroyed || gameObject.Dead;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // Positions are world positions: a parent holds its children but does not move them.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// This field is kept apart from rotation, so setting one leaves the other unchanged. In
        /// Unity, localEulerAngles and rotation are two views of the same orientation.
        /// </summary>
        public Vector3 localEulerAngles;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        // Messages are found by name at any access level; what they throw is logged, as Unity does.
        internal void Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null); }
            catch (Exception e) { Debug.Log(e); }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// What the Unity player does around the scripts: scenes built by registered builders, prefabs
    /// that are not live, and the frame loop, which the example drives.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<(MonoBehaviour owner, IEnumerator body, int frame, float time)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene, frame;
        static bool building;

        // Objects of an earlier game are destroyed, so that statics pointing at them equal null.
        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            scenes.Clear();
            frame = 0;
            Time.time = 0;
            Input.pressed.Clear();
            Input.down.Clear();
            Physics.Reset();
            SceneManagement.SceneManager.next = null;
        }

        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Press(KeyCode key) => Input.pressed.Add(key);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            // An object destroyed before its first frame is not started.
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started && !doomed.Contains(b.gameObject)))
            {
                b.started = true;
                b.Send("Start");
            }
            // FixedUpdate runs exactly once per frame here, just before Physics.Step. Unity runs
            // it on its own fixed timestep, which can be zero, one or several times in a frame.
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) b.Send("FixedUpdate");
            Physics.Step();
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) b.Send("Update");
            foreach (var r in routines.ToList())
            {
                if (r.frame > frame || r.time > Time.time + 0.0001f) continue;
                routines.Remove(r);
                if (r.owner) Resume(r.owner, r.body);
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started && b.GetComponent<Animator>() != null)) b.Send("OnAnimatorIK");
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (SceneManagement.SceneManager.next is int next)
            {
                SceneManagement.SceneManager.next = null;
                Load(next);
            }
            frame++;
            Time.time = frame * Time.deltaTime;
        }

        // Every object not kept goes, the scene's builder makes the new one, then each live
        // behaviour is told which scene was loaded.
        public static void Load(int index)
        {
            foreach (var o in objects.Where(o => !Root(o).kept).ToList()) Kill(o);
            scene = index;
            building = true;
            scenes[index]();
            building = false;
            Wake();
            foreach (var b in Live<MonoBehaviour>()) b.Send("OnLevelWasLoaded", index);
        }

        // The components of type T on live objects, in the order the objects went live.
        internal static List<T> Live<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        internal static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        internal static void Wake()
        {
            if (building) return;
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                objects.Remove(go);
                foreach (var child in go.transform.children) Kill(child.gameObject);
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            try
            {
                if (body.MoveNext())
                    routines.Add((owner, body, frame + 1, Time.time + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
            }
            catch (Exception e) { Debug.Log(e); }
        }

        // Copies a prefab with its children as Instantiate does: public fields are copied, and
        // those pointing into the copied hierarchy point at the copy.
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            void Shell(GameObject from)
            {
                // Every copied object keeps its original's name. Unity's Instantiate adds
                // "(Clone)" to the name of the copied root.
                var to = new GameObject(from.name) { tag = from.tag, layer = from.layer };
                map[from] = to;
                map[from.transform] = to.transform;
                foreach (var c in from.components.Skip(1))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType());
                    copy.gameObject = to;
                    to.components.Add(copy);
                    map[c] = copy;
                }
                foreach (var child in from.transform.children) Shell(child.gameObject);
            }
            Shell(original);
            foreach (var (from, to) in map.Where(p => p.Key is Component).ToList())
            {
                // Only public instance fields are carried over here. Unity also copies private
                // fields marked SerializeField.
                foreach (var field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var inCopy) ? inCopy : value);
                }
                if (from is Transform t && t.parent != null) ((Transform)to).parent = (Transform)map[t.parent];
            }
            return (GameObject)map[original];
        }
    }
}
