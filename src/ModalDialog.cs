/*
 * Stacks modal dialogs. On Start a wrapper disables every tk2dUIItem in the scene and records its
 * enabled state. It then hides the dialog below it on the shared stack, or freezes time if it is
 * the first dialog and a GameCtrl exists. Finally it pushes itself and instantiates Dialog as its
 * child. DestoryDialog reverses these steps and destroys the wrapper.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ModalDialog : MonoBehaviour
{
    public GameObject Dialog;

    /// <summary>
    /// Child dialogs such as LevelEnd read this table from their parent in their own Start.
    /// </summary>
    internal Hashtable Property = new Hashtable();
    private Dictionary<tk2dUIItem, bool> SavedUIItemStatus = new Dictionary<tk2dUIItem, bool>();

    public static Stack<GameObject> SavedDialogStatus = new Stack<GameObject>();

    void Start()
    {
        tk2dUIItem[] UIItems = GameObject.FindObjectsOfType<tk2dUIItem>();
        foreach (var item in UIItems)
        {
            SavedUIItemStatus[item] = item.enabled;
            item.enabled = false;
        }

        if (SavedDialogStatus.Count > 0)
        {
            SavedDialogStatus.Peek().SetActive(false);
        }
        else if (GameCtrl.GameCtrlObj != null)
        {
            Time.timeScale = 0.0f;
        }

        // Dialog is instantiated after the disable pass, so its own UI items keep their enabled
        // state.
        SavedDialogStatus.Push(gameObject);
        ((GameObject)Instantiate(Dialog)).transform.parent = gameObject.transform;
    }

    public void DestoryDialog()
    {
        foreach (var item in SavedUIItemStatus)
        {
            // Items destroyed in the meantime test false through Unity's object bool check and are
            // skipped.
            if (item.Key)
            {
                item.Key.enabled = item.Value;
            }
        }

        SavedDialogStatus.Pop();
        if (SavedDialogStatus.Count > 0)
        {
            SavedDialogStatus.Peek().SetActive(true);
        }
        else if (GameCtrl.GameCtrlObj != null && !GameCtrl.GameCtrlObj.Pause)
        {
            Time.timeScale = GameCtrl.GameCtrlObj.SpeedScale;
        }
        Destroy(gameObject);
    }
}
