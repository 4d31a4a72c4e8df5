/*
 * Drives an avatar info panel. Start caches child sprites, digit animators and buttons, then shows
 * the avatar stored in Global.GlobalObj.SelectedAvatar. DisplayAvatar redraws level, attack, EXP
 * and skill numbers from that avatar's stored EXP, and swaps the TangTang ("Rabbit") or CaiDao
 * ("Dog") artwork. The Rabbit and Dog buttons only change which avatar is displayed. Play commits
 * the displayed avatar to SelectedAvatar and saves it. Start must run before any DisplayAvatar
 * call, because every field DisplayAvatar uses is filled there.
 */
using UnityEngine;
using Gameplay;

public class AvatarPad : MonoBehaviour 
{
	/// <summary>
	/// Indexed by (int)EAvatar, so the element order must follow the enum order.
	/// </summary>
	public GameObject[] Avatars;
	public AudioClip AvatarUpgrade;
	private Transform AvatarBorder;
	private Transform Content;
	private tk2dSprite Name;
	private tk2dSprite SpeedValue;
	private tk2dSprite Text;
	private tk2dSprite[] Skill;
	private tk2dSpriteAnimator[] LevelNumber;
	private tk2dSpriteAnimator[] AttackNumber;
	private tk2dSpriteAnimator[] CurrentEXPNumber;
	private tk2dSpriteAnimator[] MaxEXPNumber;
	private tk2dSpriteAnimator[][] SkillLevel;
	private tk2dSpriteAnimator[][] SkillNumber;
	private GameObject RabbitButton;
	private GameObject DogButton;
	private GameObject RabbitSelected;
	private GameObject DogSelected;
	private GameObject AvatarSelected;
	
	private Vector3 AvatarSelectedPos;
	
	void Start () 
	{
		// Every lookup here uses a fixed child name, so renaming a child in the prefab breaks
		// Start.
		transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnCloseClicked;
		AvatarBorder = transform.FindChild("AvatarBorder");
		Content = transform.FindChild("Content");
		Name = Content.FindChild("Name").GetComponent<tk2dSprite>();
		SpeedValue = Content.FindChild("SpeedValue").GetComponent<tk2dSprite>();
		Text = Content.FindChild("Text").GetComponent<tk2dSprite>();
		// Each array length is the number of digit slots handed to GetNumberAnimator and later to
		// FillNumber for that value.
		LevelNumber = new tk2dSpriteAnimator[2];
		Gameplay.Util.GetNumberAnimator(LevelNumber, Content, "LevelNumber");
		AttackNumber = new tk2dSpriteAnimator[3];
		Gameplay.Util.GetNumberAnimator(AttackNumber, Content, "AttackNumber");
		Transform Pad = Content.FindChild("EXPPad");
		CurrentEXPNumber = new tk2dSpriteAnimator[6];
		Gameplay.Util.GetNumberAnimator(CurrentEXPNumber, Pad, "CurrentEXPNumber");
		MaxEXPNumber = new tk2dSpriteAnimator[6];
		Gameplay.Util.GetNumberAnimator(MaxEXPNumber, Pad, "MaxEXPNumber");
		Skill = new tk2dSprite[2];
		Skill[0] = Content.FindChild("Skill1").GetComponent<tk2dSprite>();
		Skill[1] = Content.FindChild("Skill2").GetComponent<tk2dSprite>();
		// One inner array per skill slot: one digit for the skill level, and two digits for the
		// count under that skill's RedPoint child.
		SkillLevel = new tk2dSpriteAnimator[2][];
		SkillNumber = new tk2dSpriteAnimator[2][];
		for (int i = 0; i < 2; ++i)
		{
			SkillLevel[i] = new tk2dSpriteAnimator[1];
			Gameplay.Util.GetNumberAnimator(SkillLevel[i], Skill[i].transform, "LevelNumber");
			SkillNumber[i] = new tk2dSpriteAnimator[2];
			Gameplay.Util.GetNumberAnimator(SkillNumber[i], Skill[i].transform.FindChild("RedPoint"), "SkillNumber");
		}
		RabbitButton = transform.FindChild("RabbitButton").gameObject;
		DogButton = transform.FindChild("DogButton").gameObject;
		RabbitSelected = transform.FindChild("RabbitSelected").gameObject;
		DogSelected = transform.FindChild("DogSelected").gameObject;
		// AvatarSelected starts under RabbitButton. Its local offset is captured so it lands at
		// the same spot when it is moved to any other parent.
		AvatarSelected = RabbitButton.transform.FindChild("AvatarSelected").gameObject;
		AvatarSelectedPos = AvatarSelected.transform.localPosition;
		RabbitButton.GetComponent<tk2dUIItem>().OnClick += OnRabbitButtonClicked;
		DogButton.GetComponent<tk2dUIItem>().OnClick += OnDogButtonClicked;
		transform.FindChild("Play").GetComponent<tk2dUIItem>().OnClick += OnPlayClicked;
		transform.FindChild("Upgrade").GetComponent<tk2dUIItem>().OnClick += OnUpgradeClicked;
		
		DisplayAvatar(Global.GlobalObj.SelectedAvatar);
	}
	
	private void OnCloseClicked()
	{
		// The panel must sit directly under an object carrying ModalDialog.
		transform.parent.GetComponent<ModalDialog>().DestoryDialog();
	}
	
	private void DisplayAvatar(EAvatar avatar)
	{
		GameObject AvatarObj = Avatars[(int)avatar];
		Avatar AvatarScrip = AvatarObj.GetComponent<Avatar>();
		// SyncExp runs first so that Level and HurtValue below reflect the persisted EXP.
		AvatarScrip.SyncExp(Global.GlobalObj.AvatarEXP[(int)avatar]);
		
		// Level is zero-based, so it is shown plus one.
		Gameplay.Util.FillNumber(LevelNumber, AvatarScrip.Level + 1, Gameplay.Util.FillType.AlignRightFillZero);
		Gameplay.Util.FillNumber(AttackNumber, (int)AvatarScrip.HurtValue, Gameplay.Util.FillType.AlignRight);
		// Shows EXP earned inside the current level: 250 total EXP with a level threshold of 200
		// shows 50.
		Gameplay.Util.FillNumber(CurrentEXPNumber, Global.GlobalObj.AvatarEXP[(int)avatar] - AvatarScrip.LevelData[AvatarScrip.Level].EXP, Gameplay.Util.FillType.AlignRight);
		
		int maxExp;
		// With thresholds 0, 100, 300 at Level 1, this shows 200. At the last level there is no
		// next threshold, so 0 is shown.
		if (AvatarScrip.Level < AvatarScrip.LevelData.Length - 1)
		{
			maxExp = AvatarScrip.LevelData[AvatarScrip.Level + 1].EXP - AvatarScrip.LevelData[AvatarScrip.Level].EXP;
		}
		else
		{
			maxExp = 0;
		}
		Gameplay.Util.FillNumber(MaxEXPNumber, maxExp, Gameplay.Util.FillType.AlignRight);
		
		// Both skill slots show the same level, which is the zero-based SkillLevel plus one.
		int skillLevel = AvatarScrip.LevelData[AvatarScrip.Level].SkillLevel + 1;
		for (int i = 0; i < 2; ++i)
		{
			Gameplay.Util.FillNumber(SkillLevel[i], skillLevel, Gameplay.Util.FillType.AlignRightFillZero);
			// SkillNumber is indexed [avatar][slot].
			Gameplay.Util.FillNumber(SkillNumber[i], Global.GlobalObj.SkillNumber[(int)avatar][i], Gameplay.Util.FillType.AlignRightFillZero);	
		}
		
		// The displayed avatar's button is hidden and its Selected image shown, while the other
		// avatar's button stays clickable.
		switch(avatar)
		{
		case EAvatar.TangTang:
			AvatarBorder.FindChild("Rabbit").gameObject.SetActive(true);
			AvatarBorder.FindChild("Dog").gameObject.SetActive(false);
		
			Name.SetSprite(Define.AvatarPadRabbitName);
			SpeedValue.SetSprite(Define.AvatarPadSpeedFast);
			Text.SetSprite(Define.AvatarPadRabbitText);
			Skill[0].SetSprite(Define.AvatarPadRabbitSkill1);
			Skill[1].SetSprite(Define.AvatarPadRabbitSkill2);
			
			RabbitButton.SetActive(false);
			DogButton.SetActive(true);
			RabbitSelected.SetActive(true);
			DogSelected.SetActive(false);
			break;
		case EAvatar.CaiDao:
			AvatarBorder.FindChild("Rabbit").gameObject.SetActive(false);
			AvatarBorder.FindChild("Dog").gameObject.SetActive(true);
		
			Name.SetSprite(Define.AvatarPadDogName);
			SpeedValue.SetSprite(Define.AvatarPadSpeedSlow);
			Text.SetSprite(Define.AvatarPadDogText);
			Skill[0].SetSprite(Define.AvatarPadDogSkill1);
			Skill[1].SetSprite(Define.AvatarPadDogSkill2);
			
			RabbitButton.SetActive(true);
			DogButton.SetActive(false);
			RabbitSelected.SetActive(false);
			DogSelected.SetActive(true);
			break;
		}
		
		// The marker follows the committed avatar, not the displayed one. If that avatar's button
		// is visible (the other avatar is displayed), the marker sits on the button, otherwise on
		// its Selected image.
		switch(Global.GlobalObj.SelectedAvatar)
		{
		case EAvatar.TangTang:
			if(RabbitButton.activeSelf)
			{
				AvatarSelected.transform.parent = RabbitButton.transform;
				AvatarSelected.transform.localPosition = AvatarSelectedPos;
			}
			else
			{
				AvatarSelected.transform.parent = RabbitSelected.transform;
				AvatarSelected.transform.localPosition = AvatarSelectedPos;
			}
			break;
		case EAvatar.CaiDao:
			if(DogButton.activeSelf)
			{
				AvatarSelected.transform.parent = DogButton.transform;
				AvatarSelected.transform.localPosition = AvatarSelectedPos;
			}
			else
			{
				AvatarSelected.transform.parent = DogSelected.transform;
				AvatarSelected.transform.localPosition = AvatarSelectedPos;
			}
			break;
		}
	}
	
	private void OnRabbitButtonClicked()	
	{
		DisplayAvatar(EAvatar.TangTang);
	}
	
	private void OnDogButtonClicked()
	{
		DisplayAvatar(EAvatar.CaiDao);
	}
	
	private void OnPlayClicked()
	{
		// RabbitSelected is active only while TangTang is displayed, so this commits the displayed
		// avatar.
		if(RabbitSelected.activeSelf)
			Global.GlobalObj.SelectedAvatar = EAvatar.TangTang;
		else
			Global.GlobalObj.SelectedAvatar = EAvatar.CaiDao;
		Global.Save();
		// Redrawing moves the marker onto the newly committed avatar.
		DisplayAvatar(Global.GlobalObj.SelectedAvatar);
	}
	
	private void OnUpgradeClicked()
	{
		// Upgrade only opens the please-wait dialog.
		Instantiate(GlobalPrefab.GlobalPrefabObj.PleaseWaitDialogPrefab);
	}
}
