// The host's part, as Unity would do it: builds the scene, runs frames through the stand-in's
// Host.Frame and prints what is drawn, the map, the fog and a floating label.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Time.time grows by exactly this in each Host.Frame, so 30 frames make one second; the
    /// printed timestamps count these steps, not wall time.
    /// </summary>
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        // A missing kind becomes the empty string, which BuildWorld rejects, so running with no
        // arguments prints the usage.
        string kind = args.Length > 0 ? args[0] : "";
        WorldMapDataProcessor processor = BuildWorld(kind, args.Length > 1 ? args[1] : "seed");
        if (processor == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- <cellular|diamond|null> <seed>");
            return 1;
        }
        // Size given to the fog grid and used to centre the camera and the dissolver; integer
        // halving puts the centre at 49 for 99 and at 50 for 100.
        int mapSize = kind == "cellular" ? 100 : kind == "diamond" ? 17 : 99;
        FogDissolver dissolver = AddFogOfWar(mapSize);
        AddCameraAndStyles(new Vector3(mapSize / 2, 100, mapSize / 2));

        string status = null;
        // Host.Frame calls Start on every new behaviour before any Update, so WorldMapGenerator
        // has initiated the processor before its first step; each later frame runs a step when the
        // processor allows one.
        while (!processor.IsDone())
        {
            Host.Frame(FrameTime);
            // First throws when no GUILayout.Label was drawn; WorldMapGenerator.OnGUI draws its
            // status in every frame, and drawn is cleared at the start of each frame.
            string label = Host.drawn.First(d => d.kind == "GUILayout.Label").text;
            // Only changes print, so a status held over many frames appears once.
            if (label != status)
            {
                status = label;
                Console.WriteLine(string.Format("[{0:F2} s] {1}", Time.time, status.Replace("\n", " | ")));
            }
        }
        PrintMap(processor.Current);

        if (kind == "diamond")
        {
            // One idle frame first, so Host.drawn holds the buttons drawn before any press.
            Host.Frame(FrameTime);
            PrintButtons("Effects menu");
            Console.WriteLine("Pressing \"All effects\":");
            // The second argument makes the first button drawn with that text return true during
            // this frame's OnGUI.
            Host.Frame(FrameTime, "All effects");
            Console.WriteLine("Pressing \"Effect_FlatOcean\":");
            Host.Frame(FrameTime, "Effect_FlatOcean");
            // An idle frame after the presses, so the printed buttons show their effect.
            Host.Frame(FrameTime);
            PrintButtons("Effects menu after that");
        }

        Console.WriteLine("Fog alpha along the row through the dissolver, a digit a vertex (9 is full fog):");
        PrintFogRow(mapSize);
        // For a map of 100 the dissolver moves from x 50 to x 70, while PrintFogRow reads the same
        // row before and after.
        dissolver.transform.position += new Vector3(20, 0, 0);
        // One frame for MatrixProperties to see the move, one for FogOfWar to recalculate.
        Host.Frame(FrameTime);
        Host.Frame(FrameTime);
        Console.WriteLine("After moving the dissolver 20 units along x:");
        PrintFogRow(mapSize);

        Vector3 centre = new Vector3(mapSize / 2, 0, mapSize / 2);
        Console.WriteLine("Floater.Show at the map's centre with the last status:");
        Floater.Show(centre, status);
        // There is no end test here: the loop stops only in a frame that draws no GUI.Label, so it
        // depends on the floater going away.
        for (int frame = 0; ; frame++)
        {
            Host.Frame(FrameTime);
            GUIRecord shown = Host.drawn.FirstOrDefault(d => d.kind == "GUI.Label");
            if (shown == null)
            {
                Console.WriteLine(string.Format("[{0:F2} s] the floater is gone", Time.time));
                break;
            }
            // Every sixth frame, which is every 0.2 s at 30 frames a second.
            if (frame % 6 == 0)
            {
                Console.WriteLine(string.Format("[{0:F2} s] \"{1}\" at {2}, alpha {3:F2}", Time.time, shown.text.Replace("\n", " | "), shown.rect, shown.alpha));
            }
        }
        Console.WriteLine("Floater.Show with the style \"missing\", which no GUIStyleAsset has:");
        Floater.Show(centre, "plain", "missing");
        Host.Frame(FrameTime);
        // First throws if this frame drew no GUI.Label.
        GUIRecord plain = Host.drawn.First(d => d.kind == "GUI.Label");
        Console.WriteLine(string.Format("\"{0}\" at {1}, alpha {2:F2}", plain.text, plain.rect, plain.alpha));
        return 0;
    }

    /// <summary>
    /// The GameObject "World" with the processor of that kind and the start; null for an unknown kind.
    /// </summary>
    public static WorldMapDataProcessor BuildWorld(string kind, string seed)
    {
        // Making a GameObject adds it to Host.scene, so it takes part in the next Host.Frame.
        GameObject world = new GameObject("World");
        WorldMapDataProcessor processor;
        switch (kind)
        {
            case "cellular":
                processor = world.AddComponent<CellularAutomataProcessor>();
                processor.iterations = 29;
                break;
            case "diamond":
                processor = AddDiamond(world);
                break;
            case "null":
                processor = world.AddComponent<NullProcessor>();
                processor.iterations = 3;
                break;
            default:
                return null;
        }
        // The generator looks up its processor with GetComponent in Start, which finds the one
        // added above, the only processor on World; the seed goes to Initiate.
        world.AddComponent<WorldMapGenerator>().seed = seed;
        return processor;
    }

    public static void AddCameraAndStyles(Vector3 cameraPosition)
    {
        // Camera.main finds the camera by the tag MainCamera.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = cameraPosition;
        // The tag is the class name, which Hierarchy.GetComponentWithTag<GUIStyleAssets> searches
        // for.
        GameObject styles = new GameObject("Styles") { tag = "GUIStyleAssets" };
        styles.AddComponent<GUIStyleAssets>();
        // The only style asset is a child named default that holds a plain 12-point GUIStyle; Main
        // later asks for a style named missing, which no child has.
        GameObject defaultStyle = new GameObject("default");
        defaultStyle.transform.parent = styles.transform;
        defaultStyle.AddComponent<GUIStyleAsset>().guiStyle = new GUIStyle();
    }

    static WorldMapDataProcessor AddDiamond(GameObject world)
    {
        HeightColoring coloring = world.AddComponent<HeightColoring>();
        coloring.grassPercentage = 30;
        coloring.dirtPercentage = 60;
        coloring.lavaPercentage = 90;
        // EffectManager starts disabled, and Host.Frame skips Start, Update and OnGUI for disabled
        // behaviours until one is enabled.
        world.AddComponent<EffectManager>().enabled = false;
        // A child of World, so World's GetComponentsInChildren finds FlatOcean after World's own
        // components.
        GameObject effect = new GameObject("Effect");
        effect.transform.parent = world.transform;
        effect.AddComponent<FlatOcean>();

        MidpointDiamondProcessor diamond = world.AddComponent<MidpointDiamondProcessor>();
        diamond.mapPowerSize = 4;
        diamond.iterations = 5;
        diamond.startCornerHeight = new Vector2(-2, 10);
        diamond.diamondRandomizer = new DiamondBehaviour { randomizer = DiamondRandomizer.PerSquare, range = new Vector2(-2, 3) };
        diamond.midpointRandomizer = new DiamondBehaviour { randomizer = DiamondRandomizer.PerIteration, range = new Vector2(-2, 2) };
        diamond.diamondDecreaser = new DiamondBehaviour { randomizer = DiamondRandomizer.Fixed, range = new Vector2(0.5f, 0.7f) };
        diamond.midPointDecreaser = new DiamondBehaviour { randomizer = DiamondRandomizer.Fixed, range = new Vector2(0.5f, 0.7f) };
        return diamond;
    }

    public static FogDissolver AddFogOfWar(int mapSize)
    {
        // Tagged with its class name for Hierarchy.GetComponentWithTag; PrintFogRow finds it by
        // this tag too.
        GameObject fog = new GameObject("FogOfWar") { tag = "FogOfWar" };
        FogOfWar fogOfWar = fog.AddComponent<FogOfWar>();
        fogOfWar.w = mapSize;
        fogOfWar.h = mapSize;
        fogOfWar.curve = AnimationCurve.Linear(0, 0, 1, 1);
        GameObject dissolverObject = new GameObject("Dissolver");
        // Starts at the map's centre, on the row that PrintFogRow prints.
        dissolverObject.transform.position = new Vector3(mapSize / 2, 0, mapSize / 2);
        FogDissolver dissolver = dissolverObject.AddComponent<FogDissolver>();
        dissolver.radius = 15;
        return dissolver;
    }

    static void PrintMap(WorldMapData map)
    {
        Console.WriteLine("Map (" + map.width + " by " + map.height + "): ~ sea, . sand, : dirt, \" grass, ^ stone, * lava; T tree, R rock, B boat, L lighthouse");
        for (int y = 0; y < map.height; y++)
        {
            // One console line for each row, with x increasing from left to right.
            Console.WriteLine(new string(Enumerable.Range(0, map.width).Select(x => Symbol(map.GetTile(x, y))).ToArray()));
        }
        foreach (GroundType type in GroundTypeHelper.All())
        {
            // Counts over map.tiles, one line for each type that GroundTypeHelper.All returns.
            Console.WriteLine(type + ": " + map.tiles.Count(t => t.groundType == type) + " tiles");
        }
    }

    static char Symbol(WorldMapDataTile tile)
    {
        // Objects on a tile win over its ground, in this order: lighthouse, boat, rock, tree.
        if (tile.lightHouse != null) return 'L';
        if (tile.boat != null) return 'B';
        if (tile.rock != null) return 'R';
        if (tile.tree != null) return 'T';
        // This needs groundType to be 0 to 5; 0 gives '~' and 5 gives '*'.
        return "~.:\"^*"[(int)tile.groundType];
    }

    static void PrintButtons(string title)
    {
        // Buttons in the order they were drawn in the last frame.
        string[] buttons = Host.drawn.Where(d => d.kind == "GUILayout.Button").Select(d => "[" + d.text + "]").ToArray();
        Console.WriteLine(title + ": " + (buttons.Length == 0 ? "no buttons" : string.Join(" ", buttons)));
    }

    static void PrintFogRow(int mapSize)
    {
        Color[] colors = GameObject.FindWithTag("FogOfWar").GetComponent<MeshFilter>().mesh.colors;
        // Vertices are read as rows of mapSize, at index x + row * mapSize; for a map of 100 the
        // middle row starts at 5000.
        int row = mapSize / 2;
        // Alpha from 0 to 1 becomes a digit from 0 to 9; Math.Round rounds halves to even, so 0.5
        // gives 4.5 and then 4, and 1 gives 9.
        Console.WriteLine(new string(Enumerable.Range(0, mapSize).Select(x => (char)('0' + (int)Math.Round(colors[x + row * mapSize].a * 9))).ToArray()));
    }
}
