/*
 * Builds a height map by midpoint displacement on a square grid 2^mapPowerSize + 1 tiles wide, one
 * subdivision level per DoProcess call. Each call lays out the squares of the current level and
 * sets each square's center, then its edge midpoints, to averaged heights plus the current random
 * offsets. After a level, the offset ranges are scaled by the decreaser values and redrawn
 * according to each randomizer's mode. Once mapPowerSize levels are done, each further call adds
 * trees and rocks and passes the map to the EffectManager. The EffectManager and HeightColoring
 * must sit on the same GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class MidpointDiamondProcessor : WorldMapDataProcessor {

    /// <summary>
    /// Range for the four starting corner heights; HeightColoring also uses it as the span for its
    /// percentages.
    /// </summary>
    public Vector2 startCornerHeight;
    public DiamondBehaviour diamondRandomizer;
    public DiamondBehaviour midpointRandomizer;
    public DiamondBehaviour diamondDecreaser;
    public DiamondBehaviour midPointDecreaser;

    public int mapPowerSize = 4;

    private int curIter;
    private int mapWidth;
    private HeightColoring hc;
    private List<Square> squares = new List<Square>();
    private WorldMapData wmd;
    private EffectManager effectManager;

    protected override WorldMapData DoInitiate() {
        // A mapPowerSize of 4 gives 2^4 + 1 = 17, so halving the span at each level keeps square
        // edges on whole tiles.
        mapWidth = (int)(Mathf.Pow(2, mapPowerSize) + 1);
        effectManager = GetComponent<EffectManager>();
        diamondRandomizer.CreateNewRandom();
        midpointRandomizer.CreateNewRandom();
        diamondDecreaser.CreateNewRandom();
        midPointDecreaser.CreateNewRandom();
        hc = GetComponent<HeightColoring>();
        hc.SetMaximumHeights(startCornerHeight);

        return WorldMapData.Blank(mapWidth, mapWidth, GroundType.STONE);
    }

    protected override WorldMapData DoProcess(WorldMapData worldMapData) {
        wmd = new WorldMapData(worldMapData);

        if (curIter < mapPowerSize) {
            
            CalculateSquares();
            foreach (Square s in squares) {
                s.CreateDiamond(hc, diamondRandomizer.Value());

                // PerSquare redraws both the offset and its decreaser after every square,
                // PerIteration redraws them after the whole level, and Fixed keeps the first draw.
                if (diamondRandomizer.randomizer == DiamondRandomizer.PerSquare) {
                    diamondRandomizer.CreateNewRandom();
                    diamondDecreaser.CreateNewRandom();
                }

                s.CreateMidpoints(hc, midpointRandomizer.Value());

                if (midpointRandomizer.randomizer == DiamondRandomizer.PerSquare) {
                    midpointRandomizer.CreateNewRandom();
                    midPointDecreaser.CreateNewRandom();
                }
            }

            // Shrinks the range for later draws; for example, (-2, 2) times 0.5 becomes (-1, 1).
            // In Fixed mode no new draw follows, so the offset itself stays the same.
            diamondRandomizer.range *= diamondDecreaser.Value();
            midpointRandomizer.range *= midPointDecreaser.Value();
            
            
            if (diamondRandomizer.randomizer == DiamondRandomizer.PerIteration) {
                diamondDecreaser.CreateNewRandom();
                diamondRandomizer.CreateNewRandom();
            }

            if (midpointRandomizer.randomizer == DiamondRandomizer.PerIteration) {
                midpointRandomizer.CreateNewRandom();
                midPointDecreaser.CreateNewRandom();
            }

            curIter++;

        } else {
            Debug.LogWarning("mapsize reached.");
            wmd.AddTrees(0.4f,0.4f);
            wmd.AddRocks(.1f, .8f);
            effectManager.enabled = true;
            effectManager.Invoke(wmd);
        }

        return wmd;
    }

    private void CalculateSquares() {
        // The first level uses one square spanning the whole map, whose corners get random heights
        // and matching ground types.
        if (curIter == 0) {
            Square s = new Square(wmd);

            s.corners[0] = 0;
            s.corners[1] = wmd.width - 1;
            s.corners[2] = wmd.GetIndex(0, wmd.height - 1);
            s.corners[3] = wmd.GetIndex(wmd.width - 1, wmd.height - 1);

            for (int j = 0; j < 4; j ++) {
                wmd.tiles[s.corners[j]].height = Random.Range(startCornerHeight.x, startCornerHeight.y);
                wmd.tiles[s.corners[j]].groundType = hc.GetGroundType(wmd.tiles[s.corners[j]].height);
            }
            squares.Add(s);
        } else {
            // squaresPerAxis is 2^curIter. With width 17 and curIter 2 it is 4, so squareWidth is
            // 17 / 4 = 4 and the corners fall on 0, 4, 8, 12 and 16.
            int numOfSquares = (int)Mathf.Pow(2, (curIter + 1));
            int squaresPerAxis = numOfSquares / 2;
            int squareWidth = (int)Mathf.Floor(mapWidth / squaresPerAxis);

            for (int y = 0; y < squaresPerAxis; y++) {
                for (int x = 0; x < squaresPerAxis; x++) {
                    Square s = new Square(wmd);

                    s.corners[0] = wmd.GetIndex(x * squareWidth, y * squareWidth);
                    s.corners[1] = wmd.GetIndex(x * squareWidth + squareWidth, y * squareWidth);
                    s.corners[2] = wmd.GetIndex(x * squareWidth, y * squareWidth + squareWidth);
                    s.corners[3] = wmd.GetIndex((x * squareWidth) + squareWidth, (y * squareWidth) + squareWidth);

                    squares.Add(s);
                }
            }
        }
    }
}
