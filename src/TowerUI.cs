/*
 * On Start, shows the upgrade price of the tower's next level and the tower's sell price, and
 * hooks both buttons to handlers. Each handler changes GameCtrl's coins, counts the action in
 * Global and destroys this menu. At the top level the upgrade button is hidden and never hooked,
 * so OnUpgradeClicked runs only when NextLevel exists.
 */
using UnityEngine;
using Gameplay;

/// <summary>
/// Menu over a tapped tower: upgrade it to its next level or sell it. GameCtrl hands it the tower;
/// either choice closes the menu.
/// </summary>
public class TowerUI : MonoBehaviour
{
    /// <summary>
    /// Must be set before Start, which reads it at once.
    /// </summary>
    internal Tower SelectedTower;

    void Start()
    {
        Transform Upgrade = transform.FindChild("Upgrade");
        if (SelectedTower.NextLevel == null)
        {
            // 最高级的塔不能升级
            Upgrade.gameObject.SetActive(false);
        }
        else
        {
            tk2dSpriteAnimator[] UpgradeNumber = new tk2dSpriteAnimator[3];
            Util.GetNumberAnimator(UpgradeNumber, Upgrade, "CoinsNumber");
            Util.FillNumber(UpgradeNumber, SelectedTower.NextLevel.GetComponent<Tower>().PriceBuy, Util.FillType.AlignRight);
            Upgrade.GetComponent<tk2dUIItem>().OnClick += OnUpgradeClicked;
        }

        Transform Sell = transform.FindChild("Sell");
        tk2dSpriteAnimator[] SellNumber = new tk2dSpriteAnimator[3];
        Util.GetNumberAnimator(SellNumber, Sell, "CoinsNumber");
        Util.FillNumber(SellNumber, SelectedTower.PriceSell, Util.FillType.AlignRight);
        Sell.GetComponent<tk2dUIItem>().OnClick += OnSellClicked;
    }

    private void OnUpgradeClicked()
    {
        int Price = SelectedTower.NextLevel.GetComponent<Tower>().PriceBuy;
        // When coins are short, the buy-gold tip opens instead, as for a build.
        if (Price <= GameCtrl.GameCtrlObj.Coins)
        {
            GameCtrl.GameCtrlObj.Coins -= Price;
            // The new tower keeps the old one's x and y but always takes Define.TowerZ.
            Vector3 Position = new Vector3(SelectedTower.transform.position.x, SelectedTower.transform.position.y, Define.TowerZ);
            GameObject go = (GameObject)Instantiate(SelectedTower.NextLevel);
            go.transform.position = Position;
            GameObject Effect = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelUpEffect);
            Effect.transform.position = new Vector3(Position.x, Position.y, Effect.transform.position.z);
            Destroy(SelectedTower.gameObject);
            Global.GlobalObj.LevelupTower++;
        }
        else
        {
            Instantiate(GlobalPrefab.GlobalPrefabObj.TipsBuyGoldDialogPrefab);
        }
        // Runs after either branch, so a refused upgrade also closes the menu.
        Destroy(gameObject);
    }

    private void OnSellClicked()
    {
        GameCtrl.GameCtrlObj.Coins += SelectedTower.PriceSell;
        // The cap is applied after adding. With Coins at MaxCoins − 10 and a PriceSell of 50, the
        // sum is cut back to MaxCoins and 40 coins are lost.
        if (GameCtrl.GameCtrlObj.Coins > Define.MaxCoins)
        {
            GameCtrl.GameCtrlObj.Coins = Define.MaxCoins;
        }
        Global.GlobalObj.SellTower++;
        Destroy(SelectedTower.gameObject);
        Destroy(gameObject);
    }
}
