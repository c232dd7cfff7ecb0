// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform,
// RectTransform and Collider2D, with the object tree, Instantiate, Destroy and DontDestroyOnLoad.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A deep copy of the object, its children and components (fields copied), under parent
        /// with the original's local position, scale and active state.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Clone(original);
            copy.transform.SetParent(parent, false);
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject Clone(GameObject original)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            copy.active = original.active;
            RectTransform from = (RectTransform)original.transform;
            RectTransform to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            for (int i = 1; i < original.components.Count; i++)
            {
                // MemberwiseClone copies fields as they are, so a field that points at the
                // original or one of its children still points there in the copy. Unity instead
                // redirects such references to the matching copies.
                Component component = (Component)original.components[i].MemberwiseClone();
                component.gameObject = copy;
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.awoken = false;
                    behaviour.started = false;
                }
                copy.components.Add(component);
            }
            foreach (Transform child in from.children)
            {
                Clone(child.gameObject).transform.SetParent(to, false);
            }
            return copy;
        }

        /// <summary>
        /// At the end of the frame that is t seconds on, the object leaves its parent and its
        /// scripts and coroutines stop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Anything that is not a GameObject, such as a component, is ignored here, unlike
            // Unity, which also destroys components.
            if (obj is GameObject gameObject)
            {
                Engine.destroys.Add((gameObject, Engine.time + t));
            }
        }

        /// <summary>
        /// The cast below throws for a component, while Unity accepts one and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool keep;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
            // Transform.
            components.Add(new RectTransform { gameObject = this });
            if (root)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.Awaken(this);
            }
            else
            {
                Engine.StopInactive();
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Itself first, then its children depth-first, skipping inactive children.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null && child.gameObject.active)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Awaken(this);
            return component;
        }

        /// <summary>
        /// The first active object with the tag, in the loaded scene or kept through loads.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            foreach (GameObject gameObject in Engine.ActiveObjects())
            {
                if (gameObject.tag == tag)
                {
                    return gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            // Positions here are plain sums of local offsets that ignore the parents' rotation and
            // scale, both of which Unity applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parent == null ? Engine.roots.IndexOf(gameObject) : parent.children.IndexOf(this);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the coroutine at once to its first yield; the player loop resumes it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Stops the coroutine that runs this very enumerator.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this && coroutine.routine == routine)
                {
                    coroutine.stopped = true;
                }
            }
        }

        /// <summary>
        /// Stops the coroutine that StartCoroutine returned.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            routine.stopped = true;
        }

        /// <summary>
        /// Calls the method by name after time seconds, then every rate seconds, until the object
        /// is destroyed.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float rate)
        {
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Engine.time + time, rate = rate });
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resume;
        internal int frame;
        internal bool stopped;
    }
}
