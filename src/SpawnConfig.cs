using UnityEngine;

/// <summary>
/// Serializable so Unity saves it inside other components' fields.
/// </summary>
[System.Serializable]
public class SpawnConfig {
    public SpawnConfig()
    {
    }

    public GameObject Enemy;
    public int DelaySeconds;
    public int IntervalSeconds;
    public int Number;
}
