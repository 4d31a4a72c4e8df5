using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Content of the tower introduction dialog. It shows the first introduction of its list and adds
/// that tower to the gallery; Close opens the next introduction with the rest of the list, or the
/// start dialog after the last.
/// </summary>
public class TowerIntroduce : MonoBehaviour
{
    private Hashtable Property;
    private List<TowerIntroduceContent> IntroduceList;

    void Start()
    {
        Property = transform.parent.GetComponent<ModalDialog>().Property;
        IntroduceList = (List<TowerIntroduceContent>)Property["IntroduceList"];
        TowerIntroduceContent Content = IntroduceList[0];
        transform.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(Content.Logo);
        transform.FindChild("Name").GetComponent<tk2dSprite>().SetSprite(Content.Name);
        transform.FindChild("Text").GetComponent<tk2dSprite>().SetSprite(Content.Text);

        // 介绍过的塔加入图鉴
        Global.GlobalObj.TowerExhibit.Add(Content.Name);
        Global.Save();

        transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnCloseClicked;
    }

    private void OnCloseClicked()
    {
        transform.parent.GetComponent<ModalDialog>().DestoryDialog();
        if (IntroduceList.Count > 1)
        {
            ModalDialog newDialog = ((GameObject)Instantiate((GameObject)Property["TowerIntroduceDialogPrefab"]))
                                        .GetComponent<ModalDialog>();
            newDialog.Property["IntroduceList"] = IntroduceList.GetRange(1, IntroduceList.Count - 1);
            newDialog.Property["StartTimerDialogPrefab"] = Property["StartTimerDialogPrefab"];
            newDialog.Property["TowerIntroduceDialogPrefab"] = Property["TowerIntroduceDialogPrefab"];
        }
        else
        {
            Instantiate((GameObject)Property["StartTimerDialogPrefab"]);
        }
    }
}
