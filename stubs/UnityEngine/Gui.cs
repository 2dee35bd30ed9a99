// Stand-in for the Unity engine: immediate-mode GUI, styles, screen, a top-down camera and
// editor gizmos, with only the members that src/ calls. What the GUI draws is kept in Host.drawn
// instead of being rendered; Gizmos draw nothing, as they only serve the editor.
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        public static Matrix4x4 matrix;
        public static Color color;

        /// <summary>
        /// Kept with its rect in screen space, moved and scaled by GUI.matrix, and GUI.color's alpha.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Vector3 corner = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0f));
            Rect onScreen = new Rect(corner.x, corner.y, position.width * matrix.m00, position.height * matrix.m11);
            Host.drawn.Add(new GUIRecord { kind = "GUI.Label", text = text, rect = onScreen, alpha = color.a });
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        /// <summary>
        /// True for the first button of the frame whose text is the one Host.Frame was asked to press.
        /// </summary>
        public static bool Button(string text)
        {
            Host.drawn.Add(new GUIRecord { kind = "GUILayout.Button", text = text, alpha = GUI.color.a });
            if (text != Host.press)
            {
                return false;
            }
            Host.press = null;
            return true;
        }

        public static void Label(string text)
        {
            Host.drawn.Add(new GUIRecord { kind = "GUILayout.Label", text = text, alpha = GUI.color.a });
        }
    }

    public class GUIStyle
    {
        public int fontSize = 12;

        public GUIStyle()
        {
        }

        /// <summary>
        /// A copy of other, or a plain style when other is null.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other != null)
            {
                fontSize = other.fontSize;
            }
        }

        /// <summary>
        /// Half the font size a character wide and the font size a line high.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = content.text.Split('\n');
            return new Vector2(lines.Max(line => line.Length) * fontSize / 2f, lines.Length * fontSize);
        }
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    /// <summary>
    /// Looks straight down from its position, one pixel a unit, with its position at the screen's
    /// centre; world x is screen x and world z is screen y.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject tagged = GameObject.FindWithTag("MainCamera");
                return tagged == null ? null : tagged.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(Screen.width / 2f + position.x - eye.x, Screen.height / 2f + position.z - eye.z, eye.y - position.y);
        }
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
