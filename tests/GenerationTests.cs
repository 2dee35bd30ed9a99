/*
 * Builds worlds through Program.BuildWorld for the cellular, diamond and null kinds and steps the
 * shared Host frame by frame. The tests check the finished map, the status label, the rest between
 * iterations, repeatability per seed and the effects menu. Every test resets Host first, because
 * it holds the scene and the record of what was drawn, and that shared static state is also why
 * parallel runs are switched off below.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs through the start, in the example's scene run by frames. The seed's hash differs from
/// process to process, so each test asserts what holds for every seed.
/// </summary>
public class GenerationTests
{
    public GenerationTests()
    {
        Host.Reset();
    }

    /// <summary>
    /// Steps 0.1 s frames until the processor reports done, capped at 1000 frames, and fails rather
    /// than return an unfinished map.
    /// </summary>
    internal static WorldMapDataProcessor RunToDone(string kind, string seed = "test")
    {
        WorldMapDataProcessor processor = Program.BuildWorld(kind, seed);
        for (int frame = 0; frame < 1000 && !processor.IsDone(); frame++)
        {
            Host.Frame(0.1f);
        }
        Assert.True(processor.IsDone());
        return processor;
    }

    [Fact]
    public void CellularBuildsAVolcanicIslandToDone()
    {
        WorldMapData map = RunToDone("cellular").Current;

        // The status is drawn as exactly one GUILayout label.
        Assert.EndsWith("Status: Done!", Host.drawn.Single(d => d.kind == "GUILayout.Label").text);
        // Every ground type appears, boats sit only on sea and lighthouses only on stone.
        Assert.All(GroundTypeHelper.All(), type => Assert.Contains(map.tiles, t => t.groundType == type));
        Assert.Contains(map.tiles, t => t.tree != null);
        Assert.Contains(map.tiles, t => t.boat != null);
        Assert.All(map.tiles.Where(t => t.boat != null), t => Assert.Equal(GroundType.SEA, t.groundType));
        Assert.All(map.tiles.Where(t => t.lightHouse != null), t => Assert.Equal(GroundType.STONE, t.groundType));
    }

    [Fact]
    public void DiamondColoursEveryTileByHeightThenEnablesTheEffects()
    {
        WorldMapDataProcessor processor = Program.BuildWorld("diamond", "test");
        EffectManager effects = processor.GetComponent<EffectManager>();
        HeightColoring coloring = processor.GetComponent<HeightColoring>();
        // Stops once four iterations are reported, at most 100 frames, before the effects are
        // enabled.
        for (int frame = 0; frame < 100 && !processor.GetStatus().StartsWith("4 out"); frame++)
        {
            Host.Frame(0.1f);
        }
        Assert.False(effects.enabled);
        WorldMapData levels = processor.Current;
        Assert.Equal(17, levels.width);
        Assert.True(levels.tiles.Select(t => t.height).Distinct().Count() > 200);
        // Before the last step every tile's type follows from its height through the coloring
        // component, and nothing has been placed yet.
        Assert.All(levels.tiles, t => Assert.Equal(coloring.GetGroundType(t.height), t.groundType));
        Assert.DoesNotContain(levels.tiles, t => t.tree != null || t.rock != null);

        // All dirt, so that every seed leaves room for trees.
        foreach (WorldMapDataTile tile in levels.tiles)
        {
            tile.groundType = GroundType.DIRT;
        }
        // One 0.5 s frame finishes the run, enables the effects and places trees or rocks on the
        // dirt.
        Host.Frame(0.5f);
        Assert.True(processor.IsDone());
        Assert.True(effects.enabled);
        Assert.Contains(processor.Current.tiles, t => t.tree != null || t.rock != null);
    }

    [Fact]
    public void NullKeepsAnEmptyMap()
    {
        WorldMapData map = RunToDone("null").Current;

        // The null kind leaves a 99 by 99 map of flat, empty sea.
        Assert.Equal(99, map.width);
        Assert.Equal(99, map.height);
        Assert.All(map.tiles, t => Assert.True(t.groundType == GroundType.SEA && t.height == 0 && t.tree == null && t.boat == null));
    }

    [Fact]
    public void StepsWaitForTheRestAndStopAfterTheIterations()
    {
        WorldMapDataProcessor processor = Program.BuildWorld("null", "test");
        Host.Frame(0.1f);
        Host.Frame(0.1f);
        Assert.False(processor.CanProcess());
        // After two 0.1 s frames, 0.2 s of rest has passed and no iteration has run, so the status
        // shows a dash.
        Assert.Equal(0.2f, processor.GetRestProgress(), 3);
        Assert.Equal("0 out of 3 iterations\nStatus: -", processor.GetStatus());

        for (int frame = 0; frame < 4; frame++)
        {
            Host.Frame(0.1f);
        }
        // By 0.6 s one iteration has run, and CanProcess is false again while the processor rests.
        Assert.StartsWith("1 out of 3", processor.GetStatus());
        Assert.False(processor.CanProcess());

        for (int frame = 0; frame < 20; frame++)
        {
            Host.Frame(0.1f);
        }
        Assert.StartsWith("3 out of 3", processor.GetStatus());
        // After all three iterations processing stays off.
        Assert.False(processor.CanProcess());
    }

    [Fact]
    public void OneSeedGivesOneMapWithinAProcess()
    {
        // Host is reset between runs so each build starts from an empty scene; the same seed
        // repeats within this process and another seed differs.
        float[] first = RunToDone("diamond", "same").Current.tiles.Select(t => t.height).ToArray();
        Host.Reset();
        float[] again = RunToDone("diamond", "same").Current.tiles.Select(t => t.height).ToArray();
        Host.Reset();
        float[] other = RunToDone("diamond", "other").Current.tiles.Select(t => t.height).ToArray();

        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
    }

    [Fact]
    public void EffectsMenuRunsAllOrOneEffect()
    {
        RunToDone("diamond");
        // Log output goes to a StringWriter so the ocean effect's lines can be counted, and the
        // finally block restores the console even if an assertion fails.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // The second argument names the button pressed in that frame, so pressing All effects
            // runs the flat ocean effect once.
            Host.Frame(0.1f, "All effects");
            Assert.Equal(new[] { "All effects", "Effect_FlatOcean" }, Host.drawn.Where(d => d.kind == "GUILayout.Button").Select(d => d.text));
            // Split leaves one more piece than there are occurrences, hence the minus one.
            Assert.Equal(1, log.ToString().Split("ocean effect").Length - 1);

            Host.Frame(0.1f, "Effect_FlatOcean");
            Host.Frame(0.1f);
            Assert.Equal(2, log.ToString().Split("ocean effect").Length - 1);
            // After the single effect runs and one more frame passes, the menu is no longer drawn.
            Assert.DoesNotContain(Host.drawn, d => d.kind == "GUILayout.Button");
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}
