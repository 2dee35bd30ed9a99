/*
 * Base class for map effects; every frame, even in the editor, it names its GameObject after its
 * type.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class TerrainEffect : MonoBehaviour {

    public abstract void Invoke(WorldMapData wmd);

    protected void Update() {
        gameObject.name = "Effect_" + GetType().ToString();
    }
}
