/*
 * Diamond shop dialog. Start fills four pads from OpenGoods and wires each pad's Exchange button.
 * A click opens a payment dialog and keeps a reference to its Property table. Update polls that
 * shared table until it reads PAID, which credits the diamonds, or CANCELED. It also redraws the
 * diamond balance every frame.
 */
using UnityEngine;
using System.Collections;
using Gameplay;

public class BuyDiamond : MonoBehaviour 
{
	public Goods[] OpenGoods;
	private tk2dSpriteAnimator[] Diamonds;
	Hashtable DialogProperty;
	void Start () 
	{
		transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnClose;
		Diamonds = new tk2dSpriteAnimator[9];
		Gameplay.Util.GetNumberAnimator(Diamonds, transform.FindChild("DiamondBar"), "DiamondNumber");
		// OpenGoods needs at least four entries, one per child "Pad0" to "Pad3".
		for(int i = 0; i < 4; ++i)
		{
			Transform Pad = transform.FindChild(("Pad") + i);
			tk2dSpriteAnimator[] UnitDiamonds = new tk2dSpriteAnimator[4];
			Gameplay.Util.GetNumberAnimator(UnitDiamonds, Pad, "DiamondNumber");
			Gameplay.Util.FillNumber(UnitDiamonds, OpenGoods[i].Diamonds, Gameplay.Util.FillType.AlignRight);
			Transform Exchange = Pad.FindChild("Exchange");
			tk2dSpriteAnimator[] RMB = new tk2dSpriteAnimator[4];
			Gameplay.Util.GetNumberAnimator(RMB, Exchange, "RMBNumber");
			Gameplay.Util.FillNumber(RMB, OpenGoods[i].RMB, Gameplay.Util.FillType.AlignRightFillZero);
			Exchange.GetComponent<tk2dUIItem>().OnClickUIItem += BuyDiamond_OnClickUIItem;
		}
	}
	
	private void BuyDiamond_OnClickUIItem (tk2dUIItem obj)
	{
		// The button's parent is named "Pad" plus an index, and Substring(3) drops "Pad": "Pad2"
		// gives "2", which selects OpenGoods[2].
		string PadName = obj.transform.parent.name.Substring(3);
		int PadIndex = int.Parse(PadName);
		ModalDialog PaymentDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.PaymentDialogPrefab)).GetComponent<ModalDialog>();
		PaymentDialog.Property["PaymentStatus"] = Payment.Status.PAYMENT;
		PaymentDialog.Property["Diamonds"] = OpenGoods[PadIndex].Diamonds;
		PaymentDialog.Property["Id"] = PadName + Define.DiamandID;
		PaymentDialog.Property["Name"] = PadName + Define.DiamandName;
		PaymentDialog.Property["Description"] = PadName + Define.DiamandDescription;
		PaymentDialog.Property["Price"] = OpenGoods[PadIndex].RMB;
		// Only one pending purchase is tracked at a time, and a later click replaces this
		// reference.
		DialogProperty = PaymentDialog.Property;
	}
	
	void Update()
	{
		if(DialogProperty != null)
		{
			// The status is unboxed from the table the payment dialog updates.
			if((Payment.Status)DialogProperty["PaymentStatus"] == Payment.Status.PAID)
			{
				Global.GlobalObj.Diamonds += (int)DialogProperty["Diamonds"];
				// Clearing the reference makes the credit happen once per purchase.
				DialogProperty = null;
			}
			else if((Payment.Status)DialogProperty["PaymentStatus"] == Payment.Status.CANCELED)
			{
				DialogProperty = null;
			}
		}
		
		// Redrawn every frame so a credit shows at once.
		Gameplay.Util.FillNumber(Diamonds, Global.GlobalObj.Diamonds, Gameplay.Util.FillType.AlignRightFillZero);
	}
	
	private void OnClose()
	{
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
}
