/*
 * Unity component storing a level's goal mode and its scene objects, both set in the Inspector.
 */
using UnityEngine;

public class LevelConfig : MonoBehaviour {
    public LevelConfig()
    {
    }

    [System.Serializable]
    public enum LevelMode
    {
        KillEnemy = 0,              // 杀死全部敌军
        DestoryCulture = 1,         // 摧毁文化标志
        Time = 2                    // 在关卡中坚持一段时间
    }

	/// <summary>
	/// New components start in KillEnemy mode.
	/// </summary>
	public LevelMode Mode = LevelMode.KillEnemy;
	public GameObject[] Constructs;
}
