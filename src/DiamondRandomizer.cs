using UnityEngine;

/// <summary>
/// Decides whether a DiamondBehaviour draws a new value after every square, once per subdivision
/// level, or never after its first draw (Fixed).
/// </summary>
public enum DiamondRandomizer {
    PerIteration,
    PerSquare,
    Fixed
}
