/*
 * Daily login reward dialog. Start advances the stored streak, records today, and fills seven
 * pads: earlier days are stamped and today's pad is selected. Get grants today's reward into
 * Global and saves. Update then animates today's stamp over two seconds and closes the dialog.
 */
using UnityEngine;
using System;
using Gameplay;

public class DailyReward : MonoBehaviour 
{
	public DailyRewardContent[] Content;
	private Transform Already;
	private tk2dUIItem GetButton;
	void Start () 
	{
		DateTime CurDate = System.DateTime.Now.Date;
		// Only a gap of exactly one day advances the streak, which wraps from 6 back to 0. Any
		// other gap, zero included, resets it to 0.
		if(CurDate - Global.GlobalObj.DailyRewardLastDate == TimeSpan.FromDays(1))
		{
			if(Global.GlobalObj.DailyRewardDays == 6)
				Global.GlobalObj.DailyRewardDays = 0;
			else
				Global.GlobalObj.DailyRewardDays ++;
		}
		else
		{
			Global.GlobalObj.DailyRewardDays = 0;
		}
		
		Global.GlobalObj.DailyRewardLastDate = CurDate;
		
		for(int i = 0; i < 7; ++i)
		{
			Transform Pad = transform.FindChild("Pad" + i);
			switch(Content[i].Type)
			{
			case DailyRewardType.Diamond:
				Pad.FindChild("Item").GetComponent<tk2dSprite>().SetSprite(Define.DailyRewardItemDiamond);
				break;
			case DailyRewardType.SupplyEnergy:
				Pad.FindChild("Item").GetComponent<tk2dSprite>().SetSprite(Define.DailyRewardItemSupplyEnergy);
				break;
			case DailyRewardType.FastAttack:
				Pad.FindChild("Item").GetComponent<tk2dSprite>().SetSprite(Define.DailyRewardItemFastAttack);
				break;
			case DailyRewardType.StopEnemy:
				Pad.FindChild("Item").GetComponent<tk2dSprite>().SetSprite(Define.DailyRewardItemStopEnemy);
				break;
			case DailyRewardType.DamageUp:
				Pad.FindChild("Item").GetComponent<tk2dSprite>().SetSprite(Define.DailyRewardItemDamageUp);
				break;
			}
			tk2dSpriteAnimator[] Number = new tk2dSpriteAnimator[2];
			Gameplay.Util.GetNumberAnimator(Number, Pad, "ItemNumber");
			// Two left-aligned digit slots per pad.
			Gameplay.Util.FillNumber(Number, Content[i].Number, Gameplay.Util.FillType.AlignLeft);
			
			if(i < Global.GlobalObj.DailyRewardDays)
				Pad.FindChild("Already").gameObject.SetActive(true);
			else if(i == Global.GlobalObj.DailyRewardDays)
			{
				// Today's stamp is kept for the click animation.
				Already = Pad.FindChild("Already");
				Pad.FindChild("Selected").gameObject.SetActive(true);
			}
		}
		
		GetButton = transform.FindChild("Get").GetComponent<tk2dUIItem>();
		GetButton.OnClick += DailyReward_OnClick;
	}
	
	private void DailyReward_OnClick()
	{
		// Disabling the button stops a second claim from this dialog.
		GetButton.enabled = false;
		Already.gameObject.SetActive(true);
		// Update shrinks this stamp from 2.33 at 2 s to 0.8 at 1.5 s, then grows it back to 1.0 at
		// 1 s.
		Already.localScale = new Vector3(2.33f, 2.33f, 1f);
		AlreadyTimer = 2f;
		// SupplyEnergy and StopEnemy fill TangTang's skill slots 0 and 1. FastAttack and DamageUp
		// fill CaiDao's slots 0 and 1.
		switch(Content[Global.GlobalObj.DailyRewardDays].Type)
		{
		case DailyRewardType.Diamond:
			Global.GlobalObj.Diamonds += Content[Global.GlobalObj.DailyRewardDays].Number;
			break;
		case DailyRewardType.SupplyEnergy:
			Global.GlobalObj.SkillNumber[(int)EAvatar.TangTang][0] += Content[Global.GlobalObj.DailyRewardDays].Number;
			break;
		case DailyRewardType.FastAttack:
			Global.GlobalObj.SkillNumber[(int)EAvatar.CaiDao][0] += Content[Global.GlobalObj.DailyRewardDays].Number;
			break;
		case DailyRewardType.StopEnemy:
			Global.GlobalObj.SkillNumber[(int)EAvatar.TangTang][1] += Content[Global.GlobalObj.DailyRewardDays].Number;
			break;
		case DailyRewardType.DamageUp:
			Global.GlobalObj.SkillNumber[(int)EAvatar.CaiDao][1] += Content[Global.GlobalObj.DailyRewardDays].Number;
			break;
		}
		Global.Save();
		
	}
	
	void Update () 
	{
		// float.MaxValue means the animation has not started.
		if(AlreadyTimer == float.MaxValue)
			return;

		// Advanced with tk2dUITime.deltaTime, like the other UI timing.
		AlreadyTimer -= tk2dUITime.deltaTime;
		if(AlreadyTimer < 2f && AlreadyTimer >= 1.5)
		{
			float Scale = ((AlreadyTimer - 1.5f)/0.5f * 1.53f + 0.8f);
			Already.localScale = new Vector3(Scale, Scale, 1.0f);
		}
		else if(AlreadyTimer < 1.5 && AlreadyTimer >= 1)
		{
			float Scale = ((AlreadyTimer - 1f)/0.5f * -0.19999999f + 1f);
			Already.localScale = new Vector3(Scale, Scale, 1.0f);
		}
		else if(AlreadyTimer <= 0)
		{
			transform.parent.GetComponent<ModalDialog>().DestoryDialog();
		}
	}
	
	private float AlreadyTimer = float.MaxValue;

}
