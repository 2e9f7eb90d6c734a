/*
 * Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which no registry serves here. It
 * holds only what the mod calls, doing the plain work behind it: objects in a scene with a parent
 * hierarchy, destruction, world transforms, overlap tests against box colliders and time. Nothing
 * is rendered. A host advances time and runs each frame with Time.Advance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality follows the engine's rule below; Equals stays by reference
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destroys at once: a GameObject with its components and children, a Component from its
        /// object. Null or an object already destroyed is left alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.Kill();
            }
        }

        internal virtual void Kill() => destroyed = true;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
    }
#pragma warning restore CS0660, CS0661

    public enum PrimitiveType { Cube }

    public class GameObject : Object
    {
        /// <summary>Every object not yet destroyed: the scene.</summary>
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        /// <summary>A cube with a BoxCollider and a Renderer, and no Rigidbody.</summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject primitive = new GameObject(type.ToString());
            primitive.AddComponent<BoxCollider>();
            primitive.AddComponent<Renderer>();
            return primitive;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is UI.Text && !(transform is RectTransform))
            {
                // A UI element is laid out by a RectTransform, which takes the place of the Transform.
                RectTransform rect = new RectTransform { gameObject = this, localPosition = transform.localPosition, localRotation = transform.localRotation, localScale = transform.localScale };
                rect.Adopt(transform.parent);
                transform.Adopt(null);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
            }
            return component;
        }

        internal override void Kill()
        {
            base.Kill();
            live.Remove(this);
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal override void Kill()
        {
            base.Kill();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component { }

    /// <summary>Time.Advance calls an Update method of each live MonoBehaviour once a frame.</summary>
    public class MonoBehaviour : Behaviour { }

    public class Collider : Component { }

    /// <summary>The unit cube through its object's world position, rotation and scale.</summary>
    public class BoxCollider : Collider
    {
        public bool isTrigger;
    }

    public class Rigidbody : Component { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
    }

    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    /// <summary>
    /// Local position, rotation and scale against the parent; world values follow the parent
    /// chain. Setting parent keeps the world values, as the engine does.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 keptPosition = position, keptScale = lossyScale;
                Quaternion keptRotation = rotation;
                Adopt(value);
                position = keptPosition;
                rotation = keptRotation;
                localScale = value == null ? keptScale : Vector3.Unscale(keptScale, value.lossyScale);
            }
        }

        /// <summary>Moves this under value, keeping the local values.</summary>
        internal void Adopt(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        /// <summary>Turns by Euler angles about the object's own axes.</summary>
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class Physics
    {
        /// <summary>
        /// Every collider of a live object whose box comes within radius of point, triggers included.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 point, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject obj in GameObject.live)
            {
                List<Component> colliders = obj.components.FindAll(c => c is Collider);
                if (colliders.Count == 0)
                {
                    continue;
                }
                Transform box = obj.transform;
                Vector3 local = Quaternion.Inverse(box.rotation) * (point - box.position);
                Vector3 half = Vector3.Scale(box.lossyScale, new Vector3(0.5f, 0.5f, 0.5f));
                Vector3 outside = new Vector3(Beyond(local.x, half.x), Beyond(local.y, half.y), Beyond(local.z, half.z));
                if (outside.magnitude <= radius)
                {
                    found.AddRange(colliders.ConvertAll(c => (Collider)c));
                }
            }
            return found.ToArray();
        }

        static float Beyond(float offset, float half) => Math.Max(Math.Abs(offset) - Math.Abs(half), 0f);
    }

    public static class Time
    {
        public static float time { get; private set; }

        /// <summary>
        /// Runs one frame for the host: time moves on by deltaTime, then every live MonoBehaviour's
        /// Update method is called.
        /// </summary>
        public static void Advance(float deltaTime)
        {
            time += deltaTime;
            foreach (GameObject obj in GameObject.live.ToArray())
            {
                foreach (Component component in obj.components.ToArray())
                {
                    if (component is MonoBehaviour && component != null)
                    {
                        component.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(component, null);
                    }
                }
            }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        internal static Vector3 Unscale(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Degrees about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => Turn(0f, 1f, 0f, y) * Turn(1f, 0f, 0f, x) * Turn(0f, 0f, 1f, z);

        static Quaternion Turn(float ax, float ay, float az, float degrees)
        {
            float half = degrees * (float)Math.PI / 360f;
            float sin = (float)Math.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public readonly Shader shader;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }

        /// <summary>Shader properties only change how the material renders, and nothing renders here.</summary>
        public void SetFloat(string property, float value) { }
    }

    public class Font : Object { }

    public static class Resources
    {
        public static T GetBuiltinResource<T>(string path) where T : Object, new() => new T { name = path };
    }

    public enum TextAnchor { MiddleCenter }
}

namespace UnityEngine.UI
{
    /// <summary>A label; adding it gives its object a RectTransform.</summary>
    public class Text : Behaviour
    {
        public Font font;
        public string text;
        public Color color;
        public int fontSize;
        public TextAnchor alignment;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
    }
}
