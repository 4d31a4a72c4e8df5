/*
 * Diamond-to-heart exchange dialog. Add and Reduce change pending hearts by one, with the cost at
 * OneHeartDiamondsNumber per heart. Update shows the diamond balance minus the pending cost.
 * Exchange clamps to the heart cap, applies, saves and closes. Close discards the pending amounts.
 */
using UnityEngine;
using Gameplay;

public class ExchangeHeart : MonoBehaviour 
{
	public int OneHeartDiamondsNumber;

	private tk2dSpriteAnimator[] DiamondNumber;
	private tk2dSpriteAnimator[] HeartNumber;
	
	private int ExchangeHeartNum;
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
		
		ExchangeHeartNum = 0;
		Transform HeartPad = transform.FindChild("HeartPad");
		HeartPad.FindChild("Reduce").GetComponent<tk2dUIItem>().OnClick += OnReduceHeartClicked;
		HeartPad.FindChild("Add").GetComponent<tk2dUIItem>().OnClick += OnAddHeartClicked;
		HeartNumber = new tk2dSpriteAnimator[9];
		Gameplay.Util.GetNumberAnimator(HeartNumber, HeartPad, "HeartNumber");
		Gameplay.Util.FillNumber(HeartNumber, ExchangeHeartNum, Gameplay.Util.FillType.AlignRight);
	}
	
	private void OnAddDiamondClicked()
	{
		// The diamond shop opens only while the balance is under Define.MaxDiamonds.
		if(Global.GlobalObj.Diamonds < Define.MaxDiamonds)
		Instantiate(GlobalPrefab.GlobalPrefabObj.BuyDiamondDialogPrefab);
	}
	
	private void OnReduceHeartClicked()
	{
		if(ExchangeHeartNum > 0)
		{
			ExchangeHeartNum -= 1;
			// The pending cost stays equal to pending hearts times the price.
			ExchangeDiamondNum -= OneHeartDiamondsNumber;
			Gameplay.Util.FillNumber(HeartNumber, ExchangeHeartNum, Gameplay.Util.FillType.AlignRight);
		}
	}
	
	private void OnAddHeartClicked()
	{
		// Stored hearts plus pending hearts never pass Define.MaxHearts.
		if(Global.GlobalObj.Hearts + ExchangeHeartNum + 1 > Define.MaxHearts)
			return;
		
		// The balance must cover the pending cost plus one more heart, or the buy-diamond tip
		// opens.
		if(Global.GlobalObj.Diamonds >= OneHeartDiamondsNumber + ExchangeDiamondNum)
		{
			ExchangeDiamondNum += OneHeartDiamondsNumber;
			ExchangeHeartNum += 1;
			Gameplay.Util.FillNumber(HeartNumber, ExchangeHeartNum, Gameplay.Util.FillType.AlignRight);
		}
		else
		{
			Instantiate(GlobalPrefab.GlobalPrefabObj.TipsBuyDiamondDialogPrefab);
		}
	}
	
	private void OnExchangeClicked()
	{
		// Hearts may have changed while the dialog was open. With MaxHearts 5, 3 stored and 4
		// pending, only 2 are granted, for 2 times the price.
		if(Global.GlobalObj.Hearts + ExchangeHeartNum > Define.MaxHearts)
		{
			ExchangeHeartNum = Define.MaxHearts - Global.GlobalObj.Hearts;
			ExchangeDiamondNum = ExchangeHeartNum * OneHeartDiamondsNumber;
		}
		Global.GlobalObj.Hearts += ExchangeHeartNum;
		Global.GlobalObj.Diamonds -= ExchangeDiamondNum;
		ExchangeHeartNum = 0;
		ExchangeDiamondNum = 0;
		Gameplay.Util.FillNumber(HeartNumber, ExchangeHeartNum, Gameplay.Util.FillType.AlignRight);
		Global.Save();
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
	
	void Update () 
	{
		// Redrawn every frame so diamonds bought meanwhile show up.
		Gameplay.Util.FillNumber(DiamondNumber, Global.GlobalObj.Diamonds - ExchangeDiamondNum, Gameplay.Util.FillType.AlignRight);
	}
	
	private void OnCloseClicked()
	{
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
}
