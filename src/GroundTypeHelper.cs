/*
 * Extension methods that map each GroundType to a display color, a random or fixed height and an
 * integer spawn weight, plus All to list the six types. Any other type gets magenta, height 0 and
 * weight 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GroundTypeHelper {
    /// <summary>
    /// Draws three fresh factors in 0.8..1.1 on every call and scales each channel of the base
    /// color by them, so tiles of one type get slightly different tints. For example, grass green
    /// 65/255 ≈ 0.255 becomes 0.20..0.28. Sea ignores the factors and always gets the same color.
    /// </summary>
    public static Color ToColor(this GroundType groundType) {
        float r = Random.Range(.8f, 1.1f);
        float g = Random.Range(.8f, 1.1f);
        float b = Random.Range(.8f, 1.1f);
        switch (groundType) {
            case GroundType.SEA:
                return new Color(9f / 255f, 52f / 255f, 89f / 255f, 1f);
            case GroundType.SAND:
                return new Color(r * 203f / 255f, g * 170f / 255f, b * 17f / 255f, 1f);
            case GroundType.DIRT:
                return new Color(r * 47f / 255f, g * 18f / 255f, b * 3f / 255f, 1f);
            case GroundType.GRASS:
                return new Color(r * 10f / 255f, g * 65f / 255f, b * 4f / 255f, 1f);
            case GroundType.STONE:
                return new Color(r * 28f / 255f, g * 24f / 255f, b * 20f / 255f, 1f);
            case GroundType.LAVA:
                return new Color(r * 98f / 255f, g * 15f / 255f, b * 6f / 255f, 1f);
            default:
                return Color.magenta;
        }
    }

    /// <summary>
    /// An unlisted type keeps min = max = 0 and returns 0. The ranges overlap; for example, stone
    /// spans 2..6 and lava 4..6.
    /// </summary>
    public static float ToRandomHeight(this GroundType groundType) {
        float min = 0, max = 0;
        switch (groundType) {
            case GroundType.SEA:
                min = -1; max = 0f; break;
            case GroundType.SAND:
                min = 0f; max = .2f; break;
            case GroundType.GRASS:
                min = 0f; max = 1.5f; break;
            case GroundType.DIRT:
                min = 1f; max = 2.5f; break;
            case GroundType.STONE:
                min = 2f; max = 6f; break;
            case GroundType.LAVA:
                min = 4f; max = 6f; break;
        }

        return Random.Range(min, max);
    }

    /// <summary>
    /// Fixed height per type. Lava sits at 3.9, just below stone's 4, and sea at -1 is the only
    /// negative value.
    /// </summary>
    public static float ToHeight(this GroundType groundType) {
        switch (groundType) {
            case GroundType.SEA:
                return -1;
            case GroundType.SAND:
                return .1f;
            case GroundType.GRASS:
                return 1;
            case GroundType.DIRT:
                return 2;
            case GroundType.STONE:
                return 4;
            case GroundType.LAVA:
                return 3.9f;
            default:
                return 0;
        }
    }


    /// <summary>
    /// Yields the six types in order from sea to lava; an enum member not listed here is never
    /// returned.
    /// </summary>
    public static IEnumerable<GroundType> All() {
        yield return GroundType.SEA;
        yield return GroundType.SAND;
        yield return GroundType.DIRT;
        yield return GroundType.GRASS;
        yield return GroundType.STONE;
        yield return GroundType.LAVA;
    }


    /// <summary>
    /// Fixed integer weight per type, highest for sea (10) and lowest for lava (1).
    /// </summary>
    public static int ToSpawnChance(this GroundType groundType) {
        switch (groundType) {
            case GroundType.SEA:
                return 10;
            case GroundType.SAND:
                return 5;
            case GroundType.DIRT:
                return 5;
            case GroundType.GRASS:
                return 6;
            case GroundType.STONE:
                return 3;
            case GroundType.LAVA:
                return 1;
            default:
                return 0;
        }
    }
}
