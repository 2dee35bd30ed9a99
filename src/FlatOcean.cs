/*
 * Terrain effect that, when invoked, only writes a log message.
 */
using UnityEngine;

public class FlatOcean : TerrainEffect {
    public override void Invoke(WorldMapData wmd) {
        Debug.Log("ocean effect");
    }
}
