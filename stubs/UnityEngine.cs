// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours,
// just as far as the game's scripts and the example host use them. Not Unity's code; the host
// program (example/) drives it through `engine` (engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed && !(o is Component c && c.gameObject.destroyed);
        public static bool operator ==(Object a, Object b) {
            if (!alive(a) || !alive(b)) return !alive(a) && !alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => alive(o);
        public override bool Equals(object o) => o is Object u && this == u;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) {
            return Instantiate(original, original.transform.position, original.transform.rotation, null);
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            return Instantiate(original, position, rotation, null);
        }
        /// <summary>
        /// Copies components with MemberwiseClone, so their fields still point at the original's
        /// objects, whereas Unity remaps references inside the copied hierarchy to the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject copy = copyTree(original, parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.wake();
            return copy;
        }

        static GameObject copyTree(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? typeof(RectTransform) : null);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeField = original.activeField;
            copy.transform.setParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1)) {
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb) {
                    mb.awoken = mb.started = false;
                    mb.order = ++engine.made;
                }
                copy.components.Add(cc);
            }
            foreach (Transform child in original.transform.children) copyTree(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Only a GameObject is queued and a component passed here is left alone, unlike Unity,
        /// which destroys the component.
        /// </summary>
        public static void Destroy(Object o) {
            if (o is GameObject go) engine.destroyQueue.Add(go);
        }

        public static void DontDestroyOnLoad(Object o) {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            go.keep = true;
        }
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types) {
            this.name = name;
            components.Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            engine.objects.Add(this);
            foreach (Type t in types) {
                if (t != null && t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeField;
        public bool activeInHierarchy => activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating drops the tree's coroutines but calls no OnDisable, which Unity does call.
        /// </summary>
        public void SetActive(bool value) {
            if (activeField == value) return;
            bool was = activeInHierarchy;
            activeField = value;
            if (!was && activeInHierarchy) {
                wake();
            } else if (was && !activeInHierarchy) {
                engine.routines.RemoveAll(r => r.owner.gameObject.transform.isInside(transform));
            }
        }

        // Awake and OnEnable for the behaviours of this tree that are now active (not while a scene is being built).
        internal void wake() {
            if (engine.loading || !activeInHierarchy) return;
            foreach (MonoBehaviour mb in tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
                if (mb.gameObject.activeInHierarchy) mb.enable();
            }
        }

        internal IEnumerable<GameObject> tree() {
            yield return this;
            foreach (Transform child in transform.children.ToList()) {
                foreach (GameObject g in child.gameObject.tree()) yield return g;
            }
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t) {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !engine.loading && activeInHierarchy) mb.enable();
            return c;
        }

        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (Component c in components.ToList()) {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                received = true;
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string path) {
            string[] parts = path.Split('/', 2);
            foreach (GameObject g in engine.objects.ToList()) {
                if (g.name != parts[0]) continue;
                Transform found = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    // Turns are about z only: localAngle is in degrees.
    public class Transform : Component {
        Transform parentField;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get => parentField; set => setParent(value); }

        internal void setParent(Transform p) {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        internal bool isInside(Transform t) => this == t || (parent != null && parent.isInside(t));

        float worldAngle => localAngle + (parent == null ? 0 : parent.worldAngle);

        static Vector3 turn(float degrees, Vector3 v) {
            double a = degrees * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        internal Vector3 TransformPoint(Vector3 p) {
            Vector3 local = localPosition + turn(localAngle, new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z));
            return parent == null ? local : parent.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 w) {
            Vector3 p = turn(-localAngle, (parent == null ? w : parent.InverseTransformPoint(w)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 position {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation {
            get => Quaternion.Euler(new Vector3(0, 0, worldAngle));
            set => localAngle = value.zAngle - (parent == null ? 0 : parent.worldAngle);
        }

        /// <summary>
        /// Ignores the x and y of eulers, unlike Unity, which turns about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => localAngle += eulers.z;
        public void Translate(Vector3 v) => position = position + turn(worldAngle, v);
        public Vector3 TransformDirection(Vector3 v) => turn(worldAngle, v);

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public Transform Find(string path) {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        /// <summary>
        /// Size comes from sizeDelta alone, whereas Unity's rect also depends on the anchors.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        internal long order = ++engine.made;   // Start and Update go in the order the behaviours were added

        internal void call(string methodName) {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }

        internal void enable() {
            if (!awoken) {
                awoken = true;
                call("Awake");
            }
            call("OnEnable");
        }

        /// <summary>
        /// Returns nothing, whereas Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            engine.step(new engine.routine { owner = this, body = routine });
        }

        public void StopCoroutine(IEnumerator routine) {
            if (routine == null) return;
            foreach (engine.routine r in engine.routines.Where(r => r.body == routine)) r.stopped = true;
            engine.routines.RemoveAll(r => r.body == routine);
            if (engine.running != null && engine.running.body == routine) engine.running.stopped = true;
        }
    }

    public class Camera : Component {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float unit => 2 * orthographicSize / Screen.height;

        /// <summary>
        /// Maps only as an orthographic camera, unlike Unity, which also handles perspective
        /// cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
        }
    }

    public abstract class Collider2D : Component {
        internal abstract bool holds(Vector2 point);
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal override bool holds(Vector2 point) {
            Vector3 p = transform.InverseTransformPoint(point);
            return Math.Abs(p.x - offset.x) <= size.x / 2 && Math.Abs(p.y - offset.y) <= size.y / 2;
        }
    }

    public static class Physics2D {
        // The top-most (lowest z, then latest made) active collider on a layer in the mask that holds the point.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
            // radius is ignored, so only colliders holding the point itself are found, unlike
            // Unity, which tests the whole circle.
            Collider2D best = null;
            foreach (GameObject g in engine.objects) {
                Collider2D c = g.GetComponent<Collider2D>();
                if (c == null || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0 || !c.holds(point)) continue;
                if (best == null || g.transform.position.z <= best.transform.position.z) best = c;
            }
            return best;
        }
    }
}
