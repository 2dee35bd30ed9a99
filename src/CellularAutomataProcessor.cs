/*
 * Grows a volcanic island on a 100 by 100 sea map in small steps. DoInitiate creates the Steps
 * iterator and the blank map. Each DoProcess call stores the incoming map in processData and
 * advances Steps by one stage, so each stage between two yields runs in one call on the map passed
 * to that call. Stages scatter noisy circles around random centers to lay lava, stone, dirt and
 * grass rings and smooth them with automata passes. Later stages set heights and add sand borders,
 * trees, rocks, boats and lighthouses. DoInitiate must run before DoProcess, because steps is only
 * created there.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;


public class CellularAutomataProcessor : WorldMapDataProcessor {
    /// <summary>
    /// A volcano center with its own random Perlin offset of 0 to 1000 per axis, so each center
    /// gets a differently shaped outline.
    /// </summary>
    private class Center {
        public Vector2 position;
        private Vector2 offset = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value) * 1000f;

        public Center(Vector2 position) {
            this.position = position;
        }

        /// <summary>
        /// The noise depends only on the direction from point to center. The unit direction,
        /// doubled, is added to the offset, so Perlin is sampled on a circle of radius 2 and the
        /// outline varies smoothly with angle. The sample times noiseImpact is clamped to 0..1. A
        /// point exactly on the center gives a zero direction and samples the offset itself.
        /// </summary>
        public float GetDirectionalNoiseTo(Vector2 point, float noiseImpact) {
            Vector2 dir = (this.position - point).normalized * 2f;
            float noise = Mathf.PerlinNoise(offset.x + dir.x, offset.y + dir.y);
            float impact = noiseImpact * noise;
            return Mathf.Clamp01(impact);
        }

        /// <summary>
        /// A point is inside when distance / radius, clamped to 0..1 by InverseLerp, is below 1
        /// minus the directional noise, so the effective radius is radius * (1 - noise). Example:
        /// radius 15 and distance 6 give 0.4. Noise 0.5 puts the limit at 0.5, so the point is
        /// inside; noise 0.7 puts it at 0.3, so it is outside.
        /// </summary>
        public bool ContainsInsideNoisedRadius(Vector2 point, float noiseImpact, float radius) {
            float dirNoise = GetDirectionalNoiseTo(point, noiseImpact);
            float posNoise = Mathf.InverseLerp(0, radius, (this.position - point).magnitude);
            return posNoise < 1f - dirNoise;
        }
    }
    /// <summary>
    /// DoInitiate raises this to at least 1.
    /// </summary>
    public int centersCount = 7;
    /// <summary>
    /// Centers are placed uniformly inside a circle of this radius around the map middle.
    /// </summary>
    public float centersSpread = 15;
    private List<Center> centers = new List<Center>();

    public Vector2 lavaRadius = new Vector2(1, 3);
    public Vector2 stoneRadius = new Vector2(4, 12);
    public Vector2 dirtRadius = new Vector2(10, 15);
    public Vector2 grassRadius = new Vector2(15, 32);

    public float treeNoiseScale = .07f;
    public float treeNoiseThreshold = .4f;

    public float rockNoiseScale = .4f;
    public float rockNoiseThreshold = .5f;

    /// <summary>
    /// Sets how far the directional noise can pull each outline inward; at 0 every outline is a
    /// plain circle. The grass stage multiplies this field by 1.1 on the component itself, so the
    /// change persists.
    /// </summary>
    public float circleNoiseImpact = .8f;
    public float heightNoiseScale = .3f;
    public float shakeValue = .4f;

    public int boatCount = 8;
    public int lightHouseCount = 2;
    public int lakeWaterRadius = 3;

    /// <summary>
    /// Created in DoInitiate and advanced once per DoProcess call.
    /// </summary>
    IEnumerator steps;
    /// <summary>
    /// Map of the current DoProcess call; Steps and all helpers read and write this field.
    /// </summary>
    WorldMapData processData;

    protected override WorldMapData DoInitiate() {
        steps = Steps();
        centersCount = Mathf.Max(centersCount, 1);

        // Every later layer is carved out of these sea tiles.
        return WorldMapData.Blank(100, 100, GroundType.SEA);
    }

    protected override WorldMapData DoProcess(WorldMapData worldMapData) {
        // Must be set before MoveNext, since the stage that runs next reads processData.
        processData = worldMapData;

        // Runs only up to the next yield. Once all stages are done, the endless tail just sets the
        // status text again.
        steps.MoveNext();

        return processData;
    }

    IEnumerator Steps() {
        statusText = "Set vulcano positions";
        // Integer division: a width of 100 puts the middle at (50, 50).
        Vector2 worldCenter = new Vector2(processData.width / 2, processData.height / 2);
        for (int i = 0; i < centersCount; i++) {
            centers.Add(new Center(worldCenter + UnityEngine.Random.insideUnitCircle * centersSpread));
        }
        yield return null;

        statusText = "Add some lava";
        // Each ring replaces only tiles that are still sea, so inner layers survive. The result is
        // nested rings of lava, stone, dirt and grass, each reaching a larger outer radius.
        ReplaceAroundCenter(GroundType.SEA, GroundType.LAVA, lavaRadius.x, lavaRadius.y);
        yield return null;

        statusText = "Apply lava-automata";
        processData.AutomataOn(GroundType.LAVA);
        yield return null;

        statusText = "Surround lava lake by stone";
        ReplaceAroundCenter(GroundType.SEA, GroundType.STONE, stoneRadius.x, stoneRadius.y);
        yield return null;

        statusText = "Apply stone-automata (1/2)";
        processData.AutomataOn(GroundType.STONE);
        yield return null;

        statusText = "Apply stone-automata (2/2)";
        processData.AutomataOn(GroundType.STONE);
        yield return null;

        statusText = "Surrond stone by dirt";
        ReplaceAroundCenter(GroundType.SEA, GroundType.DIRT, dirtRadius.x, dirtRadius.y);
        yield return null;

        statusText = "Apply dirt-automata (1/2)";
        processData.AutomataOn(GroundType.DIRT);
        yield return null;

        statusText = "Apply dirt-automata (2/2)";
        processData.AutomataOn(GroundType.DIRT);
        yield return null;


        statusText = "Surround dirt by grass";
        // The stronger noise makes the grass coastline more ragged than the inner rings.
        circleNoiseImpact *= 1.1f;
        ReplaceAroundCenter(GroundType.SEA, GroundType.GRASS, grassRadius.x, grassRadius.y);
        yield return null;

        statusText = "Apply grass-automata (1/2)";
        processData.AutomataOn(GroundType.GRASS);
        yield return null;

        statusText = "Apply grass-automata (2/2)";
        processData.AutomataOn(GroundType.GRASS);

        // The yield comes first in the loop, so the second grass pass ends its stage and each sea
        // pass gets a stage of its own.
        int seaAutomataSteps = 3;
        for (int i = 0; i < seaAutomataSteps; i++) {
            yield return null;
            statusText = "Apply sea-automata (" + (i + 1) + "/" + seaAutomataSteps + ")";
            processData.AutomataOn(GroundType.SEA);
        }

        yield return null;
        statusText = "Apply grass-automata-2";
        processData.AutomataOn(GroundType.GRASS);

        yield return null;
        statusText = "Set Heights";
        processData.SetHeight(heightNoiseScale);

        yield return null;
        statusText = "SmoothHeights";
        processData.SmoothHeights(1);

        yield return null;
        statusText = "Equalize lava";
        processData.Equalize(GroundType.LAVA);

        yield return null;
        statusText = "Equalize sea";
        processData.Equalize(GroundType.SEA, -.1f);

        yield return null;
        statusText = "Add a sand border at the sea edge";
        AddBorder(GroundType.SEA, GroundType.SAND);

        yield return null;
        statusText = "Add trees";
        processData.AddTrees(treeNoiseScale, treeNoiseThreshold);

        yield return null;
        statusText = "Automata on trees";
        processData.AutomataOnTrees();

        yield return null;
        statusText = "Add rocks";
        processData.AddRocks(rockNoiseScale, rockNoiseThreshold);

        yield return null;
        statusText = "Automata on rocks";
        processData.AutomataOnRocks();

        yield return null;
        statusText = "Add boats";
        processData.AddBoats(boatCount, 3, 9);

        yield return null;
        statusText = "Add lighthouse";
        processData.AddLightHouses(lightHouseCount);

        yield return null;
        statusText = "Shake grid";
        Shake(shakeValue);

        // Keeps the iterator alive, so later DoProcess calls only report Done! and leave the map
        // unchanged.
        while (true) {
            yield return null;
            statusText = "Done!";
        }
    }

    void LavaLakeToWaterLake() {
        var lavaGroup = processData.GetIndicesGroups(GroundType.LAVA).OrderBy((gr) => gr.Count).FirstOrDefault();
        if (lavaGroup != null) {
            foreach (int index in lavaGroup) {
                processData.tiles[index].groundType = GroundType.SEA;
            }
        }
    }

    void CreateWaterLakeInGrass(int waterRadius) {
        List<int> validStartingIndices = new List<int>();
        for (int i = 0; i < processData.tiles.Length; i++) {
            if (!processData.TilesAround(i, waterRadius + 2, true).Where((t) => t.groundType != GroundType.GRASS).Any()) {
                validStartingIndices.Add(i);
            }
        }

        if (validStartingIndices.Count == 0)
            return;

        int startingIndex = SLinq.SLinq.Random(validStartingIndices);

        IEnumerable<int> dirtIndices = processData.IndicesAround(startingIndex, waterRadius + 1, true);
        foreach (int index in dirtIndices) {
            processData.tiles[index].groundType = GroundType.DIRT;
        }

        IEnumerable<int> seaIndices = processData.IndicesAround(startingIndex, waterRadius, true);
        foreach (int index in seaIndices) {
            processData.tiles[index].groundType = GroundType.SEA;
        }

        processData.Equalize(seaIndices);
    }

    /// <summary>
    /// Turns each tile of the given type into replacement when any center's noisy circle of
    /// outerRadius contains it, so the layer is the union of all centers' blobs. Tiles of other
    /// types are skipped before the center test. Each tile's grid coordinates serve as the point,
    /// in the same space as the center positions.
    /// </summary>
    void ReplaceAroundCenter(GroundType type, GroundType replacement, float innerRadius, float outerRadius) {

        for (int i = 0; i < processData.tiles.Length; i++) {
            if (processData.tiles[i].groundType != type) continue;

            int x = processData.GetX(i);
            int y = processData.GetY(i);
            Vector2 curPoint = new Vector2(x, y);

            bool inCircle = false;
            foreach (Center center in centers) {
                if (center.ContainsInsideNoisedRadius(curPoint, circleNoiseImpact, outerRadius)) {
                    inCircle = true;
                    break;
                }
            }

            if (inCircle && (processData.tiles[i].groundType == type)) {
                processData.tiles[i].groundType = replacement;
            }
        }
    }


    /// <summary>
    /// Gives every tile a random displacement inside a circle of radius strength.
    /// </summary>
    void Shake(float strength) {
        for (int i = 0; i < processData.tiles.Length; i++) {
            WorldMapDataTile tile = processData.tiles[i];
            tile.displacement = UnityEngine.Random.insideUnitCircle * strength;
        }
    }

    /// <summary>
    /// Turns medium tiles that touch a different type within one tile into replacement; for
    /// example, sea next to grass becomes sand.
    /// </summary>
    void AddBorder(GroundType medium, GroundType replacement) {
        List<int> match = new List<int>();
        for (int i = 0; i < processData.tiles.Length; i++) {
            if (processData.tiles[i].groundType == medium && processData.TilesAround(i, 1, false).Where((tile) => tile.groundType != medium).Any()) {
                match.Add(i);
            }
        }

        // Matches are collected before anything changes, so newly replaced tiles do not count as
        // foreign neighbours during the same pass and the border cannot creep further into the
        // medium.
        foreach (int m in match) {
            processData.tiles[m].groundType = replacement;
        }
    }
}
