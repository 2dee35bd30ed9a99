/*
 * Drives the example scene in 0.1 s frames and reads the fog mesh, 41 vertices wide, to check how
 * dissolvers clear it and how floating labels move, fade and remove themselves. Alpha rises
 * linearly with distance from a dissolver, is fully opaque beyond its radius, and the effects of
 * several dissolvers multiply.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fog of war that dissolvers clear, and floating labels, in the example's scene run by frames.
/// </summary>
public class FogAndFloaterTests
{
    const float Frame = 0.1f;

    FogOfWar fog;
    FogDissolver dissolver;

    /// <summary>
    /// Each test starts from a reset host with one dissolver of radius 10, and three frames let the
    /// mesh settle first.
    /// </summary>
    public FogAndFloaterTests()
    {
        Host.Reset();
        dissolver = Program.AddFogOfWar(41);
        fog = Hierarchy.GetComponentWithTag<FogOfWar>();
        dissolver.radius = 10;
        Run(3);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(Frame);
        }
    }

    /// <summary>
    /// The alpha of the fog mesh's vertex at (x, z).
    /// </summary>
    float Alpha(int x, int z)
    {
        // Vertices are stored row by row, so (x, z) sits at x + z * 41.
        return fog.GetComponent<MeshFilter>().mesh.colors[x + z * 41].a;
    }

    float Height(int x, int z)
    {
        return fog.GetComponent<MeshFilter>().mesh.vertices[x + z * 41].y;
    }

    [Fact]
    public void DissolverClearsTheFogAroundItWhereverItGoes()
    {
        Assert.Equal(0f, Alpha(20, 20), 4);
        Assert.Equal(0f, Height(20, 20), 4);
        // Five units away at radius 10 gives 5 / 10 = 0.5; eleven units is past the radius, so the
        // fog is opaque and raised to 1.5.
        Assert.Equal(.5f, Alpha(25, 20), 4);
        Assert.Equal(1f, Alpha(31, 20));
        Assert.Equal(1.5f, Height(31, 20));

        dissolver.transform.position += new Vector3(8, 0, 0);
        Run(2);
        // After moving 8 along x, the old spot is 16 away and opaque, the new centre is clear, and
        // the old centre, 8 away, gives 8 / 10 = 0.8.
        Assert.Equal(1f, Alpha(20 - 8, 20));
        Assert.Equal(0f, Alpha(28, 20), 4);
        Assert.Equal(.8f, Alpha(20, 20), 4);

        dissolver.radius = 16;
        Run(2);
        // The same 8 units under the larger radius give 8 / 16 = 0.5.
        Assert.Equal(.5f, Alpha(20, 20), 4);

        Object.Destroy(dissolver.gameObject);
        Run(2);
        Assert.Equal(1f, Alpha(28, 20));
    }

    [Fact]
    public void DissolversMultiplyWithinTheOverallStrength()
    {
        GameObject second = new GameObject("Second");
        second.transform.position = new Vector3(30, 0, 20);
        FogDissolver other = second.AddComponent<FogDissolver>();
        other.radius = 10;
        Run(2);
        // Point (25, 20) is 5 from both dissolvers, so 0.5 * 0.5 = 0.25.
        Assert.Equal(.25f, Alpha(25, 20), 4);

        dissolver.enabled = false;
        fog.RequestRecalculation();
        Run(1);
        // Only the second dissolver counts now, and (20, 20) is 10 from it, so it is fully opaque.
        Assert.Equal(.5f, Alpha(25, 20), 4);
        Assert.Equal(1f, Alpha(20, 20));

        other.intensity = .4f;
        fog.overallDissolveStrength = .5f;
        Run(2);
        // At the second dissolver's centre the expected 0.8 equals 1 - 0.4 * 0.5.
        Assert.Equal(.8f, Alpha(30, 20), 4);
    }

    [Fact]
    public void FloaterDriftsFadesAndGoesAfterItsTimer()
    {
        Program.AddCameraAndStyles(new Vector3(20, 50, 20));
        GUIStyleAsset named = GameObject.FindWithTag("GUIStyleAssets").GetComponentsInChildren<GUIStyleAsset>().Single();
        named.guiStyle.fontSize = 20;

        Floater floater = Floater.Show(new Vector3(30, 0, 20), "hello");
        Assert.Equal(20, floater.guiStyle.fontSize);
        // Show copies the named style rather than sharing it, and the copy keeps size 20.
        Assert.NotSame(named.guiStyle, floater.guiStyle);
        Run(1);
        GUIRecord first = Host.drawn.Single(d => d.kind == "GUI.Label");
        // The 50 by 20 label is centred horizontally on 410 and sits half its height plus 5 above
        // 300; one 0.1 s frame leaves alpha at 0.9.
        Assert.Equal(new[] { 410f - 25f, 300f - 10f - 5f, 50f, 20f }, new[] { first.rect.x, first.rect.y, first.rect.width, first.rect.height });
        Assert.Equal(.9f, first.alpha, 4);

        Run(5);
        GUIRecord later = Host.drawn.Single(d => d.kind == "GUI.Label");
        // Five more frames (0.5 s) lift it by 25 and drop alpha to 0.4, which is 50 units and 1
        // alpha per second.
        Assert.Equal(first.rect.y - 25f, later.rect.y, 3);
        Assert.Equal(.4f, later.alpha, 4);

        Run(5);
        // By 1.1 s the label is no longer drawn and the component has been removed.
        Assert.DoesNotContain(Host.drawn, d => d.kind == "GUI.Label");
        Assert.Null(floater.gameObject.GetComponent<Floater>());
        // An unknown style name falls back to font size 12.
        Assert.Equal(12, Floater.Show(Vector3.zero, "plain", "missing").guiStyle.fontSize);
    }

    [Fact]
    public void StylesNeedTheTaggedObject()
    {
        // The constructor adds no tagged styles object, so the lookup yields null.
        Assert.Null(GUIStyleAssets.Get("default"));
    }
}
