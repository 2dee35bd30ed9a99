/*
 * Holds a width-by-height grid of tiles in one flat row-major array and builds maps in steps:
 * factory methods create a first map (blank, Perlin height cloud, or weighted random ground), then
 * in-place passes smooth heights, run majority cellular automata, flatten connected regions and
 * place trees, rocks, boats and lighthouses. Nearly every pass is built on the neighbourhood query
 * IndicesAround and the flood fill in GetIndicesGroups. Passes that read neighbours while writing
 * work from a deep copy, so every tile sees the state from before the pass. Randomness comes from
 * UnityEngine.Random, so results follow its seed, and AddTrees skips rock tiles while AddRocks
 * skips tree tiles, so call order decides which prop wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SLinq;

[Serializable]
public class WorldMapData
{
    public int width;
    public int height;

    /// <summary>
    /// Tile (x, y) is stored at x + y * width; the array length is width * height.
    /// </summary>
    public WorldMapDataTile[] tiles;


    /// <summary>
    /// Allocates the array with every slot null, so each factory that uses it must fill all slots.
    /// </summary>
    private WorldMapData(int _width, int _height)
    {
        this.width = _width;
        this.height = _height;

        this.tiles = new WorldMapDataTile[this.width * this.height];
    }

	/// <summary>
	/// Deep copy: each tile goes through its copy constructor, so edits to this map leave the
	/// source untouched. The source array must hold at least width * height tiles.
	/// </summary>
	public WorldMapData(WorldMapData source)
	{
	    this.width = source.width;
        this.height = source.height;

        this.tiles = new WorldMapDataTile[this.width * this.height];
        for (int i = 0; i < this.width * this.height; ++i)
        {
            this.tiles[i] = new WorldMapDataTile(source.tiles[i]);
        }
	}

    public static WorldMapData Blank(int width, int height)
    {
        return Blank(width, height, GroundType.SEA);
    }

    /// <summary>
    /// Each slot gets its own tile instance with a zero offset, so height starts at 0.
    /// </summary>
    public static WorldMapData Blank(int width, int height, GroundType groundType)
    {
        WorldMapData worldMapData = new WorldMapData(width, height);
        for (int i = 0; i < width * height; ++i)
        {
            worldMapData.tiles[i] = new WorldMapDataTile(
                groundType,
                Vector3.zero
            );
        }

        return worldMapData;
    }

    /// <summary>
    /// Ground is all SEA; only heights vary, sampled from Perlin noise at a random offset in [0,
    /// 100) and a step of 0.3 to 0.5 per cell. With offsetX 10 and scale 0.4, column 2 samples at x
    /// = 10.8.
    /// </summary>
    public static WorldMapData Cloud(int width, int height)
    {
        WorldMapData worldMapData = new WorldMapData(width, height);

        float offsetX = UnityEngine.Random.value * 100;
        float offsetY = UnityEngine.Random.value * 100;
        float scale = UnityEngine.Random.Range(0.3f, 0.5f);
        for (int x = 0; x < width; ++x)
        {
            float generatedX = offsetX + x * scale;

            for (int y = 0; y < height; ++y)
            {
                float generatedY = offsetY + y * scale;

                float height_ = Mathf.PerlinNoise(generatedX, generatedY);
                worldMapData.tiles[worldMapData.GetIndex(x, y)] = new WorldMapDataTile(
                    GroundType.SEA,
                    Vector3.up * height_
                );
            }
        }

        return worldMapData;
    }

    /// <summary>
    /// Ground is drawn per tile by WeightedRandom over all types, weighted by
    /// GroundTypeHelper.ToSpawnChance; height is uniform in [0, 2].
    /// </summary>
    public static WorldMapData Randomized(int width, int height)
    {
        WorldMapData worldMapData = new WorldMapData(width, height);

        for (int i = 0; i < width * height; ++i)
        {
            worldMapData.tiles[i] = new WorldMapDataTile();
            worldMapData.tiles[i].groundType = GroundTypeHelper.All().WeightedRandom(groundType => GroundTypeHelper.ToSpawnChance(groundType));
            worldMapData.tiles[i].height = UnityEngine.Random.Range(0f, 2f);
        }

        return worldMapData;
    }
    
    public IEnumerable<WorldMapDataTile> TilesAround(int index, int size, bool radial = false)
    {
        return TilesAround(GetX(index), GetY(index), size, radial);
    }

    public IEnumerable<WorldMapDataTile> TilesAround(int x, int y, int size, bool radial = false)
    {
        return IndicesAround(x, y, size, radial)
            .Select(index => this.tiles[index]);
    }

    public IEnumerable<int> IndicesAround(int index, int size, bool radial = false)
    {
        return IndicesAround(GetX(index), GetY(index), size, radial);
    }
    /// <summary>
    /// Lazily yields indices of in-bounds cells in the (2*size+1) square centred on (x, y), centre
    /// included; radial keeps offsets with xx*xx + yy*yy &lt;= size*size. Interior size 1 gives 9
    /// cells, 5 if radial; corner (0, 0) gives 4. Size below 1 yields nothing.
    /// </summary>
    public IEnumerable<int> IndicesAround(int x, int y, int size, bool radial = false)
    {
        if (size < 1)
        {
            yield break;
        }
        
        int sizeSqr = size * size;
        
        for (int xx = -size; xx <= size; ++xx)
        {
            for (int yy = -size; yy <= size; ++yy)
            {
                if (!radial || xx * xx + yy * yy <= sizeSqr)
                {
                    // Out-of-range offsets are dropped, so edge and corner cells have smaller
                    // neighbourhoods.
                    if (Valid(x + xx, y + yy))
                    {
                        yield return GetIndex(x + xx, y + yy);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each height to the root mean square of heights in the square around it, itself
    /// included. Heights 1, 1, 1, 3 give sqrt(12 / 4) ≈ 1.73. lookupSize must be at least 1, or the
    /// neighbourhood is empty and there is nothing to average.
    /// </summary>
    public void SmoothHeights(int lookupSize)
    {
        // Reading from the snapshot keeps already-smoothed tiles from feeding into tiles processed
        // later.
        WorldMapData temp = new WorldMapData(this);
        for (var i = 0; i < this.tiles.Length; ++i)
        {
            this.tiles[i].height = Mathf.Sqrt(
                temp.TilesAround(temp.GetX(i), temp.GetY(i), lookupSize)
                    .Average(t => t.height * t.height)
            );
        }
    }

    /// <summary>
    /// Flood-fills connected regions of the given ground type, with diagonal neighbours counting as
    /// connected, and returns one index list per region. Regions appear in order of their lowest
    /// index, and each matching tile belongs to exactly one region.
    /// </summary>
    public List<List<int>> GetIndicesGroups(GroundType groundType)
    {
        var groups = new List<List<int>>();
        
        for (var i = 0; i < this.tiles.Length; ++i)
        {
            // Tiles of another type, or already placed in a region, start no new fill.
            if (this.tiles[i].groundType != groundType || groups.Where(gr => gr.Contains(i)).Any())
            {
                continue;
            }
            
            var indicesToCheck = new List<int>();
            var groupIndices = new List<int>();
            var nextIndices = new List<int>();

            indicesToCheck.Add(i);

            while (indicesToCheck.Count != 0)
            {
                nextIndices = new List<int>();
                foreach (var index in indicesToCheck)
                {
                    foreach(var tIndex in this.IndicesAround(GetX(index), GetY(index), 1))
                    {
                        // The three checks add each index once; IndicesAround also returns the
                        // centre, which is rejected here because it is in the current frontier.
                        if (this.tiles[tIndex].groundType == groundType
                            && !groupIndices.Contains(tIndex)
                            && !indicesToCheck.Contains(tIndex)
                            && !nextIndices.Contains(tIndex)
                        )
                        {
                            nextIndices.Add(tIndex);
                        }
                    }
                    
                    // A tile joins the region only after its neighbours have been queued.
                    groupIndices.Add(index);
                }
                
                // The next layer becomes the frontier; the fill ends once a layer finds no new
                // tiles.
                indicesToCheck = nextIndices;
            }
            
            groups.Add(groupIndices);
        }

        return groups;
    }

    /// <summary>
    /// Sets every tile of the type to the same height, whether or not it is connected.
    /// </summary>
    public void Equalize(GroundType groundType, float height)
    {
        foreach(var tile in this.tiles)
        {
            if (tile.groundType == groundType)
            {
                tile.height = height;
            }
        }
    }
    
    /// <summary>
    /// Flattens each connected region separately, so separate lakes can end at different levels.
    /// </summary>
    public void Equalize(GroundType groundType)
    {
        var groups = this.GetIndicesGroups(groundType);

        foreach (var group in groups)
        {
            Equalize(group);
        }
    }

    /// <summary>
    /// Sets every tile in the set to the lowest height among the tiles around it that are outside
    /// the set. A two-tile pool bordered by heights 0.8, 0.5 and 1.2 becomes 0.5. If every
    /// surrounding tile is inside the set, all stay at float.MaxValue. The sequence is enumerated
    /// three times.
    /// </summary>
    public void Equalize(IEnumerable<int> indices)
    {
        var minimumHeight = float.MaxValue;

        foreach (var index in indices)
        {
            // Raising members to float.MaxValue first keeps them out of the minimum, because
            // IndicesAround also returns set members.
            this.tiles[index].height = float.MaxValue;
        }

        foreach (var index in indices)
        {
            foreach (var tIndex in this.IndicesAround(GetX(index), GetY(index), 1))
            {
                minimumHeight = Mathf.Min(minimumHeight, this.tiles[tIndex].height);
            }
        }

        foreach (var index in indices)
        {
            this.tiles[index].height = minimumHeight;
        }
    }

    /// <summary>
    /// Clears all trees, then puts a tree on each GRASS or DIRT tile without a rock whose Perlin
    /// value, sampled at a new random offset on each call, reaches noiseThreshold and with no SEA
    /// in the 5x5 square around it.
    /// </summary>
    public void AddTrees(float noiseScale, float noiseThreshold)
    {
        var noiseOffset = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value) * 10000;

        for (int i = 0; i < this.tiles.Length; ++i)
        {
            this.tiles[i].tree = null;
            
            if (this.tiles[i].rock != null)
            {
                continue;
            }

            if (this.tiles[i].groundType != GroundType.GRASS
                && this.tiles[i].groundType != GroundType.DIRT)
            {
                continue;
            }

            var x = GetX(i);
            var y = GetY(i);
            var value = Mathf.PerlinNoise(noiseOffset.x + x * noiseScale
                , noiseOffset.y + y * noiseScale);

            if (value < noiseThreshold)
            {
                continue;
            }
            
            // Checked last because it scans 25 tiles, more work than the earlier tests.
            if (this.TilesAround(x, y, 2)
                .Where(t => t.groundType == GroundType.SEA)
                .Any()
            )
            {
                continue;
            }

            this.tiles[i].tree = new WorldMapDataTile.PropInfo();
        }
    }

    /// <summary>
    /// True when no tree or SAND lies within the 7x7 square and some SEA lies within the 13x13
    /// square; AddLightHouses applies the same test inline.
    /// </summary>
    private bool TreeCriteria(int i)
    {
        return !this.TilesAround(GetX(i), GetY(i), 3)
            .Where(t => t.tree != null || t.groundType == GroundType.SAND)
            .Any()
            && this.TilesAround(GetX(i), GetY(i), 6)
                .Where(t => t.groundType == GroundType.SEA)
                .Any();
    }
    
    /// <summary>
    /// Like AddTrees, but for STONE or DIRT tiles without a tree, with no distance check to the
    /// sea.
    /// </summary>
    public void AddRocks(float noiseScale, float noiseThreshold)
    {
        var noiseOffset = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value) * 10000;

        for (int i = 0; i < this.tiles.Length; ++i)
        {
            this.tiles[i].rock = null;

            if (this.tiles[i].tree != null)
            {
                continue;
            }

            if (this.tiles[i].groundType != GroundType.STONE
                && this.tiles[i].groundType != GroundType.DIRT)
            {
                continue;
            }

            var x = GetX(i);
            var y = GetY(i);
            var value = Mathf.PerlinNoise(noiseOffset.x + x * noiseScale, noiseOffset.y + y * noiseScale);

            if (value < noiseThreshold)
            {
                continue;
            }

            this.tiles[i].rock = new WorldMapDataTile.PropInfo();
        }
    }

    /// <summary>
    /// Clears all boats, then in each connected sea region chooses boatCount tiles through the
    /// Random extension. A candidate has no land within a circle of radius tilesFromCoastMin but
    /// has land within tilesFromCoastMax. With 2 and 4, water 3 tiles from shore qualifies and
    /// water 1 tile away does not.
    /// </summary>
    public void AddBoats(int boatCount, int tilesFromCoastMin, int tilesFromCoastMax)
    {
        foreach (var t in tiles)
        {
            t.boat = null;
        }
        
        var seaGroups = this.GetIndicesGroups(GroundType.SEA);

        foreach (var group in seaGroups)
        {
            foreach (var i in group
                .Where(i => !this.TilesAround(GetX(i), GetY(i), tilesFromCoastMin, true)
                        .Where(t => t.groundType != GroundType.SEA)
                        .Any()
                    &&
                    this.TilesAround(GetX(i), GetY(i), tilesFromCoastMax, true)
                        .Where(t => t.groundType != GroundType.SEA)
                        .Any()
                )
                .Random(boatCount)
            )
            {
                tiles[i].boat = new WorldMapDataTile.PropInfo();
                // The 2D vector becomes a direction on the XZ plane, so the boat gets a random
                // heading around the up axis.
                var direction = UnityEngine.Random.insideUnitCircle;
                tiles[i].boat.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y), Vector3.up);
            }
        }
    }

    /// <summary>
    /// In each grass region chooses lightHouseCount tiles that pass the TreeCriteria test. Each
    /// chosen tile loses its tree, gets a random heading, and the disc of radius 3 around it turns
    /// to STONE.
    /// </summary>
    public void AddLightHouses(int lightHouseCount)
    {
        var grassGroups = this.GetIndicesGroups(GroundType.GRASS);

        foreach (var group in grassGroups)
        {
            foreach (var i in group
                .Where(i => !this.TilesAround(GetX(i), GetY(i), 3)
                               .Where(t => t.tree != null || t.groundType == GroundType.SAND)
                               .Any()
                             &&
                             this.TilesAround(GetX(i), GetY(i), 6)
                                 .Where(t => t.groundType == GroundType.SEA)
                                 .Any()
                )
                .Random(lightHouseCount)
            )
            {
                tiles[i].lightHouse = new WorldMapDataTile.PropInfo();
                tiles[i].tree = null;
                var direction = UnityEngine.Random.insideUnitCircle;
                tiles[i].lightHouse.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y), Vector3.up);
                
                // The radial disc of radius 3 covers 29 interior cells: (2, 2) is inside because 8
                // <= 9, and (3, 1) is outside because 10 > 9.
                foreach (var tileNextToLighthouse in this.TilesAround(GetX(i), GetY(i), 3, true))
                {
                    tileNextToLighthouse.groundType = GroundType.STONE;
                }
            }
        }
    }
    
    /// <summary>
    /// One growth-only automaton step: a tile takes automataType when more than 4 of the up to 9
    /// cells in its 3x3 square, itself included, held it in the snapshot. Corner tiles see only 4
    /// cells, so they never convert unless they already have the type.
    /// </summary>
    public void AutomataOn(GroundType automataType)
    {
        WorldMapData temp = new WorldMapData(this);
        for (int i = 0; i < temp.tiles.Length; ++i)
        {
            if (temp.TilesAround(temp.GetX(i), temp.GetY(i), 1)
                .Where(t => t.groundType == automataType)
                .Count() > 4
            )
            {
                this.tiles[i].groundType = automataType;
            }
        }
    }

    /// <summary>
    /// Same majority rule for trees, but tiles without a majority lose their tree. Every surviving
    /// tree is a new PropInfo, so its scale and rnd are drawn again. Ground type and rocks are not
    /// considered.
    /// </summary>
    public void AutomataOnTrees()
    {
        WorldMapData temp = new WorldMapData(this);
        for (int i = 0; i < temp.tiles.Length; ++i)
        {
            this.tiles[i].tree = temp.TilesAround(temp.GetX(i), temp.GetY(i), 1)
                .Where(t => t.tree != null)
                .Count() > 4
                    ? new WorldMapDataTile.PropInfo()
                    : null;
        }
    }

    /// <summary>
    /// Same majority rule for rocks: tiles with more than 4 rocks in their 3x3 square get a new
    /// rock, and all other tiles lose theirs.
    /// </summary>
    public void AutomataOnRocks()
    {
        WorldMapData temp = new WorldMapData(this);
        for (int i = 0; i < temp.tiles.Length; ++i)
        {
            this.tiles[i].rock = temp.TilesAround(temp.GetX(i), temp.GetY(i), 1)
                .Where(t => t.rock != null)
                .Count() > 4
                    ? new WorldMapDataTile.PropInfo()
                    : null;
        }
    }

    /// <summary>
    /// Overwrites every height with GroundTypeHelper.ToHeight of the tile's type times 0.5 + noise.
    /// Base 2 with noise 0.25 gives 1.5.
    /// </summary>
    public void SetHeight(float noiseScale)
    {
        var noiseOffset = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value) * 1000;
        for (int i = 0; i < this.tiles.Length; ++i)
        {
            var x = GetX(i) * noiseScale;
            var y = GetY(i) * noiseScale;
            var perlin = Mathf.PerlinNoise(noiseOffset.x + x, noiseOffset.y + y);
            this.tiles[i].height = GroundTypeHelper.ToHeight(tiles[i].groundType) * (0.5f + perlin);
        }
    }

    /// <summary>
    /// No bounds check: with width 10, (3, 2) maps to 23, and x beyond the width wraps into the
    /// next row.
    /// </summary>
    public int GetIndex(int x, int y)
    {
        return x + y * this.width;
    }

    public WorldMapDataTile GetTile(int x, int y)
    {
        return this.tiles[this.GetIndex(x, y)];
    }
    
    /// <summary>
    /// With width 10, index 23 gives x = 3.
    /// </summary>
    public int GetX(int index)
    {
        return index % this.width;
    }

    /// <summary>
    /// With width 10, index 23 gives (23 - 3) / 10 = 2.
    /// </summary>
    public int GetY(int index)
    {
        return (index - this.GetX(index)) / this.width;
    }

    public bool ValidX(int x)
    {
        return x >= 0 && x < this.width;
    }

    public bool ValidY(int y)
    {
        return y >= 0 && y < this.height;
    }

    public bool ValidIndex(int index)
    {
        return index >= 0 && index < this.width * this.height;
    }
    
    public bool Valid(int x, int y)
    {
        return ValidX(x) && ValidY(y);
    }
}
