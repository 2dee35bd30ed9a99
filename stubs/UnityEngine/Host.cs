// Stand-in for the Unity engine: the host's part, which Unity does by itself and the example and
// the tests call here. It keeps the scene, runs frames and keeps what the GUI drew.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One thing the GUI drew: kind is "GUI.Label", "GUILayout.Label" or "GUILayout.Button".
    /// </summary>
    public class GUIRecord
    {
        public string kind;
        public string text;
        public Rect rect;
        public float alpha;
    }

    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        internal static string press;

        /// <summary>
        /// What the GUI drew in the last frame, in order.
        /// </summary>
        public static readonly List<GUIRecord> drawn = new List<GUIRecord>();

        /// <summary>
        /// Advances Time.time by deltaTime, then calls Start once on each enabled MonoBehaviour not
        /// started yet, Update and OnGUI on each enabled one, and OnDestroy on those destroyed, which
        /// then leave. The button whose text is press is pressed in this frame's OnGUI.
        /// </summary>
        public static void Frame(float deltaTime, string press = null)
        {
            Time.time += deltaTime;
            Host.press = press;
            drawn.Clear();
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
            GUI.color = Color.white;
            RemoveDestroyed();

            List<MonoBehaviour> behaviours = scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (string message in new[] { "Update", "OnGUI" })
            {
                foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.started))
                {
                    Call(behaviour, message);
                }
            }
            RemoveDestroyed();
        }

        /// <summary>
        /// Clears the scene, the time and what the GUI drew.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            destroyed.Clear();
            drawn.Clear();
            press = null;
            Time.time = 0f;
        }

        private static void RemoveDestroyed()
        {
            while (destroyed.Count > 0)
            {
                Object obj = destroyed[0];
                destroyed.RemoveAt(0);
                GameObject gameObject = obj as GameObject;
                List<Component> leaving = gameObject == null
                    ? new List<Component> { (Component)obj }
                    : gameObject.GetComponentsInChildren<Component>().ToList();
                foreach (Component component in leaving)
                {
                    component.gameObject.components.Remove(component);
                    Call(component, "OnDestroy");
                }
                if (gameObject != null)
                {
                    scene.RemoveAll(o => Within(o.transform, gameObject.transform));
                }
            }
        }

        private static bool Within(Transform transform, Transform root)
        {
            return transform != null && (transform == root || Within(transform.parent, root));
        }

        private static void Call(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }
}
