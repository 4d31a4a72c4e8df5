/*
 * Runs the world map: it sizes a horizontally draggable map from its background sprites, reveals
 * level buttons up to the first unplayed level and decorates them from the save data. Start hides
 * every level button and road segment, then walks levels from 1 upward. Each saved level shows its
 * button, a completion marker when all missions are done, its award sprite and the road onward,
 * while the first level without save data shows its mode sprite and ends the walk. It also opens
 * the daily reward dialog on a new day. Update lets a press on empty space drag the map sideways,
 * clamped to its edges.
 */
using System;

using UnityEngine;

public class GameMap : MonoBehaviour {
  private Camera UsingCamera;
  private bool dragging;
  private Vector2 LastPoint;
  /// <summary>
  /// Sum of the background sprite widths, used as the drag limit.
  /// </summary>
  private int MapWidth;
	
	// Use this for initialization
	void Start () {
    Time.timeScale = 1;

    UsingCamera = Camera.allCameras[0];
    
    Transform BackgroundTransform = transform.FindChild("Background");
    for (int i = 0; i < BackgroundTransform.childCount; i++) {
      MapWidth += (int)BackgroundTransform.GetChild(i).GetComponent<tk2dSprite>().GetBounds().size.x;
    }

    Transform LevelButtonTransform = transform.FindChild("LevelButton");
    for (int i = 0; i < LevelButtonTransform.childCount; i++) {
      LevelButtonTransform.GetChild(i).gameObject.SetActive(false);
    }

    Transform RoadTransfrom = transform.FindChild("Road");
    for (int i = 0; i < RoadTransfrom.childCount; i++) {
      RoadTransfrom.GetChild(i).gameObject.SetActive(false);
    }

    // Level numbers are ushort to match the save dictionary's keys, and buttons and roads are
    // found by that number as child name.
    for (ushort Index = 1; Index <= Define.LevelCount; Index++) {
      if (Global.GlobalObj.LevelSaveDataDict.ContainsKey(Index)) {
        
        Transform LevelButtonGraphicTransform = LevelButtonTransform.FindChild("" + Index);
        LevelButtonGraphicTransform.gameObject.SetActive(true);

        LevelSaveData saveDataObj = Global.GlobalObj.LevelSaveDataDict[Index];
        bool clear = true;
        foreach (bool value in saveDataObj.MissionStatus) {
          if (value == false) {
            clear = false;
            break;
          }
        }

        Transform LevelItemTransform = LevelButtonGraphicTransform.FindChild("ButtonGraphic");

        if (clear) {
          LevelItemTransform.FindChild("Buttom").gameObject.SetActive(false);
          LevelItemTransform.FindChild("MissionComplete").gameObject.SetActive(true);
        } 

        switch (saveDataObj.Award) {
        case LevelAward.Gold:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelAwardGoldSprite);
          break;
        case LevelAward.Silver:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelAwardSilverSprite);
          break;
        case LevelAward.Copper:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelAwardCopperSprite);
          break;
        }

        // The last level has no road leading on from it.
        if (Index < Define.LevelCount) {
          RoadTransfrom.FindChild("" + Index).gameObject.SetActive(true);
        }
      } else {
        Transform LevelButtonGraphicTransform = LevelButtonTransform.FindChild("" + Index);
        LevelButtonGraphicTransform.gameObject.SetActive(true);

        Transform LevelItemTransform = LevelButtonGraphicTransform.FindChild("ButtonGraphic");
        LevelConfig LevelCfgComponent = LevelButtonGraphicTransform.GetComponent<LevelButton>().LevelCfg.GetComponent<LevelConfig>();
        switch (LevelCfgComponent.Mode) {
        case LevelConfig.LevelMode.KillEnemy:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelModeKillEnemySprite);
          break;
        case LevelConfig.LevelMode.DestoryCulture:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelModeDestoryCultureSprite);
          break;
        case LevelConfig.LevelMode.Time:
          LevelItemTransform.GetComponent<tk2dSprite>().SetSprite(Define.LevelModeTimeSprite);
          break;
        }
        // Only the first unsaved level is revealed; every later one stays hidden.
        break;
      }
    }

    // Compares with today's date, so the dialog opens on the first map load of each new day; new
    // saves start at DateTime.MinValue and always qualify.
    if (Global.GlobalObj.DailyRewardLastDate != DateTime.Now.Date) {
      GameObject.Instantiate(GlobalPrefab.GlobalPrefabObj.DailyRewardDialogPrefab);
    }
  }
	
	// Update is called once per frame
	void Update () {
    // Map input is ignored while any modal dialog status is saved.
    if (ModalDialog.SavedDialogStatus.Count > 0) {
      return;
    }
    
    Vector3 CurrentPoint = UsingCamera.ScreenToWorldPoint(Input.mousePosition);
    Collider2D[] HitAllList = Physics2D.OverlapPointAll(CurrentPoint);
      
    if (Input.GetMouseButtonDown(0)) {
      // A drag starts only when the press hits no 2D collider, leaving presses on buttons to the
      // buttons.
      if (HitAllList.Length == 0) {
        dragging = true;
        LastPoint = CurrentPoint;
        return;
      }
    } else if (Input.GetMouseButtonUp(0)) {
      dragging = false;
      return;
    }

    if (dragging) {
      float DeltaX = CurrentPoint.x - LastPoint.x;
        
      Vector3 position = transform.position;
      position.x += DeltaX;
      // Clamps so the left edge never passes x = 0 and the right edge never passes the screen:
      // with ScreenX 960 and MapWidth 2000, x stays within -1040 to 0.
      if (position.x > 0) {
        position.x = 0;
      } else if (position.x < Define.ScreenX - MapWidth) {
        position.x = Define.ScreenX - MapWidth;
      }
      transform.position = position;
      
      LastPoint = CurrentPoint;
    }
	}
}
