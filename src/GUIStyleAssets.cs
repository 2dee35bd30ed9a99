/*
 * Finds styles by the name of active GameObjects, on the tagged object or its children, that carry
 * `GUIStyleAsset`; the first match wins and `Get` returns a copy.
 */
using System.Linq;
using UnityEngine;

public class GUIStyleAssets : MonoBehaviour 
{
    public GUIStyleAsset[] styles 
    {
        // Searches on every access, so styles added at runtime are found.
        get { return this.gameObject.GetComponentsInChildren<GUIStyleAsset>(); }
    }

    private GUIStyle Find(string styleName)
    {
        GUIStyleAsset style = styles.Where(s => s.name == styleName).FirstOrDefault();
        if (style != null)
        {
            return style.guiStyle;
        }

        return null;
    }

    public static GUIStyle Get(string styleName)
    {
        GUIStyleAssets styleAssets = Hierarchy.GetComponentWithTag<GUIStyleAssets>();
        if (styleAssets == null)
        {
            return null;
        }
        return new GUIStyle(styleAssets.Find(styleName));
    }

    public static GUIStyle Default()
    {
        return Get("default");
    }
}
