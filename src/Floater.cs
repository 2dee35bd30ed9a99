/*
 * Shows a text label at the screen point of a world position, then moves, fades and rescales it as
 * `timer.progress` grows, and destroys its own object once the timer converts to false. `Create`
 * asks `Camera.main` for the screen point once, so the label ignores later camera or object
 * movement. `OnGUI` redraws it on each GUI pass.
 */
using UnityEngine;
public class Floater : MonoBehaviour
{
    public string text;
    public Vector2 screenPosition;
    public GUIStyle guiStyle;
    
    public Timer timer = new Timer(1f);
    public Vector2 offset = new Vector2(0f, -50f);
    public float scaling = 1f;

    public static Floater Show(Transform worldPosition, string text, string style = "default")
    {
        return Create(worldPosition.position, text, style);
    }

    public static Floater Show(Vector3 worldPosition, string text, string style = "default")
    {
        return Create(worldPosition, text, style);
    }

    private static Floater Create(Vector3 worldPosition, string text, string style)
    {
        var obj = new GameObject();
        obj.name = "Floater_" + worldPosition.ToString();
        obj.transform.position = worldPosition;

        var floater = obj.AddComponent<Floater>();
        floater.screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
        floater.text = text;
        // Copies the looked-up style, so this floater's style is its own object.
        floater.guiStyle = new GUIStyle(GUIStyleAssets.Get(style));
        
        return floater;
    }

    protected void OnGUI()
    {
        Matrix4x4 preMatrix = GUI.matrix;
        Vector2 size = guiStyle.CalcSize(new GUIContent(text));

        float x = screenPosition.x + offset.x * timer.progress;
        // GUI y grows downward while screen-point y grows upward, hence `Screen.height` minus y.
        float y = Screen.height - screenPosition.y + offset.y * timer.progress;

        GUI.color = new Color(1, 1, 1, 1 - timer.progress);

        GUI.matrix = Matrix4x4.TRS(
            new Vector3(x, y, 0),
            Quaternion.identity,
            Vector3.one * Mathf.Lerp(1, scaling, timer.progress));

        // The rect is centred on the origin, so the matrix translation puts the label's centre at
        // (x, y) and the scaling happens around that centre.
        GUI.Label(new Rect(-size.x / 2, -size.y / 2, size.x, size.y), text, guiStyle);

        if (!timer) 
        {
            Destroy(gameObject);
        }

        // Restores the matrix so later GUI drawing is not shifted or scaled.
        GUI.matrix = preMatrix;
    }
}
