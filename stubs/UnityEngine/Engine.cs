// Stand-in for the game engine (not the engine itself): the frame loop, lifecycle messages,
// coroutines, cloning, destruction and scene loading, and the host-facing calls through which the
// example and the tests register scenes and resources, step frames and give input. The game's
// scripts never call the public part of this class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        private const float FixedStep = 0.02f;

        internal class Repeat
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double next;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Repeat> repeats = new List<Repeat>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        internal static int sceneIndex = -1;
        internal static int? pendingScene;
        internal static double time;
        internal static double realTime;
        private static double fixedAccumulator;
        private static int frameCount;
        private static bool building;

        /// <summary>
        /// Where Debug.Log writes; standard error unless the host says otherwise.
        /// </summary>
        public static TextWriter Log = Console.Error;

        /// <summary>
        /// Told the name of each scene once it is built.
        /// </summary>
        public static event Action<string> SceneLoaded;

        /// <summary>
        /// Destroys every object and forgets scenes, resources, time and input; preferences are read
        /// from prefsFile and written through to it (kept in memory only when it is null).
        /// </summary>
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects.ToArray())
            {
                DestroyNow(go);
            }
            pendingDestroy.Clear();
            coroutines.Clear();
            repeats.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            sceneIndex = -1;
            pendingScene = null;
            time = realTime = fixedAccumulator = 0;
            frameCount = 0;
            Time.scale = 1;
            Input.held.Clear();
            Input.pressed.Clear();
            Input.fingers.Clear();
            Input.touches = new Touch[0];
            PlayerPrefs.Load(prefsFile);
        }

        public static void Seed(int seed)
        {
            Random.source = new System.Random(seed);
        }

        /// <summary>
        /// Scenes take indices in the order they are added.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Makes the object an asset: out of the scene, found only through Resources.Load.
        /// </summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                RemoveTree(go);
            }
            Resources.assets[path] = asset;
        }

        private static void RemoveTree(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                RemoveTree(child.gameObject);
            }
        }

        /// <summary>
        /// Runs build with lifecycle calls held back, then gives the new active objects their Awake
        /// and OnEnable, as a scene load would.
        /// </summary>
        public static void Build(Action build)
        {
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Awaken(go, false);
                }
            }
        }

        /// <summary>
        /// Loads at once: every object not kept on load is destroyed, then the scene is built.
        /// </summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            sceneIndex = index;
            Build(scenes[index].Value);
            FlushDestroys();
            SceneLoaded?.Invoke(scenes[index].Key);
        }

        /// <summary>
        /// Every scene object, active or not.
        /// </summary>
        public static List<GameObject> Objects
        {
            get { return new List<GameObject>(objects); }
        }

        public static void HoldKey(KeyCode key)
        {
            if (Input.held.Add(key))
            {
                Input.pressed.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.held.Remove(key);
        }

        /// <summary>
        /// Puts finger id down at a screen point, or moves it there.
        /// </summary>
        public static void SetTouch(int id, Vector2 position)
        {
            Input.Finger finger = Input.fingers.Find(f => f.id == id);
            if (finger == null)
            {
                Input.fingers.Add(new Input.Finger { id = id, position = position, lastPosition = position });
            }
            else
            {
                finger.position = position;
            }
        }

        public static void LiftTouch(int id)
        {
            Input.Finger finger = Input.fingers.Find(f => f.id == id);
            if (finger != null)
            {
                finger.lifted = true;
            }
        }

        /// <summary>
        /// Clicks the object's Button; only an interactable button on an active object answers.
        /// </summary>
        public static bool Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button == null || !button.interactable || !go.activeInHierarchy)
            {
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// Steps frames of 0.02 s for that long.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FixedStep); i++)
            {
                Step(FixedStep);
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate per fixed step of scaled time, Update, coroutines and
        /// repeated invokes, then the destroys and the scene load asked for during the frame.
        /// </summary>
        public static void Step(float seconds)
        {
            frameCount++;
            realTime += seconds;
            time += seconds * Time.scale;
            Input.BeginFrame();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            fixedAccumulator += seconds * Time.scale;
            while (fixedAccumulator >= FixedStep - 1e-6)
            {
                fixedAccumulator -= FixedStep;
                Time.frameDelta = FixedStep;
                Broadcast(live, "FixedUpdate");
            }
            Time.frameDelta = seconds * Time.scale;
            Broadcast(live, "Update");
            RunCoroutines();
            RunRepeats();
            FlushDestroys();
            if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                LoadScene(index);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// The end of the frame for what Destroy asked for, also when a scene load asked for it.
        /// </summary>
        private static void FlushDestroys()
        {
            foreach (Object obj in pendingDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            pendingDestroy.Clear();
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        live.Add(mb);
                    }
                }
            }
            return live;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The frame's scripts; those added during the frame are not started yet, so they wait for
        /// the next one anyway.
        /// </summary>
        private static void Broadcast(List<MonoBehaviour> live, string message)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started && Runs(mb))
                {
                    Send(mb, message);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else if (frameCount > c.frame && time >= c.resumeAt - 1e-6 && !Advance(c))
                {
                    coroutines.Remove(c);
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; false once it has ended.
        /// </summary>
        internal static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                return false;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? time : time + wait.seconds;
            c.frame = frameCount;
            return true;
        }

        private static void RunRepeats()
        {
            foreach (Repeat r in repeats.ToArray())
            {
                while (!r.owner.destroyed && time >= r.next - 1e-6)
                {
                    r.next += r.rate;
                    r.method.Invoke(r.owner, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                if (r.owner.destroyed)
                {
                    repeats.Remove(r);
                }
            }
        }

        /// <summary>
        /// Calls the parameterless method of that name, public or not, if the script has one.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = Method(mb.GetType(), message);
            if (method != null)
            {
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Awake (then OnEnable) for each script not yet awake in the active part of the tree;
        /// OnEnable alone for the others when the tree has just been activated.
        /// </summary>
        internal static void Awaken(GameObject go, bool activated)
        {
            if (!building && objects.Contains(go))
            {
                AwakenTree(go, activated);
            }
        }

        private static void AwakenTree(GameObject go, bool activated)
        {
            if (go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                        if (mb.enabled)
                        {
                            Send(mb, "OnEnable");
                        }
                    }
                    else if (activated && mb.enabled)
                    {
                        Send(mb, "OnEnable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakenTree(child.gameObject, activated);
            }
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy with its components and their field values; references
        /// into the original hierarchy point at the matching part of the copy.
        /// </summary>
        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(GameObjectOf(original), null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            Awaken(copy, false);
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject { name = source.name, tag = source.tag };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            t.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(t);
            }
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component component = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(component);
                    map[c] = component;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, t, map);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabled = behaviour.enabled;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly)
                    {
                        field.SetValue(to, Remap(field.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }
}
