/*
 * Checks WorldMapData directly on small maps built from character rows. It covers random and noise
 * maps, eight-connected grouping of a ground type, neighbour indices, levelling groups to their
 * rim height, the cellular automaton step, and boat and lighthouse placement. Tiles are indexed
 * row by row, as x + y * width, through GetX and GetY.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// WorldMapData for callers, and the rules the generators rest on.
/// </summary>
public class MapDataTests
{
    /// <summary>
    /// A map from rows of characters: '~' sea, '.' sand, ',' grass, '^' stone.
    /// </summary>
    static WorldMapData Map(params string[] rows)
    {
        WorldMapData map = WorldMapData.Blank(rows[0].Length, rows.Length);
        for (int i = 0; i < map.tiles.Length; i++)
        {
            // A character's position in the string is cast to GroundType, so the string's order
            // must match the enum's, and a character missing from it gives -1.
            map.tiles[i].groundType = (GroundType)"~.:,^*".IndexOf(rows[map.GetY(i)][map.GetX(i)]);
        }
        return map;
    }

    [Fact]
    public void RandomizedDrawsTypesByTheirSpawnWeight()
    {
        WorldMapData map = WorldMapData.Randomized(100, 100);

        float total = GroundTypeHelper.All().Sum(type => type.ToSpawnChance());
        foreach (GroundType type in GroundTypeHelper.All())
        {
            // There are 10,000 tiles, and each type's share must be within 0.02 of its weight over
            // the sum of all weights.
            float share = map.tiles.Count(t => t.groundType == type) / 10000f;
            Assert.InRange(share, type.ToSpawnChance() / total - 0.02f, type.ToSpawnChance() / total + 0.02f);
        }
        Assert.All(map.tiles, t => Assert.InRange(t.height, 0f, 2f));
    }

    [Fact]
    public void CloudIsNoiseOverSea()
    {
        WorldMapData map = WorldMapData.Cloud(50, 40);

        Assert.All(map.tiles, t => Assert.Equal(GroundType.SEA, t.groundType));
        Assert.All(map.tiles, t => Assert.InRange(t.height, 0f, 1f));
        // More than 1000 distinct heights among 2000 tiles rules out a flat map.
        Assert.True(map.tiles.Select(t => t.height).Distinct().Count() > 1000);
    }

    [Fact]
    public void IndicesGroupsAreEightConnected()
    {
        WorldMapData map = Map(
            "~^^^~",
            "^~^^~",
            "^^^^^",
            "~~^~^");

        List<List<int>> groups = map.GetIndicesGroups(GroundType.SEA);

        // Sea at 0 and 6 touches only diagonally yet forms one group; 18 is cut off from 15 and 16
        // by the stone at 17.
        Assert.Equal(new[] { new[] { 0, 6 }, new[] { 4, 9 }, new[] { 15, 16 }, new[] { 18 } },
            groups.Select(g => g.OrderBy(i => i).ToArray()));
        // With the flag set, (2, 1) gives itself, index 7, and its four edge neighbours; without
        // it, the corner (0, 0) gives its 3-by-3 block clipped to the grid.
        Assert.Equal(new[] { 2, 6, 7, 8, 12 }, map.IndicesAround(2, 1, 1, true).OrderBy(i => i));
        Assert.Equal(new[] { 0, 1, 5, 6 }, map.IndicesAround(0, 0, 1).OrderBy(i => i));
    }

    [Fact]
    public void EqualizeLowersEachGroupToItsRim()
    {
        WorldMapData map = Map(
            "~^^^",
            "^^^~");
        for (int i = 0; i < map.tiles.Length; i++)
        {
            map.tiles[i].height = i;
        }

        map.Equalize(GroundType.SEA);

        // Heights equal indices, so sea tile 0 takes the lowest of neighbours 1, 4 and 5, which is
        // 1, and tile 7 takes the lowest of 2, 3 and 6, which is 2; stone is untouched.
        Assert.Equal(1f, map.tiles[0].height);
        Assert.Equal(2f, map.tiles[7].height);
        Assert.Equal(5f, map.tiles[5].height);

        // Given a height, every stone tile takes it instead of its rim, and the sea keeps 1 and 2.
        map.Equalize(GroundType.STONE, -3f);
        Assert.Equal(new[] { 1f, -3f, -3f, -3f, -3f, -3f, -3f, 2f }, map.tiles.Select(t => t.height));
    }

    [Fact]
    public void AutomataTakesATypeWithMoreThanFourOfNineAndNeverLosesOne()
    {
        WorldMapData map = Map(
            "^^^~~",
            "^~^~~",
            "~~~~^");

        // Sea at (1, 1) sees five stone tiles in its 3-by-3 and becomes stone, while the lone
        // stone at (4, 2) sees one of four and stays stone.
        map.AutomataOn(GroundType.STONE);

        Assert.Equal(Map(
            "^^^~~",
            "^^^~~",
            "~~~~^").tiles.Select(t => t.groundType), map.tiles.Select(t => t.groundType));
    }

    [Fact]
    public void BoatsGoUpToTheCountInEachSeaBodyAwayFromTheCoast()
    {
        WorldMapData map = Map(
            "~~~~~~~~^~~~~~~~",
            "~~~~~~~~^~~~~~~~",
            "~~~~~~~~^~~~~~~~",
            "~~~~~~~~^~~~~~~~",
            "~~~~~~~~^~~~~~~~",
            "~~~~~~~~^~~~~~~~");

        // The stone column at x = 8 splits the sea in two, and with these arguments each body gets
        // three boats, 3 or 4 columns from the stone.
        map.AddBoats(3, 2, 4);

        for (int x = 0; x < 16; x += 8)
        {
            List<int> boats = Enumerable.Range(0, map.tiles.Length)
                .Where(i => map.tiles[i].boat != null && map.GetX(i) >= x && map.GetX(i) < x + 8).ToList();
            Assert.Equal(3, boats.Count);
            Assert.All(boats, i => Assert.InRange(System.Math.Abs(map.GetX(i) - 8), 3, 4));
        }
    }

    [Fact]
    public void LighthousesStandInlandOfTheSandOnStone()
    {
        WorldMapData map = Map(
            "~.,,,,,,,,,,",
            "~.,,,,,,,,,,",
            "~.,,,,,,,,,,");

        map.AddLightHouses(2);

        int[] lighthouses = Enumerable.Range(0, map.tiles.Length).Where(i => map.tiles[i].lightHouse != null).ToArray();
        Assert.Equal(2, lighthouses.Length);
        Assert.All(lighthouses, i => Assert.InRange(map.GetX(i), 5, 6));
        // Each lighthouse lies at x 5 or 6, and the grass three columns west of it has turned to
        // stone, while the sand column stays sand.
        Assert.All(lighthouses, i => Assert.Equal(GroundType.STONE, map.tiles[i - 3].groundType));
        Assert.Equal(GroundType.SAND, map.GetTile(1, 1).groundType);
    }
}
