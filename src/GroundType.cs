/*
 * Ground kinds a tile can have; SEA, listed first, is the enum default.
 */
using UnityEngine;

public enum GroundType
{
	SEA,
	SAND,
	DIRT,
	GRASS,
	STONE,
	LAVA,
}
