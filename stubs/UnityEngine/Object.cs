// Stand-in of the Unity engine (not Unity): objects, components, scripts and the player loop,
// with the members that the game's scripts call and what the host needs to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object equals null, as in Unity
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Start runs inside this call through Wake, unlike Unity, which puts Start off until just
        /// before the clone's first Update; components are copied member by member, so fields that
        /// hold references still point to the original's objects.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.GetComponents<Component>().Where(c => c is not Transform))
            {
                clone.components.Add(c.Clone(clone));
            }
            PlayerLoop.Wake();
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                PlayerLoop.jobs.Add(new PlayerLoop.Job { owner = obj, due = Time.time + t });
                return;
            }
            // Destruction with no delay happens at once, unlike Unity, which waits for the end of
            // the frame; only a GameObject can be passed, while Unity also removes single
            // components.
            var g = (GameObject)obj;
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            GameObject.live.Remove(g);
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        // the objects of the running scene and those kept across scenes; prefabs are left out of it
        public static readonly List<GameObject> live = new List<GameObject>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform;
        public GameObject gameObject => this;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            live.Add(this);
            transform = (Transform)AddComponent(typeof(Transform));
            foreach (var t in types) AddComponent(t);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only the flag changes, with no OnEnable or OnDisable calls as in Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // calls the method on every script of the object that has it, private ones too
        public void SendMessage(string methodName, object value = null)
        {
            // An object with no such method is silently skipped, unlike Unity's default, which
            // logs an error when nothing receives the message.
            foreach (var b in GetComponents<MonoBehaviour>()) PlayerLoop.Call(b, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        private readonly List<Transform> children = new List<Transform>();

        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform parent) => parent.children.Add(this);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.jobs.Add(new PlayerLoop.Job { owner = this, name = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke(string methodName) => PlayerLoop.jobs.RemoveAll(j => j.owner == this && j.name == methodName);

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(new PlayerLoop.Job { owner = this, routine = routine });
        public void StartCoroutine(string methodName) =>
            PlayerLoop.Step(new PlayerLoop.Job { owner = this, name = methodName, routine = (IEnumerator)PlayerLoop.Call(this, methodName) });
        public void StopCoroutine(string methodName) => CancelInvoke(methodName);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // what Unity's player does each frame; the host calls Frame
    public static class PlayerLoop
    {
        internal class Job
        {
            public Object owner;
            public string name;
            public double due;
            public float repeat;
            public IEnumerator routine;
        }

        internal static readonly List<Job> jobs = new List<Job>();

        internal static object Call(object target, string methodName, params object[] args) =>
            target.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(target, args);

        // Awake for every new script, then Start
        public static void Wake()
        {
            // Scripts on inactive objects are awoken and started too, unlike Unity, which waits
            // until the object becomes active.
            foreach (var b in Scripts().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in Scripts().Where(b => !b.started && b != null)) { b.started = true; Call(b, "Start"); }
        }

        static MonoBehaviour[] Scripts() => GameObject.live.ToArray().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();

        internal static void Step(Job job)
        {
            if (!job.routine.MoveNext())
            {
                jobs.Remove(job);
                return;
            }
            job.due = Time.time + ((job.routine.Current as WaitForSeconds)?.seconds ?? 0f);
            if (!jobs.Contains(job)) jobs.Add(job);
        }

        public static void Frame(float seconds)
        {
            Input.NextFrame();
            Time.time += seconds * Time.timeScale;
            // A disabled script still gets Update here, unlike Unity; only the object's activeSelf
            // is checked.
            foreach (var b in Scripts().Where(b => b != null && b.gameObject.activeSelf)) Call(b, "Update");
            foreach (var job in jobs.ToArray())
            {
                if (job.owner == null) jobs.Remove(job);
                if (!jobs.Contains(job) || job.due > Time.time + 0.0001) continue;
                if (job.routine != null) Step(job);
                else if (job.name == null) { jobs.Remove(job); Object.Destroy(job.owner); }
                else
                {
                    if (job.repeat > 0f) job.due += job.repeat; else jobs.Remove(job);
                    Call(job.owner, job.name);
                }
            }
        }
    }
}
