using UnityEngine;

/// <summary>
/// Decides whether a DiamondBehaviour draws a new value after every square or once per subdivision
/// level.
/// </summary>
public enum DiamondRandomizer {
    PerIteration,
    PerSquare
}
