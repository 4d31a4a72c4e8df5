/*
 * Destroys a Culture object once its Hurtable health reaches zero. It pays out coins and
 * experience, then spawns a death effect and the towers listed in CultureToTowers. Start caches
 * the Hurtable component that LateUpdate polls.
 */
using UnityEngine;

public class Culture : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// Each entry gives a tower prefab and an X, Y position; the depth always comes from
    /// Define.TowerZ.
    /// </summary>
    public CultureToTower[] CultureToTowers;
    #endregion

    #region 私有变量
    private Hurtable HurtableComponent;
    #endregion

    #region 组件回调

    void Start()
    {
        HurtableComponent = GetComponent<Hurtable>();
    }

    void LateUpdate()
    {
        if (HurtableComponent.CurrentHealth <= 0)
        {
            DestroyCulture();
        }
    }

    #endregion

    #region 私有函数

    /// <summary>
    /// 帐篷被摧毁后，产生金币并出现塔
    /// </summary>
    private void DestroyCulture()
    {
        // The reward popup sits 0.1 units nearer the camera so it draws in front, and it shows the
        // same coins credited below.
        GameObject SpawnObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.IncomePrefab);
        SpawnObj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
        Income Income = SpawnObj.GetComponent<Income>();
        Income.Coin = HurtableComponent.Coin;

        // Only the level total is capped at Define.MaxCoins; the GetCoin tally is not.
        GameCtrl.GameCtrlObj.Coins += HurtableComponent.Coin;
        Global.GlobalObj.GetCoin += HurtableComponent.Coin;

        if (GameCtrl.GameCtrlObj.Coins > Define.MaxCoins)
        {
            GameCtrl.GameCtrlObj.Coins = Define.MaxCoins;
        }

        // Experience goes to the selected avatar's slot and is capped at Define.MaxEXP.
        Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] += HurtableComponent.EXP;
        if (Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] > Define.MaxEXP)
        {
            Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar] = Define.MaxEXP;
        }

        foreach (CultureToTower CtT in CultureToTowers)
        {
            GameObject SpawnTower = (GameObject)Instantiate(CtT.Tower);
            SpawnTower.transform.position = new Vector3(CtT.X, CtT.Y, Define.TowerZ);
        }

        GameObject DieEffectObj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.DieEffect);
        DieEffectObj.transform.position = transform.position;

        // Destroy takes effect at the end of the frame, so the kill count below still runs.
        Destroy(gameObject);

        Global.GlobalObj.KillCulture++;
    }

    #endregion
}
