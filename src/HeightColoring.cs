/*
 * Classifies a height by turning it into a percentage of the span given to SetMaximumHeights. It
 * then compares that percentage with the thresholds in the order sea, grass, dirt, lava, and falls
 * back to stone.
 */
using UnityEngine;

public class HeightColoring : MonoBehaviour {
    private Vector2 maxHeights;

    public float grassPercentage, dirtPercentage, lavaPercentage;

    public void SetMaximumHeights(Vector2 maxHeights) {
        this.maxHeights = maxHeights;
    }

    public GroundType GetGroundType(float height) {
        float percentage = HeightToPercentage(height);

        if (percentage <= 0) {
            return GroundType.SEA;
        }

        if (percentage > 0 && percentage <= grassPercentage) {
            return GroundType.GRASS;
        }

        if (percentage > grassPercentage && percentage <= dirtPercentage)
            return GroundType.DIRT;

        if (percentage >= lavaPercentage)
            return GroundType.LAVA;

        return GroundType.STONE;
    }

    /// <summary>
    /// Divides by one hundredth of (y - x): a span of 0..10 gives a divisor of 0.1, so height 4
    /// becomes 40.
    /// </summary>
    float HeightToPercentage(float height) {
        return height / ((maxHeights.y - maxHeights.x) / 100f);
    }
}
