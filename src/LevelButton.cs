/*
 * Map level button whose GameObject name is the scene to load; loading goes through the Loading
 * scene.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
  public GameObject LevelCfg;
  
  // Use this for initialization
  void Start () {
    GetComponent<tk2dUIItem>().OnClick += LevelButton_OnClick;
  }

  private void LevelButton_OnClick() {
    if (Global.GlobalObj.InfiniteHearts) {
      Loading.LoadingScene = name;
      Application.LoadLevel("Loading");
      return;
    }
    
    if (Global.GlobalObj.Hearts == 0) {
      Instantiate(GlobalPrefab.GlobalPrefabObj.ExchangeHeartDialogPrefab);
    } else {
      ModalDialog Dialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.ExpendHeartDialogPrefab)).GetComponent<ModalDialog>();
      // The heart is spent between recording From and To, so the dialog gets both counts.
      Dialog.Property["From"] = Global.GlobalObj.Hearts;
      Global.UseHeart();
      Dialog.Property["To"] = Global.GlobalObj.Hearts;

      Dialog.Property["Level"] = name;
    }
  }
}
