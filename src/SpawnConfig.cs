/*
 * Serializable data pairing an enemy object with two timing values and a count.
 */
using UnityEngine;

[System.Serializable]
public class SpawnConfig {
    public SpawnConfig()
    {
    }

    public GameObject Enemy;
    public float DelaySeconds;
    public float IntervalSeconds;
    public int Number;
}
