/*
 * Pairs two tile indices. GetMidPointIndex gives first + (second - first) / 2, so 0 and 272 give
 * 136, and GetMidpointHeight averages the two tiles' heights.
 */
using UnityEngine;

public struct MidPoint {
    private Pair<int,int> corners;

    public MidPoint(int firstCorner, int secondCorner) {
    		corners = new Pair<int, int>(firstCorner, secondCorner);
    }

    public int GetMidPointIndex() {
        return (corners.second - corners.first) / 2 + corners.first;
    }

    public float GetMidpointHeight(WorldMapData wmd) {
        return (wmd.tiles[corners.first].height + wmd.tiles[corners.second].height) / 2f;
    }
}
