// Stand-in for the Unity engine: the player loop on simulated time, scene loading through the host's
// scene builders, and the host's input (key presses, clicks and drags).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60f;
        public const float fixedTime = 0.02f;

        /// <summary>Builds the named scene's objects, as a scene file would.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invoke> invokes = new List<Invoke>();
        internal static List<(GameObject target, double time)> destroys = new List<(GameObject, double)>();
        internal static string activeScene;
        internal static string pendingScene;
        static int frame;
        static int fixedSteps;
        static bool building;
        static GameObject held;

        internal class Invoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double next;
            internal float rate;
        }

        public static double time
        {
            get { return frame / 60.0; }
        }

        /// <summary>Starts afresh: every object goes, the clock restarts and the scene is built.</summary>
        public static void Load(string scene)
        {
            foreach (GameObject root in roots)
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            frame = 0;
            fixedSteps = 0;
            held = null;
            quit = false;
            Build(scene);
        }

        static void Build(string scene)
        {
            activeScene = scene;
            building = true;
            scenes[scene]();
            building = false;
            foreach (GameObject root in roots.ToArray())
            {
                Awaken(root);
            }
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(double seconds)
        {
            int last = frame + (int)Math.Round(seconds * 60);
            while (frame < last && !quit)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Call("Start", null);
            if (held != null)
            {
                Send(held, "OnMouseDrag");
            }
            Time.deltaTime = fixedTime;
            while ((fixedSteps + 1) * (double)fixedTime <= time + 1e-9)
            {
                fixedSteps++;
                Call("FixedUpdate", true);
            }
            Time.deltaTime = frameTime;
            Call("Update", true);
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.stopped && coroutine.frame < frame && time >= coroutine.resume - 1e-9)
                {
                    Step(coroutine);
                }
            }
            foreach (Invoke invoke in invokes.ToArray())
            {
                if (time >= invoke.next - 1e-9)
                {
                    invoke.next += invoke.rate;
                    Call(invoke.owner, invoke.method);
                }
            }
            foreach ((GameObject target, double due) in destroys.ToArray())
            {
                if (time >= due - 1e-9)
                {
                    destroys.Remove((target, due));
                    DestroyNow(target);
                }
            }
            if (pendingScene != null)
            {
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.keep)
                    {
                        DestroyNow(root);
                    }
                }
                string scene = pendingScene;
                pendingScene = null;
                Build(scene);
            }
        }

        /// <summary>Escape (or another key) is down for the one next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.down = key;
            Frame();
            Input.down = KeyCode.None;
        }

        /// <summary>A UI click: the Button's listeners while interactable, then the collider's scripts.</summary>
        public static void Click(GameObject target)
        {
            UI.Button button = target.GetComponent<UI.Button>();
            if (button != null && button.interactable && target.activeInHierarchy)
            {
                button.onClick.Invoke();
            }
            Press(target);
            Release();
        }

        public static void Press(GameObject target)
        {
            Collider2D collider = target.GetComponent<Collider2D>();
            if (collider != null && collider.enabled && target.activeInHierarchy)
            {
                held = target;
                Send(target, "OnMouseDown");
            }
        }

        public static void Release()
        {
            if (held != null)
            {
                GameObject target = held;
                held = null;
                Send(target, "OnMouseUp");
                Send(target, "OnMouseUpAsButton");
            }
        }

        /// <summary>The active object of that name, searched depth-first.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in ActiveObjects())
            {
                if (gameObject.name == name)
                {
                    return gameObject;
                }
            }
            return null;
        }

        /// <summary>The root objects: the loaded scene's and those kept through loads.</summary>
        public static GameObject[] Roots()
        {
            return roots.ToArray();
        }

        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, found);
            }
            return found;
        }

        static void Collect(GameObject gameObject, List<GameObject> found)
        {
            if (gameObject.active && !gameObject.destroyed)
            {
                found.Add(gameObject);
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Collect(child.gameObject, found);
                }
            }
        }

        /// <summary>Awake for the scripts of the active objects under this one that have not had it.</summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (building || !gameObject.activeInHierarchy)
            {
                return;
            }
            List<GameObject> found = new List<GameObject>();
            Collect(gameObject, found);
            foreach (GameObject active in found)
            {
                foreach (MonoBehaviour behaviour in Behaviours(active))
                {
                    // Only Awake is sent. OnEnable is never called here, nor OnDisable when an
                    // object is deactivated, unlike Unity, which sends both.
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        /// <summary>Coroutines stop when their object is no longer active.</summary>
        internal static void StopInactive()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (!coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.stopped = true;
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.stopped);
        }

        internal static void Step(Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                running = false;
            }
            if (!running || coroutine.stopped)
            {
                coroutine.stopped = true;
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resume = time + (wait == null ? 0 : wait.seconds);
            coroutine.frame = frame;
        }

        static void DestroyNow(GameObject target)
        {
            if (target.destroyed)
            {
                return;
            }
            if (held == target)
            {
                held = null;
            }
            Transform parent = target.transform.parent;
            if (parent == null)
            {
                roots.Remove(target);
            }
            else
            {
                parent.children.Remove(target.transform);
            }
            MarkDestroyed(target);
            coroutines.RemoveAll(coroutine => coroutine.owner.destroyed);
            invokes.RemoveAll(invoke => invoke.owner.destroyed);
        }

        static void MarkDestroyed(GameObject target)
        {
            target.destroyed = true;
            foreach (Component component in target.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in target.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static List<MonoBehaviour> Behaviours(GameObject gameObject)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (Component component in gameObject.components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    found.Add(behaviour);
                }
            }
            return found;
        }

        /// <summary>
        /// Calls the message on every script of the active objects: Start on those not started
        /// (started null), or the per-frame message on those started (started true).
        /// </summary>
        static void Call(string message, bool? started)
        {
            foreach (GameObject gameObject in ActiveObjects())
            {
                // Behaviour.enabled is never checked, so a script with enabled false still gets
                // Start, FixedUpdate and Update here, unlike Unity, which calls none of these on a
                // disabled script.
                foreach (MonoBehaviour behaviour in Behaviours(gameObject))
                {
                    if (started == null && !behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, message);
                    }
                    else if (started == true && behaviour.started && gameObject.activeInHierarchy && !behaviour.destroyed)
                    {
                        Call(behaviour, message);
                    }
                }
            }
        }

        static void Send(GameObject target, string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours(target))
            {
                Call(behaviour, message);
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's method by name, public or not; an exception is written to standard error.</summary>
        static void Call(MonoBehaviour behaviour, string name)
        {
            (Type, string) key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            try
            {
                // The return value is dropped, so a Start declared as IEnumerator only builds its
                // enumerator and its body never runs here, unlike Unity, which runs such a Start
                // as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.GetType().Name + " in " + key.Item1.Name + "." + name + ": " + e.InnerException.Message);
            }
        }
    }
}
