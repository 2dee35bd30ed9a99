using UnityEngine;

/// <summary>
/// How the diamond randomiser varies: fixed, per square or per iteration.
/// </summary>
public enum DiamondRandomizer
{
	Fixed,
	PerSquare,
	PerIteration,
}
