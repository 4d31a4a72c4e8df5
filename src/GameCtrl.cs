/*
 * Runs one level: on load it places the chosen avatar, wires the top banner buttons and opens
 * either the tower introduction dialog or the start timer dialog. Each frame Update first checks
 * for a win or loss through UpdateLevel, then turns mouse input into actions. Pressing on an
 * avatar and dragging past MoveAvatarCheckDistance creates a shadow that follows the pointer and
 * is dropped onto a grid cell. A release runs a chain of handlers, and the first one that succeeds
 * ends the frame. Selection state is kept in fields, and SpeedScale remembers the chosen speed
 * while a pause holds Time.timeScale at 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// 游戏数据相关的信息和一些行为控制
public class GameCtrl : MonoBehaviour 
{
	public GameObject LevelConfigPrefab;
	// 防御目标祭坛
	public GameObject DestoryCultureModeTarget;

	/// <summary>
	/// Speed multiplier copied into Time.timeScale whenever the game is not paused; the speed
	/// buttons only ever set it to 1 or 2.
	/// </summary>
	internal byte SpeedScale = 1;// 游戏倍速

	public int Coins = 0;// 金币
	/// <summary>
	/// Indexed by Global.GlobalObj.SelectedAvatar cast to int in Awake, so the array order must
	/// match that value's numbering.
	/// </summary>
	public GameObject[] Avatars;
	
	/// <summary>
	/// When non-empty, Start opens the tower introduction dialog with this list instead of going
	/// straight to the start timer dialog.
	/// </summary>
	public List<TowerIntroduceContent> TowerIntroduceContents;

	public AudioClip OpenMenu;
	public AudioClip CloseMenu;
	public AudioClip TargetSelect;
	
	// Level Info
	LevelConfig CurrentLevelConfig;
	Camera UsingCamera;
	/// <summary>
	/// Marker parented to the currently targeted enemy or culture object, so it goes away when that
	/// object is destroyed; this is why code tests it with Unity's bool conversion as well as
	/// against null.
	/// </summary>
	internal GameObject SelectedTag;

	GameObject PauseButton;
	GameObject ResumeButton;
	GameObject Speed1XButton;
	GameObject Speed2XButton;

	GameObject SelectedGround;
	/// <summary>
	/// Popup created in SelectTower and destroyed in ReleaseSelected; it exists only while
	/// SelectedTower is set.
	/// </summary>
	GameObject SelectedTowerUI;
	/// <summary>
	/// Non-null only while an avatar is being dragged; Update uses it to route pointer moves and
	/// the release.
	/// </summary>
	GameObject MovingAvatarShadow;
	GameObject LevelAvatar;
	Transform TopBanner;
	Transform ButtomBanner;
	internal Tower SelectedTower;
	Avatar SelectedAvatar;
	/// <summary>
	/// Avatar under the last accepted press; CreateAvatarShadow reads its sprite and MoveAvatar
	/// moves it.
	/// </summary>
	Avatar MovingAvatar;
	/// <summary>
	/// Set on a press over a living avatar and cleared once the drag threshold is crossed or the
	/// button goes up.
	/// </summary>
	bool PrepareMovingAvatar = false;
	/// <summary>
	/// Press point recorded by CheckAvatar; both the drag threshold and SelectAvatar's click test
	/// measure distance from it.
	/// </summary>
	Vector3 LastPoint;
	internal bool Pause = false;
	internal LevelConfig.LevelMode LMode;
	/// <summary>
	/// Seconds since the last periodic save; UpdateLevel resets it once it exceeds
	/// Define.SaveIntervalSeconds.
	/// </summary>
	float SaveTimer = 0;

	/// <summary>
	/// Once true, Update returns at once, so the end dialog and income settlement happen a single
	/// time.
	/// </summary>
	bool LevelEnd = false;

	public static GameCtrl GameCtrlObj = null;

	// methods
	void Awake()
	{
		// A root object at path /AvatarStub only marks where the level's avatar goes. It is
		// replaced by an instance of the selected prefab, synced with that avatar's stored
		// experience.
		Transform AvatarStub = transform.Find("/AvatarStub");
		if (AvatarStub != null)
		{
			LevelAvatar = (GameObject)Instantiate(Avatars[(int)Global.GlobalObj.SelectedAvatar]);
			LevelAvatar.GetComponent<Avatar>().SyncExp(Global.GlobalObj.AvatarEXP[(int)Global.GlobalObj.SelectedAvatar]);
			LevelAvatar.transform.position = AvatarStub.position;
			Destroy(AvatarStub.gameObject);
		}
        // Time.timeScale survives scene loads, and this class sets it to 0 on pause and at level
        // end, so it is restored before the level runs.
        Time.timeScale = 1.0f;
        GameCtrlObj = this;
	}
	
	void Start () 
	{
        Time.timeScale = 1.0f;
		
		TopBanner = transform.Find("/LevelTopBanner");
		ButtomBanner = transform.Find("/LevelButtomBanner");

		CurrentLevelConfig = LevelConfigPrefab.GetComponent<LevelConfig>();
		// The first camera in Camera.allCameras converts mouse positions to world points for every
		// hit test.
		UsingCamera = Camera.allCameras[0];

		// Pause/Resume and 1x/2x are pairs where the click handlers keep one button of each pair
		// visible and swap them.
		PauseButton = TopBanner.FindChild("Pause").gameObject;
		PauseButton.GetComponent<tk2dUIItem>().OnClick += OnPauseClicked;
		ResumeButton = TopBanner.FindChild("Resume").gameObject;
		ResumeButton.GetComponent<tk2dUIItem>().OnClick += OnResumeClicked;
		Speed1XButton = TopBanner.FindChild("1x").gameObject;
		Speed1XButton.GetComponent<tk2dUIItem>().OnClick += OnSpeed1XClicked;
		Speed2XButton = TopBanner.FindChild("2x").gameObject;
		Speed2XButton.GetComponent<tk2dUIItem>().OnClick += OnSpeed2XClicked;
		TopBanner.FindChild("Menu").GetComponent<tk2dUIItem>().OnClick += OnLevelMenuClicked;
		TopBanner.FindChild("CoinsBanner")
			.FindChild("AddCoins").GetComponent<tk2dUIItem>().OnClick += OnAddCoinsClicked;

		// LMode decides which banners InitUIItem shows, how UpdateLevel judges the end, and which
		// banner the pause handlers hide.
		LMode = LevelConfigPrefab.GetComponent<LevelConfig>().Mode;
		InitUIItem();

		// Both dialogs get what they need through the ModalDialog Property dictionary. The
		// introduction dialog is also handed the start timer prefab and its own prefab.
		if (TowerIntroduceContents.Count > 0)
		{
			ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.TowerIntroduceDialogPrefab))
										.GetComponent<ModalDialog>();
			newDialog.Property["IntroduceList"] = TowerIntroduceContents;
			newDialog.Property["StartTimerDialogPrefab"] = 
				GlobalPrefab.GlobalPrefabObj.StartTimerDialogPrefab;
			newDialog.Property["TowerIntroduceDialogPrefab"] = 
				GlobalPrefab.GlobalPrefabObj.TowerIntroduceDialogPrefab;
		}
		else
		{
			Instantiate(GlobalPrefab.GlobalPrefabObj.StartTimerDialogPrefab);
		}
	}
	
	void Update()
	{
		// 关卡已结束
		if (LevelEnd)
		{
			return;
		}

		// 通用ModalDialog的存在形式是saveDialog，它不会停止Time.timeScale，但是会停止GameCtrl和Spawn中的行为
		if ((ModalDialog.SavedDialogStatus.Count > 0))
		{
			return;
		}

		UpdateLevel();

		// 接下来处理输入
		Vector3 MousePoint = UsingCamera.ScreenToWorldPoint(Input.mousePosition);
		Collider2D[] targets = Physics2D.OverlapPointAll(MousePoint);

		if (Input.GetMouseButtonDown(0))
		{
			// A press over a living avatar only arms a possible drag. Whether it becomes a move or
			// a selection is decided later by distance, while the button is held or on release.
			if (CheckAvatar(MousePoint, targets))
			{
				PrepareMovingAvatar = true;
				return;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			PrepareMovingAvatar = false;
			// A release that ends a drag drops the avatar and skips every selection handler.
			if (MovingAvatarShadow != null)
			{
				DestoryAvatarShadow();
				MoveAvatar(MousePoint);
				return;
			}

			// Handlers run in a fixed order and the first to return true ends the frame.
			// ReleaseSelected comes before the select handlers, so a click while something is
			// selected only deselects it.
			if (FilterInvalid(MousePoint, ref targets))
				return;

			if (ReleaseSelected())
				return;

			if (SelectAvatar(MousePoint, targets))
				return;

			if (SelectTower(MousePoint, targets))
				return;
			
			if (SelectTarget(MousePoint, targets))
				return;
			
			if (SelectGround(MousePoint, targets))
				return;
		}
		else
		{
			// Moving farther than Define.MoveAvatarCheckDistance from the press point turns the
			// press into a drag; PrepareMovingAvatar is cleared so only one shadow is created.
			if (PrepareMovingAvatar && (Vector2.Distance(LastPoint, MousePoint) > Define.MoveAvatarCheckDistance))
			{
				CreateAvatarShadow();
				PrepareMovingAvatar = false;
				return;
			}

			if (MovingAvatarShadow != null)
			{
				UpdateAvatarPos(MousePoint);
			}
		}
	}

	/// <summary>
	/// Returns true when the click must be ignored: either a hit on a UI collider inside the
	/// playfield, or any point outside it. Inside the playfield it also strips Range and Bullet
	/// colliders from targets through the ref parameter, so later handlers ignore them, including
	/// SelectGround's empty test.
	/// </summary>
	bool FilterInvalid(Vector2 point, ref Collider2D[] targets)
	{
		if ((point.x > Define.BorderLengthX) && (point.x < Define.ScreenX - Define.BorderLengthX)
			&& (point.y > Define.BorderLengthY) && (point.y < Define.ScreenY - Define.BorderLengthY))
		{
			// 1. 过滤不攻击塔的攻击范围
			// 2. 过滤子弹，他们的跟踪会导致错误
			List<Collider2D> newList = new List<Collider2D>();
			foreach (Collider2D collider in targets)
			{
				// A UI hit returns at once and leaves targets unfiltered, since the caller stops
				// anyway.
				if (collider.tag == "UI")
					return true;

				if ((collider.tag != "Range") && (collider.tag != "Bullet"))
					newList.Add(collider);
			}

			targets = newList.ToArray();

			return false;
		}

		// Points in the left or right border strip get a not-clickable marker at the centre of the
		// cell under them; points above or below the playfield are dropped without one.
		if ((point.y > Define.BorderLengthY) && (point.y < Define.ScreenY - Define.BorderLengthY))
		{
			// 可以稍微点一下边界
			int x = ((int)point.x - Define.BorderLengthX) / Define.BaseLength;
			if (point.x < Define.BorderLengthX)
				--x;

			x = x * Define.BaseLength + Define.BaseLength / 2 + Define.BorderLengthX;
			int y = (((int)point.y - Define.BorderLengthY) / Define.BaseLength * Define.BaseLength)
					+ Define.BaseLength / 2 + Define.BorderLengthY;
			GameObject obj = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.CanNotClickPrefab);
			obj.transform.position = new Vector3(x, y, obj.transform.position.z);
		}

		return true;
	}

	/// <summary>
	/// Clears at most one selection, checking avatar, then tower, then ground, and returns true if
	/// one was cleared. Range children go back to Define.RangeSpriteZ, undoing the
	/// RangeSpriteFloatZ depth set on selection.
	/// </summary>
	bool ReleaseSelected()
	{
		// Unity's bool test is false for destroyed objects, so a selection whose object has since
		// been destroyed is skipped rather than touched.
		if ((SelectedAvatar != null) && (SelectedAvatar))
		{
			if (Global.GlobalObj.Effect)
			{
				AudioSource.PlayClipAtPoint(CloseMenu, Vector3.zero);
			}

			for (int i = 0; i < SelectedAvatar.transform.childCount; ++i)
			{
				Transform child = SelectedAvatar.transform.GetChild(i);
				if (child.tag == "Range")
				{
					child.transform.localPosition = new Vector3(
						child.transform.localPosition.x, child.transform.localPosition.y, Define.RangeSpriteZ);
					break;
				}
			}

			SelectedAvatar = null;
			return true;
		}
		else if ((SelectedTower != null) && (SelectedTower))
		{
			if (Global.GlobalObj.Effect)
			{
				AudioSource.PlayClipAtPoint(CloseMenu, Vector3.zero);
			}

			Destroy(SelectedTowerUI);
			SelectedTowerUI = null;

			// Tower range sprites sit under a child named Tower rather than under the tower root,
			// the same lookup SelectTower uses.
			Transform Tower = SelectedTower.transform.FindChild("Tower");

			for (int i = 0; i < Tower.transform.childCount; ++i)
			{
				Transform child = Tower.transform.GetChild(i);
				if (child.tag == "Range")
				{
					child.transform.localPosition = new Vector3(
						child.transform.localPosition.x, child.transform.localPosition.y, Define.RangeSpriteZ);
					break;
				}
			}

			SelectedTower = null;
			return true;
		}
		else if ((SelectedGround != null) && (SelectedGround))
		{
			if (Global.GlobalObj.Effect)
			{
				AudioSource.PlayClipAtPoint(CloseMenu, Vector3.zero);
			}

			Destroy(SelectedGround);
			SelectedGround = null;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only for a press on a living avatar, recording the press point and MovingAvatar
	/// for the drag logic. A dead avatar's reference is dropped so it cannot be dragged.
	/// </summary>
	bool CheckAvatar(Vector2 point, Collider2D[] targets)
	{
		Collider2D avatarTarget = null;
		foreach (Collider2D collider in targets)
		{
			if (collider.tag == "Avatar")
			{
				avatarTarget = collider;
				break;
			}
		}

		if (avatarTarget == null)
		{
			return false;
		}

		LastPoint = point;
		MovingAvatar = avatarTarget.GetComponent<Avatar>();
		if (MovingAvatar.Status == Avatar.AvatarStatus.Dead)
		{
			MovingAvatar = null;
			return false;
		}
		
		// prepare moving
		return true;
	}

	bool SelectAvatar(Vector2 point, Collider2D[] targets)
	{
		Collider2D avatarTarget = null;
		foreach (Collider2D collider in targets)
		{
			if (collider.tag == "Avatar")
			{
				avatarTarget = collider;
				break;
			}
		}

		// The avatar counts as clicked only when the release lies within
		// Define.MoveAvatarCheckDistance of the press point CheckAvatar last recorded.
		if ((avatarTarget == null) || (Vector2.Distance(LastPoint, point) > Define.MoveAvatarCheckDistance))
		{
			return false;
		}

		if (Global.GlobalObj.Effect)
		{
			AudioSource.PlayClipAtPoint(OpenMenu, Vector3.zero);
		}
		
		SelectedAvatar = avatarTarget.GetComponent<Avatar>();
		for (int i = 0; i < SelectedAvatar.transform.childCount; ++i)
		{
			Transform child = SelectedAvatar.transform.GetChild(i);
			if (child.tag == "Range")
			{
				// The range sprite's depth changes to RangeSpriteFloatZ while the avatar is
				// selected; ReleaseSelected restores it.
				child.transform.localPosition = new Vector3(
					child.transform.localPosition.x, child.transform.localPosition.y, Define.RangeSpriteFloatZ);
				break;
			}
		}

		return true;
	}

	bool SelectTower(Vector2 point, Collider2D[] targets)
	{
		Collider2D towerTarget = null;
		foreach (Collider2D collider in targets)
		{
			if (collider.tag == "Tower")
			{
				towerTarget = collider;
				break;
			}
		}

		if (towerTarget == null)
			return false;

		if (Global.GlobalObj.Effect)
		{
			AudioSource.PlayClipAtPoint(OpenMenu, Vector3.zero);
		}

		SelectedTower = towerTarget.GetComponent<Tower>();

		Transform Tower = SelectedTower.transform.FindChild("Tower");
		for (int i = 0; i < Tower.transform.childCount; ++i)
		{
			Transform child = Tower.transform.GetChild(i);
			if (child.tag == "Range")
			{
				child.transform.localPosition = new Vector3(
					child.transform.localPosition.x, child.transform.localPosition.y, Define.RangeSpriteFloatZ);
				break;
			}
		}

		// The popup is centred over the tower but keeps the prefab's own z, and it receives the
		// tower it acts on.
		SelectedTowerUI = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.TowerUIPrefab));
		SelectedTowerUI.transform.position = new Vector3(SelectedTower.transform.position.x,
			SelectedTower.transform.position.y, SelectedTowerUI.transform.position.z);
		SelectedTowerUI.GetComponent<TowerUI>().SelectedTower = SelectedTower;

		return true;
	}

	/// <summary>
	/// Enemies and Culture objects are both targetable, and the first such collider wins. Clicking
	/// the already tagged target removes the tag; clicking another target moves it.
	/// </summary>
	bool SelectTarget(Vector2 point, Collider2D[] targets)
	{
		Collider2D enemyTarget = null;
		// 先选敌人
		foreach (Collider2D collider in targets)
		{
			if ((collider.tag == "Enemy") || (collider.tag == "Culture"))
			{
				enemyTarget = collider;
				break;
			}
		}

		if (enemyTarget == null)
		{
			return false;
		}
		
		if (Global.GlobalObj.Effect)
		{
			AudioSource.PlayClipAtPoint(TargetSelect, Vector3.zero);
		}

		if ((SelectedTag != null) && (SelectedTag))
		{
			// Destroy is deferred to the end of the frame, so the tag's parent can still be read
			// right after the call.
			Destroy(SelectedTag);
			if (SelectedTag.transform.parent == enemyTarget.transform)
			{
				SelectedTag = null;
				return true;
			}
		}

		SelectedTag = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.SelectedTagPrefab);
		// 把自己作为目标的孩子，敌人死亡会删除本body
		SelectedTag.transform.parent = enemyTarget.transform;
		// 放于敌人的血槽上方
		Vector3 pos = enemyTarget.transform.FindChild("BloodBar").localPosition;
		pos.y += Define.SelectedTagFromBloodBarY;
		SelectedTag.transform.localPosition = pos;

		return true;
	}

	bool SelectGround(Vector2 point, Collider2D[] targets)
	{
		if (targets.Length > 0)
			return false;
		
		if (Global.GlobalObj.Effect)
		{
			AudioSource.PlayClipAtPoint(OpenMenu, Vector3.zero);
		}

		SelectedGround = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.SelectedGroundPrefab);
		
		// 4xN model
		SelectedGround.transform.position = new Vector3(
			(((int)point.x - Define.BorderLengthX)
				/ Define.BaseLength * Define.BaseLength + Define.BorderLengthX + Define.BaseLength / 2),
			(((int)point.y - Define.BorderLengthY)
				/ Define.BaseLength * Define.BaseLength + Define.BorderLengthY + Define.BaseLength / 2),
			GlobalPrefab.GlobalPrefabObj.SelectedGroundPrefab.transform.position.z);

		// An unnamed container holds the construct buttons so the whole menu can be shifted above
		// or below the cell in one step.
		GameObject group = new GameObject();
		group.transform.parent = SelectedGround.transform;

		// Constructs are laid out four per row, with rows counted by ceiling division and the
		// first row centred. For 6 constructs, totalRow is 2 and offsetX is 4, so columns sit at
		// -3/2, -1/2, 1/2 and 3/2 cell widths and rows at +1/2 and -1/2 cell heights. With fewer
		// than four, offsetX equals the count; with none, the group stays empty.
		int totalRow = (CurrentLevelConfig.Constructs.Length + 4 - 1) / 4;
		int offsetX;
		if (CurrentLevelConfig.Constructs.Length >= 4)
		{
			offsetX = 4;
		}
		else
		{
			offsetX = CurrentLevelConfig.Constructs.Length % 4;
		}

		int constX = -(offsetX - 1) * Define.BaseLength / 2;
		int constY = (totalRow - 1) * Define.BaseLength / 2;
		for (int i = 0; i < CurrentLevelConfig.Constructs.Length; ++i)
		{
			GameObject obj = (GameObject)Instantiate(CurrentLevelConfig.Constructs[i]);
			obj.transform.parent = group.transform;
			obj.transform.localPosition = new Vector3(constX + Define.BaseLength * (i % 4),
				constY - Define.BaseLength * (i / 4), 0);
		}

		// 下边界判断
		constY = (totalRow + 1) * Define.BaseLength / 2;
		// The group is lifted by (totalRow + 1) half cells, which puts the bottom row just above
		// the selected cell; for 2 rows the lift is 1.5 cells. If the group centre plus half a
		// cell would pass ScreenY - BorderLengthY, the offset is negated and the menu goes below
		// the cell.
		if (SelectedGround.transform.position.y + constY + Define.BaseLength / 2 >
			(Define.ScreenY - Define.BorderLengthY))
		{
			constY = -constY;
		}
		group.transform.localPosition = new Vector3(0, constY, Define.PopupUIZ);

		return true;
	}

	/// <summary>
	/// Freezes time, swaps to the Resume button, and hides the children of the mode's banner while
	/// the Pausing banner shows. SpeedScale is left untouched so that resuming can restore it.
	/// </summary>
	void OnPauseClicked()
	{
		Pause = true;
		Time.timeScale = 0;

        PauseButton.SetActive(false);
        ResumeButton.SetActive(true);

		Transform PausingBanner = TopBanner.FindChild("Pausing");
		PausingBanner.gameObject.SetActive(true);

		switch (LMode)
		{
		case LevelConfig.LevelMode.KillEnemy:
			// Banner
			Transform WaveBanner = TopBanner.FindChild("WaveBanner");
			for (int i = 0; i < WaveBanner.childCount; ++i)
			{
				WaveBanner.GetChild(i).gameObject.SetActive(false);
			}
			break;
		case LevelConfig.LevelMode.DestoryCulture:
		case LevelConfig.LevelMode.Time:
			// Banner
			Transform BloodBanner = TopBanner.FindChild("BloodBanner");
			for (int i = 0; i < BloodBanner.childCount; ++i)
			{
				BloodBanner.GetChild(i).gameObject.SetActive(false);
			}
			break;
		}
	}

	void OnResumeClicked()
	{
		Pause = false;
		// Restores SpeedScale rather than 1, so a game at 2x stays at 2x after resuming.
		Time.timeScale = SpeedScale;

		PauseButton.SetActive(true);
		ResumeButton.SetActive(false);
		
		Transform PausingBanner = TopBanner.FindChild("Pausing");
		PausingBanner.gameObject.SetActive(false);
		
		switch (LMode)
		{
		case LevelConfig.LevelMode.KillEnemy:
			// Banner
			Transform WaveBanner = TopBanner.FindChild("WaveBanner");
			for (int i = 0; i < WaveBanner.childCount; ++i)
			{
				WaveBanner.GetChild(i).gameObject.SetActive(true);
			}
			break;
		case LevelConfig.LevelMode.DestoryCulture:
		case LevelConfig.LevelMode.Time:
			// Banner
			Transform BloodBanner = TopBanner.FindChild("BloodBanner");
			for (int i = 0; i < BloodBanner.childCount; ++i)
			{
				BloodBanner.GetChild(i).gameObject.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// The 1x button is the visible one at normal speed, and clicking it switches to 2x and shows
	/// the 2x button, which switches back. Time.timeScale changes only when not paused, so a speed
	/// change made during a pause takes effect on resume.
	/// </summary>
	void OnSpeed1XClicked()
	{
		SpeedScale = 2;
		
		Speed1XButton.SetActive(false);
		Speed2XButton.SetActive(true);
		if (!Pause)
		{
			Time.timeScale = SpeedScale;
		}
	}

	void OnSpeed2XClicked()
	{
		SpeedScale = 1;
		
		Speed2XButton.SetActive(false);
		Speed1XButton.SetActive(true);
		if (!Pause)
		{
			Time.timeScale = SpeedScale;
		}
	}

	void OnLevelMenuClicked()
	{
		Instantiate(GlobalPrefab.GlobalPrefabObj.LevelMenuDialogPrefab);
	}
	
	void OnAddCoinsClicked()
	{
		Instantiate(GlobalPrefab.GlobalPrefabObj.ExchangeCoinsDialogPrefab);
	}

	/// <summary>
	/// Resets static state shared across scenes so the next level starts with empty spawn and saved
	/// dialog lists and no stale GameCtrlObj.
	/// </summary>
	public static void CloseCurrentLevel()
	{
		Spawn.SpawnList.Clear();
		ModalDialog.SavedDialogStatus.Clear();
        GameCtrlObj = null;
	}

	/// <summary>
	/// Shows the top banner and countdown that match LMode: waves for KillEnemy, the blood banner
	/// with the boss logo plus the countdown for Time, and the blood banner with the camp logo for
	/// DestoryCulture.
	/// </summary>
	void InitUIItem()
	{
		switch (LMode)
		{
		case LevelConfig.LevelMode.KillEnemy:
			// Banner
			TopBanner.FindChild("WaveBanner").gameObject.SetActive(true);
			TopBanner.FindChild("BloodBanner").gameObject.SetActive(false);
			ButtomBanner.FindChild("CountDown").gameObject.SetActive(false);
			break;
		case LevelConfig.LevelMode.Time:
			// Banner
			TopBanner.FindChild("WaveBanner").gameObject.SetActive(false);
			Transform BloodBanner = TopBanner.FindChild("BloodBanner");
			BloodBanner.gameObject.SetActive(true);
			BloodBanner.FindChild("LogoCamp").gameObject.SetActive(false);
			BloodBanner.FindChild("LogoBoss").gameObject.SetActive(true);
			ButtomBanner.FindChild("CountDown").gameObject.SetActive(true);
			break;
		case LevelConfig.LevelMode.DestoryCulture:
			// Banner
			TopBanner.FindChild("WaveBanner").gameObject.SetActive(false);
			Transform BloodBanner2 = TopBanner.FindChild("BloodBanner");
			BloodBanner2.gameObject.SetActive(true);
			BloodBanner2.FindChild("LogoCamp").gameObject.SetActive(true);
			BloodBanner2.FindChild("LogoBoss").gameObject.SetActive(false);
			ButtomBanner.FindChild("CountDown").gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Saves periodically, then judges the end for the current mode. A win or loss stops time and
	/// opens the level end dialog with Victory set, and a win also settles income. LevelEnd then
	/// stays true, so this happens only once.
	/// </summary>
	void UpdateLevel()
	{
		SaveTimer += Time.deltaTime;
		if (SaveTimer > Define.SaveIntervalSeconds)
		{
			SaveTimer = 0;
			Global.Save();
		}

		switch (LMode)
		{
		case LevelConfig.LevelMode.KillEnemy:
			if (End.EndObj.Health <= 0)
			{
				LevelEnd = true;
				Time.timeScale = 0;
				ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
											.GetComponent<ModalDialog>();
				newDialog.Property["Victory"] = false;
			}
			else
			{
				// Victory needs every spawner in Spawn.SpawnList to report LevelEnd and no object
				// tagged Enemy to remain. LevelEnd is set optimistically and reset when either
				// check fails, so it is judged again next frame; an empty spawner list counts as
				// finished.
				LevelEnd = true;
				foreach (Spawn child in Spawn.SpawnList)
				{
					if (!child.LevelEnd)
					{
						LevelEnd = false;
						break;
					}
				}

				if (LevelEnd)
				{
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					if (enemies.Length == 0)
					{
						Time.timeScale = 0;
						ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
													.GetComponent<ModalDialog>();
						newDialog.Property["Victory"] = true;
						SettleIncome();
					}
					else
					{
						LevelEnd = false;
					}
				}
			}
			break;
		case LevelConfig.LevelMode.Time:
			// In Time mode, running out the countdown is a loss; otherwise victory is judged the
			// same way as in KillEnemy.
			if (CountDown.CountDownObj.CurrentSeconds <= 0)
			{
				LevelEnd = true;
				Time.timeScale = 0;

				ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
											.GetComponent<ModalDialog>();
				newDialog.Property["Victory"] = false;
			}
			else
			{
				LevelEnd = true;
				foreach (Spawn child in Spawn.SpawnList)
				{
					if (!child.LevelEnd)
					{
						LevelEnd = false;
						break;
					}
				}

				if (LevelEnd)
				{
					GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					if (enemies.Length == 0)
					{
						Time.timeScale = 0;
						ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
													.GetComponent<ModalDialog>();
						newDialog.Property["Victory"] = true;
						SettleIncome();
					}
					else
					{
						LevelEnd = false;
					}
				}
			}
			break;
		case LevelConfig.LevelMode.DestoryCulture:
			// The loss is checked first, so a frame where both the base health is gone and the
			// target is destroyed counts as a loss. Victory comes once DestoryCultureModeTarget
			// has been destroyed, which Unity's bool test reports as false.
			if (End.EndObj.Health <= 0)
			{
				LevelEnd = true;
				Time.timeScale = 0;
				
				ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
											.GetComponent<ModalDialog>();
				newDialog.Property["Victory"] = false;
			}
			else if (!DestoryCultureModeTarget)
			{
				LevelEnd = true;
				Time.timeScale = 0;
				
				ModalDialog newDialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.LevelEndDialogPrefab))
											.GetComponent<ModalDialog>();
				newDialog.Property["Victory"] = true;
				SettleIncome();
			}
			break;
		}
	}

	void CreateAvatarShadow()
	{
		// The shadow shows the first frame of the clip named by StandbyAni[2] on the dragged
		// avatar.
		int spriteId = MovingAvatar.GetComponent<tk2dSpriteAnimator>().GetClipByName(MovingAvatar.StandbyAni[2]).frames[0].spriteId;
		
		MovingAvatarShadow = (GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.AvatarShadowPrefab);
		MovingAvatarShadow.GetComponent<tk2dSprite>().SetSprite(spriteId);
	}

	void UpdateAvatarPos(Vector2 pos)
	{
		MovingAvatarShadow.transform.position = new Vector3(pos.x, pos.y,
		                                                    MovingAvatarShadow.transform.position.z);
	}

	void DestoryAvatarShadow()
	{
		Destroy(MovingAvatarShadow);
	}

	/// <summary>
	/// Drops the avatar only inside the playfield, snapping to the centre of the cell under the
	/// point. A Tower, Avatar, Culture or Road collider at that centre cancels the move, and the
	/// avatar stays where it was.
	/// </summary>
	void MoveAvatar(Vector2 pos)
	{
		if ((pos.x > Define.BorderLengthX) && (pos.x < Define.ScreenX - Define.BorderLengthX)
			&& (pos.y > Define.BorderLengthY) && (pos.y < Define.ScreenY - Define.BorderLengthY))
		{
			// MovingAvatar is cleared before the occupancy test, so a rejected drop still ends
			// this drag.
			Avatar movingAvatar = MovingAvatar;
			// prevent be moved again
			MovingAvatar = null;
			// Truncating to int and dividing by BaseLength gives the cell index. For example, a
			// point 2.7 cells past the border maps to cell 2, whose centre is 2.5 cells past the
			// border.
			Vector2 newPos = new Vector2((((int)pos.x - Define.BorderLengthX) / Define.BaseLength * Define.BaseLength +
				Define.BorderLengthX + Define.BaseLength / 2), (((int)pos.y - Define.BorderLengthY) / Define.BaseLength *
				Define.BaseLength + Define.BorderLengthY + Define.BaseLength / 2));
			Collider2D[] targets = Physics2D.OverlapPointAll(newPos);
			foreach (Collider2D collider in targets)
			{
				if ((collider.tag == "Tower") || (collider.tag == "Avatar")
					|| (collider.tag == "Culture") || (collider.tag == "Road"))
				{
					return;
				}
			}
			movingAvatar.MoveTo(newPos);
		}
		return;
    }

	/// <summary>
	/// Replaces this level's entry, keyed by the scene name parsed as a ushort, with a new
	/// LevelSaveData and saves at once. A scene name that is not a decimal number within ushort
	/// range makes ushort.Parse throw.
	/// </summary>
	void SettleIncome()
	{
		Global.GlobalObj.LevelSaveDataDict[ushort.Parse(Application.loadedLevelName)] = new LevelSaveData();
		Global.Save();
	}
}

/// <summary>
/// Serializable so TowerIntroduceContents can be edited in the Inspector; Start hands the list to
/// the introduction dialog as IntroduceList.
/// </summary>
[Serializable]
public class TowerIntroduceContent
{
	public string Logo;
	public string Name;
	public string Text;
}
