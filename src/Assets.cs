/*
 * Holds materials and prefabs set in the inspector, plus a default roadLayout.
 */
using UnityEngine;

public class Assets : MonoBehaviour {

    public Material worldMapMaterial;
    public GameObject tree;
    public GameObject boat;
    public GameObject lightHouse;
    public GameObject[] rocks;
    public Material roadMaterial;
    /// <summary>
    /// Four points in the XY plane running from x = -0.5 to 0.5; the two inner ones sit at ±0.3 and
    /// are raised by 0.1.
    /// </summary>
    public Vector3[] roadLayout = new Vector3[] { 
                Vector3.left * .5f, 
                Vector3.up * .1f + Vector3.left * .3f,
                Vector3.up * .1f + Vector3.left * -.3f,
                Vector3.left *-.5f
            };
}
