/*
 * Diamond-to-coin exchange dialog. Add and Reduce change pending coin and diamond totals by one
 * step each. Update shows the diamond balance minus the pending cost. Exchange applies both
 * totals, saves and closes. Close discards the pending amounts.
 */
using UnityEngine;
using Gameplay;

public class ExchangeCoins : MonoBehaviour 
{
	//一个按钮可以兑换多少金币
	public int OneButtonCoinsNumber;
	//一个钻石兑换多少个金币
	public int OneDiamondCoinsNumber;
	
	private tk2dSpriteAnimator[] DiamondNumber;
	private tk2dSpriteAnimator[] CoinsNumber;
	
	/// <summary>
	/// The pending totals change together, and only OnExchangeClicked applies them.
	/// </summary>
	private int ExchangeCoinsNum;
	private int ExchangeDiamondNum;
	void Start () 
	{
		transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnCloseClicked;
		transform.FindChild("Exchange").GetComponent<tk2dUIItem>().OnClick += OnExchangeClicked;
		Transform DiamondPad = transform.FindChild("DiamondPad");
		DiamondPad.FindChild("Add").GetComponent<tk2dUIItem>().OnClick += OnAddDiamondClicked;
		DiamondNumber = new tk2dSpriteAnimator[9];
		Gameplay.Util.GetNumberAnimator(DiamondNumber, DiamondPad, "DiamondNumber");
		Gameplay.Util.FillNumber(DiamondNumber, Global.GlobalObj.Diamonds, Gameplay.Util.FillType.AlignRight);
		
		ExchangeCoinsNum = 0;
		Transform CoinsPad = transform.FindChild("CoinsPad");
		CoinsPad.FindChild("Reduce").GetComponent<tk2dUIItem>().OnClick += OnReduceCoinsClicked;
		CoinsPad.FindChild("Add").GetComponent<tk2dUIItem>().OnClick += OnAddCoinsClicked;
		CoinsNumber = new tk2dSpriteAnimator[9];
		Gameplay.Util.GetNumberAnimator(CoinsNumber, CoinsPad, "CoinsNumber");
		Gameplay.Util.FillNumber(CoinsNumber, ExchangeCoinsNum, Gameplay.Util.FillType.AlignRight);
	}
	
	private void OnAddDiamondClicked()
	{
		// The diamond shop opens only while the balance is under Define.MaxDiamonds.
		if(Global.GlobalObj.Diamonds < Define.MaxDiamonds)
		Instantiate(GlobalPrefab.GlobalPrefabObj.BuyDiamondDialogPrefab);
	}
	
	private void OnReduceCoinsClicked()
	{
		if(ExchangeCoinsNum > 0)
		{
			ExchangeCoinsNum -= OneButtonCoinsNumber;
			// Diamonds per step use integer division: 100 coins at 10 coins per diamond costs 10.
			ExchangeDiamondNum -= OneButtonCoinsNumber / OneDiamondCoinsNumber;
			Gameplay.Util.FillNumber(CoinsNumber, ExchangeCoinsNum, Gameplay.Util.FillType.AlignRight);
		}
	}
	
	private void OnAddCoinsClicked()
	{
		// Pending coins never pass Define.MaxCoins.
		if(ExchangeCoinsNum + OneButtonCoinsNumber > Define.MaxCoins)
			return;
		
		// The balance must cover the pending cost plus one more step. With 25 diamonds, 20 pending
		// and a 10-diamond step, 30 > 25, so the buy-diamond tip opens.
		if(Global.GlobalObj.Diamonds >= OneButtonCoinsNumber / OneDiamondCoinsNumber + ExchangeDiamondNum)
		{
			ExchangeDiamondNum += OneButtonCoinsNumber / OneDiamondCoinsNumber;
			ExchangeCoinsNum += OneButtonCoinsNumber;
			Gameplay.Util.FillNumber(CoinsNumber, ExchangeCoinsNum, Gameplay.Util.FillType.AlignRight);
		}
		else
		{	
			Instantiate(GlobalPrefab.GlobalPrefabObj.TipsBuyDiamondDialogPrefab);
		}
	}
	
	private void OnExchangeClicked()
	{
		// Coins go to GameCtrl, while diamonds come from Global and are saved.
		GameCtrl.GameCtrlObj.Coins += ExchangeCoinsNum;
		Global.GlobalObj.Diamonds -= ExchangeDiamondNum;
		ExchangeCoinsNum = 0;
		ExchangeDiamondNum = 0;
		Gameplay.Util.FillNumber(CoinsNumber, ExchangeCoinsNum, Gameplay.Util.FillType.AlignRight);
		Global.Save();
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
	
	void Update () 
	{
		Gameplay.Util.FillNumber(DiamondNumber, Global.GlobalObj.Diamonds - ExchangeDiamondNum, Gameplay.Util.FillType.AlignRight);
	}
	
	private void OnCloseClicked()
	{
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
}
