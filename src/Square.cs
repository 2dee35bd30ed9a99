/*
 * A quad of four tile indices on one map. CreateDiamond sets the center tile and CreateMidpoints
 * sets the four edge midpoints, each to the mean height of its source corners plus a random
 * offset. HeightColoring picks each new tile's ground type.
 */
using System.Linq;
using UnityEngine;

public struct Square {
    /// <summary>
    /// The corners.
    /// 0 top left
    /// 1 top right
    /// 2 bottom left
    /// 3 bottom right
    /// </summary>
    public int[] corners;

    private WorldMapData wmd;

    public Square(WorldMapData wmd) {
        this.wmd = wmd;
        this.corners = new int[4];
    }
        
    /// <summary>
    /// Mean of the four indices, truncated: corners 0, 16, 272 and 288 on a 17-wide grid give 144,
    /// which is tile (8, 8).
    /// </summary>
    public int GetCenterIndex() {
        return (int)corners.Average();
    }

    public float GetCenterHeight() {
        float totalHeight = 0;
        for (int i = 0; i < 4; i++) {
            totalHeight += wmd.tiles[corners[i]].height;
        }
        return totalHeight / 4f;
    }


    public void CreateMidpoints(HeightColoring hc, float randomHeight) {
        MidPoint[] midPoints = new MidPoint[4];

        // top
        midPoints[0] = new MidPoint(corners[0], corners[1]);

        //left
        midPoints[1] = new MidPoint(corners[0], corners[2]);

        //right
        midPoints[2] = new MidPoint(corners[1], corners[3]);

        //bottom
        midPoints[3] = new MidPoint(corners[2], corners[3]);

        for (int i = 0; i < 4; i++) {

            float height = midPoints[i].GetMidpointHeight(wmd) + randomHeight;
            // Replaces the whole tile with a new one at this height, so nothing from the old tile
            // carries over.
            wmd.tiles[midPoints[i].GetMidPointIndex()] = new WorldMapDataTile(hc.GetGroundType(height), new Vector3(0, height, 0));
        }
    }

    public void CreateDiamond(HeightColoring hc, float randomHeight) {
        float height = GetCenterHeight() + randomHeight;
        wmd.tiles[GetCenterIndex()] = new WorldMapDataTile(hc.GetGroundType(height), new Vector3(0, height, 0));
    }
}
