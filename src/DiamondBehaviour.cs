/*
 * Holds one value drawn from range. Value returns the last draw until CreateNewRandom draws again,
 * and 0 before the first draw.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DiamondBehaviour {
    public DiamondRandomizer randomizer;
    public Vector2 range;

    private float currentRandom;

    public void CreateNewRandom() {
        currentRandom = UnityEngine.Random.Range(range.x, range.y);
    }

    public float Value() {
        return currentRandom;
    }

}
