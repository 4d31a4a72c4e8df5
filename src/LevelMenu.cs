/*
 * Backs the in-level menu. Continue closes the dialog, Reset restarts the current scene, Return to
 * Map leaves the level, and Share shows a wait dialog. Reset follows the same heart rule as
 * LevelEnd's retry: it uses and saves one heart, or with none it goes to the map with
 * HeartBar.OpenExchange set.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour {

	void Start () {
        transform.FindChild("Continue").GetComponent<tk2dUIItem>().OnClick += OnContinueClicked;
        transform.FindChild("Reset").GetComponent<tk2dUIItem>().OnClick += OnResetClicked;
        transform.FindChild("ReturnToMap").GetComponent<tk2dUIItem>().OnClick += OnReturnToMapClicked;
        transform.FindChild("Share").GetComponent<tk2dUIItem>().OnClick += OnShareClicked;
    }

    private void OnContinueClicked()
    {
        // Closing through the parent ModalDialog re-enables the saved UI items and restores the
        // time scale.
        transform.parent.GetComponent<ModalDialog>().DestoryDialog();
    }

    private void OnResetClicked()
    {
        if (Global.GlobalObj.Hearts > 0)
        {
            Global.UseHeart();
            // Saving before the scene load means the used heart is stored before the level
            // reloads.
            Global.Save();
            GameCtrl.CloseCurrentLevel();
            Loading.LoadingScene = Application.loadedLevelName;
            Application.LoadLevel("Loading");
        }
        else
        {
            HeartBar.OpenExchange = true;
            GameCtrl.CloseCurrentLevel();
            Loading.LoadingScene = "Map";
            Application.LoadLevel("Loading");
        }
    }

    private void OnReturnToMapClicked()
    {
        GameCtrl.CloseCurrentLevel();
        Loading.LoadingScene = "Map";
        Application.LoadLevel("Loading");
    }

    private void OnShareClicked() {
        Instantiate(GlobalPrefab.GlobalPrefabObj.PleaseWaitDialogPrefab);
    }
}
