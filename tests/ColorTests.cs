/*
 * Checks the fixed and randomly varied colours and heights that ground types map to, and that HSV
 * conversion round-trips while a grey reports a hue of -1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// GroundTypeHelper and HSVColor.
/// </summary>
public class ColorTests
{
    [Fact]
    public void GroundTypesGiveColoursAndHeights()
    {
        Color sea = GroundType.SEA.ToColor();
        Assert.Equal(new[] { 9f / 255f, 52f / 255f, 89f / 255f, 1f }, new[] { sea.r, sea.g, sea.b, sea.a });
        // Fifty draws, because grass colour and the random heights vary per call and every draw
        // must stay inside its band.
        for (int i = 0; i < 50; i++)
        {
            Color grass = GroundType.GRASS.ToColor();
            // Each grass channel must lie between 0.8 and 1.1 times its base of 10, 65 and 4 out
            // of 255.
            Assert.InRange(grass.r, .8f * 10f / 255f, 1.1f * 10f / 255f);
            Assert.InRange(grass.g, .8f * 65f / 255f, 1.1f * 65f / 255f);
            Assert.InRange(grass.b, .8f * 4f / 255f, 1.1f * 4f / 255f);
            Assert.InRange(GroundType.STONE.ToRandomHeight(), 2f, 6f);
            Assert.InRange(GroundType.SEA.ToRandomHeight(), -1f, 0f);
        }
        // A value outside the enum falls back to magenta, checked here by its green channel.
        Assert.Equal(Color.magenta.g, ((GroundType)99).ToColor().g);
        // All yields six types in this order, each with a fixed base height.
        Assert.Equal(new[] { -1f, .1f, 2f, 1f, 4f, 3.9f }, GroundTypeHelper.All().Select(type => type.ToHeight()));
    }

    [Fact]
    public void HsvRoundTripsAndGreyHasNoHue()
    {
        float h, s, v;
        foreach (float hue in new[] { 0f, 75f, 150f, 210f, 280f, 330f })
        {
            HSVColor.ColorToHSV(HSVColor.ColorFromHSV(hue, .6f, .8f), out h, out s, out v);
            // Hue is compared to two decimal places, saturation and value to four.
            Assert.Equal(hue, h, 2);
            Assert.Equal(.6f, s, 4);
            Assert.Equal(.8f, v, 4);
        }

        // With zero saturation the hue is undefined and comes back as -1, while value equals the
        // grey level; black gives the same hue.
        HSVColor.ColorToHSV(new Color(.5f, .5f, .5f, 1f), out h, out s, out v);
        Assert.Equal(new[] { -1f, 0f, .5f }, new[] { h, s, v });
        HSVColor.ColorToHSV(new Color(0f, 0f, 0f, 1f), out h, out s, out v);
        Assert.Equal(new[] { -1f, 0f, 0f }, new[] { h, s, v });
        Assert.Equal(.3f, HSVColor.ColorFromHSV(40f, 0f, .3f).g);
    }
}
