/*
 * Holds a GUIStyle; Unique replaces it with a copy.
 */
using UnityEngine;

public class GUIStyleAsset : MonoBehaviour
{
    public GUIStyle guiStyle;

    public void Unique()
    {
        guiStyle = new GUIStyle(guiStyle);
    }
}
