// Stand-in for the Unity engine: GameObjects with components, tags, a parent transform and
// Destroy, the mesh and material data holders, AnimationCurve, Time and Debug, with only the
// members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Takes effect at the end of the frame, or before the next one when called outside a frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.destroyed.Add(obj);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditModeAttribute : Attribute
    {
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's components of type T first, then those of its children, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>()
                .Concat(Host.scene.Where(child => child.transform.parent == transform)
                    .SelectMany(child => child.GetComponentsInChildren<T>()))
                .ToArray();
        }

        public static GameObject FindWithTag(string tag)
        {
            return Host.scene.FirstOrDefault(obj => obj.tag == tag);
        }
    }

    /// <summary>
    /// Position only: no rotation or scale is ever set by the code that runs on this stand-in.
    /// </summary>
    public class Transform
    {
        public Vector3 position;
        public Transform parent;

        public Matrix4x4 localToWorldMatrix
        {
            get { return Matrix4x4.TRS(position, Quaternion.identity, Vector3.one); }
        }

        public Vector3 TransformPoint(Vector3 point) { return point + position; }
        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Color[] colors;
        public Vector2[] uv;

        /// <summary>
        /// Normals only serve the renderer, which this stand-in has not.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public class Material : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AnimationCurve
    {
        private float timeStart, valueStart, timeEnd, valueEnd;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
        }

        /// <summary>
        /// The straight line between the two keys, held at the end values outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            return Mathf.Lerp(valueStart, valueEnd, Mathf.InverseLerp(timeStart, timeEnd, time));
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the scene started; Host.Frame advances it.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }
}
