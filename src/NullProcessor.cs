/*
 * Minimal processor: starts from a blank 99 by 99 map and returns every map it gets unchanged.
 */
using UnityEngine;


public class NullProcessor : WorldMapDataProcessor {
    protected override WorldMapData DoInitiate() {
        return WorldMapData.Blank(99,99);
    }

    protected override WorldMapData DoProcess(WorldMapData worldMapData) {
        return worldMapData;
    }
}
