/*
 * Every frame, writes GameCtrl's current coin count into nine digit animators under this object.
 */
using UnityEngine;
using Gameplay;

public class CoinsBanner : MonoBehaviour 
{
	private tk2dSpriteAnimator[] CoinsNumber;
	void Start () 
	{
		CoinsNumber = new tk2dSpriteAnimator[9];
		Gameplay.Util.GetNumberAnimator(CoinsNumber, transform, "CoinsNumber");
	}
	void Update () 
	{
		Gameplay.Util.FillNumber(CoinsNumber, GameCtrl.GameCtrlObj.Coins, Gameplay.Util.FillType.AlignRight);
	}
}
