/*
 * Collects the TerrainEffect components among its children when Invoke passes a map, then draws a
 * small button panel. "All effects" applies every listed effect; each named button applies one
 * effect and drops it from the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EffectManager : MonoBehaviour {
    private List<TerrainEffect> effects = new List<TerrainEffect>();
    private WorldMapData wmd;

    public void Invoke(WorldMapData wmd) {
        effects = GetComponentsInChildren<TerrainEffect>().ToList();
        this.wmd = wmd;
    }

    public void OnGUI() {
        if (effects.Count > 0) {
            GUILayout.BeginArea(new Rect(0, 100, 120, 80));

            // Leaves the list intact, so every effect stays clickable afterwards.
            if (GUILayout.Button("All effects")) {
                effects.ForEach((effect) => effect.Invoke(wmd));

            }
            for (int i = 0; i < effects.Count; i++) {
                if (GUILayout.Button(effects[i].name)) {
                    effects[i].Invoke(wmd);
                    effects.RemoveAt(i);
                }
            }
            GUILayout.EndArea();
        }
    }
}
