/*
 * Resizes a sliced sprite as a health bar in two level modes. In Time mode the total is the sum,
 * over all spawn configs, of each wave's enemy MaxHealth times its count, and the bar follows
 * CurrentBlood against that total. In DestoryCulture mode the bar follows the target's Hurtable
 * health. In any other mode Start and Update leave the sprite unchanged.
 */
using UnityEngine;

public class LevelBlood : MonoBehaviour {

    /// <summary>
    /// Assigned only in Time mode, so that other classes can reach the bar whose CurrentBlood they
    /// may change.
    /// </summary>
    public static LevelBlood LevelBloodObj;

    private Hurtable HurtableObj;
    private tk2dSlicedSprite BloodSprite;
    private int BloodLength;
    private int BorderLength;
    private int TotalBlood;
    /// <summary>
    /// Starts equal to TotalBlood. It is internal, and Update reads it every frame to size the bar.
    /// </summary>
    internal float CurrentBlood;

	void Start () {
        switch (GameCtrl.GameCtrlObj.LMode)
        {
            case LevelConfig.LevelMode.Time:
                BloodSprite = GetComponent<tk2dSlicedSprite>();
                BloodLength = (int)BloodSprite.dimensions.x;
                // The border width comes from the sprite's bounds width times borderLeft. It is
                // doubled below, so both ends are treated as this width.
                BorderLength = (int)(BloodSprite.CurrentSprite.GetBounds().size.x * BloodSprite.borderLeft);
                LevelBloodObj = this;
                foreach (var item in Spawn.SpawnList)
                {
                    foreach (var item2 in item.MapSpawnConfig)
                    {
                        foreach (var item3 in item2.WaveConfig)
                        {
                            // Each wave adds its enemy prefab's MaxHealth times Number. Two waves
                            // of 5 enemies at 100 and 3 at 200 give 1100.
                            TotalBlood += item3.Enemy.GetComponent<Hurtable>().MaxHealth * item3.Number;
                        }
                    }
                }
                CurrentBlood = TotalBlood;
                break;
            case LevelConfig.LevelMode.DestoryCulture:
                HurtableObj = GameCtrl.GameCtrlObj.DestoryCultureModeTarget.GetComponent<Hurtable>();
                BloodSprite = GetComponent<tk2dSlicedSprite>();
                BloodLength = (int)BloodSprite.dimensions.x;
                BorderLength = (int)(BloodSprite.CurrentSprite.GetBounds().size.x * BloodSprite.borderLeft);
                break;
        }
	}
	
	void Update () {
        switch (GameCtrl.GameCtrlObj.LMode)
        {
            case LevelConfig.LevelMode.Time:
                // The borders keep their width and only the middle scales. With length 200, border
                // 10 and half of the blood left, the width is 180 * 0.5 + 20 = 110.
                BloodSprite.dimensions = new Vector2((BloodLength - BorderLength * 2) * CurrentBlood / TotalBlood + BorderLength * 2, BloodSprite.dimensions.y);
                break;
            case LevelConfig.LevelMode.DestoryCulture:
                // Same formula as Time mode, but the ratio comes from the target's current and
                // maximum health.
                BloodSprite.dimensions = new Vector2((BloodLength - BorderLength * 2) * HurtableObj.CurrentHealth / HurtableObj.MaxHealth + BorderLength * 2, BloodSprite.dimensions.y);
                break;
        }
	}
}
