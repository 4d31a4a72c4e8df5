/*
 * Runs a help dialog with three tabs, one visible at a time: a paged help section, an enemy
 * section and a tower catalogue. Start wires the tab switches, the close button, the arrows and
 * the tower pads, opens the help tab, and builds CurrentTowers from TowerContents filtered by
 * Global.GlobalObj.TowerExhibit. CurrentHelpPage picks the help page, CurrentFirstDisplayTower is
 * the start of a six-pad window, and SelectedTower indexes CurrentTowers. Each handler changes one
 * of these and then redraws through SyncHelpDisplay or SyncTowerDisplay.
 */
using UnityEngine;
using System.Collections.Generic;

public class Help : MonoBehaviour {

    /// <summary>
    /// The full tower list. Its order is the order of the pads, and only entries whose Name appears
    /// in TowerExhibit are shown.
    /// </summary>
    public List<TowerContent> TowerContents;

    private GameObject HelpTab;
    private GameObject EnemyTab;
    private GameObject TowerTab;

    /// <summary>
    /// Each arrow has a clickable button object and a companion object shown in its place. The Sync
    /// methods keep exactly one of each pair active, swapping them at the ends of the range.
    /// </summary>
    private GameObject HelpTabLeftButton;
    private GameObject HelpTabLeft;
    private GameObject HelpTabRightButton;
    private GameObject HelpTabRight;
    private GameObject TowerTabLeftButton;
    private GameObject TowerTabLeft;
    private GameObject TowerTabRightButton;
    private GameObject TowerTabRight;
    private Transform HelpPage;
    private Transform TowerBar;
    /// <summary>
    /// Must match the number of children under the help Page transform, because SyncHelpDisplay
    /// fetches children 0 to HelpPageCount - 1 by index.
    /// </summary>
    private static int HelpPageCount = 2;
    /// <summary>
    /// Must match the children named Pad0 to Pad5 under the tower Bar, because pads are found by
    /// building those names.
    /// </summary>
    private static int TowerPlaceCount = 6;
    private tk2dSprite TowerLogo;
    private tk2dSprite TowerName;
    private tk2dSprite TowerText;

    private int CurrentHelpPage;
    /// <summary>
    /// Index in CurrentTowers of the tower shown on Pad0.
    /// </summary>
    private int CurrentFirstDisplayTower = 0;
    /// <summary>
    /// A value of -1 means nothing is selected, and SyncTowerDisplay then hides the logo, name and
    /// text sprites.
    /// </summary>
    private int SelectedTower = -1;
    private List<TowerContent> CurrentTowers = new List<TowerContent>();

	void Start () {
        HelpTab = transform.FindChild("Help").gameObject;
        EnemyTab = transform.FindChild("Enemy").gameObject;
        TowerTab = transform.FindChild("Tower").gameObject;

        HelpTab.transform.FindChild("EnemySelect").GetComponent<tk2dUIItem>().OnClick += OnEnemySelected;
        HelpTab.transform.FindChild("TowerSelect").GetComponent<tk2dUIItem>().OnClick += OnTowerSelected;
        EnemyTab.transform.FindChild("HelpSelect").GetComponent<tk2dUIItem>().OnClick += OnHelpSelected;
        EnemyTab.transform.FindChild("TowerSelect").GetComponent<tk2dUIItem>().OnClick += OnTowerSelected;
        TowerTab.transform.FindChild("HelpSelect").GetComponent<tk2dUIItem>().OnClick += OnHelpSelected;
        TowerTab.transform.FindChild("EnemySelect").GetComponent<tk2dUIItem>().OnClick += OnEnemySelected;
        transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnClose;

        HelpTabLeftButton = HelpTab.transform.FindChild("LeftButton").gameObject;
        HelpTabLeft = HelpTab.transform.FindChild("Left").gameObject;
        HelpTabRightButton = HelpTab.transform.FindChild("RightButton").gameObject;
        HelpTabRight = HelpTab.transform.FindChild("Right").gameObject;

        TowerTabLeftButton = TowerTab.transform.FindChild("Bar").FindChild("LeftButton").gameObject;
        TowerTabLeft = TowerTab.transform.FindChild("Bar").FindChild("Left").gameObject;
        TowerTabRightButton = TowerTab.transform.FindChild("Bar").FindChild("RightButton").gameObject;
        TowerTabRight = TowerTab.transform.FindChild("Bar").FindChild("Right").gameObject;

        HelpTabLeftButton.GetComponent<tk2dUIItem>().OnClick += OnHelpTabLeftButton;
        HelpTabRightButton.GetComponent<tk2dUIItem>().OnClick += OnHelpTabRightButton;
        TowerTabLeftButton.GetComponent<tk2dUIItem>().OnClick += OnTowerTabLeftButton;
        TowerTabRightButton.GetComponent<tk2dUIItem>().OnClick += OnTowerTabRightButton;

        HelpPage = HelpTab.transform.FindChild("Page");
        TowerBar = TowerTab.transform.FindChild("Bar");

        TowerLogo = TowerTab.transform.FindChild("Logo").GetComponent<tk2dSprite>();
        TowerName = TowerTab.transform.FindChild("Name").GetComponent<tk2dSprite>();
        TowerText = TowerTab.transform.FindChild("Text").GetComponent<tk2dSprite>();
        for (int i = 0; i < TowerPlaceCount; i++)
        {
            // OnClickUIItem passes the clicked item, so one handler serves all pads and reads the
            // pad number from the item's name.
            TowerBar.FindChild("Pad" + i.ToString()).GetComponent<tk2dUIItem>().OnClickUIItem += OnTowerSelect;
        }

        // OnHelpSelected redraws only the help pages, so it can run before CurrentTowers is
        // filled.
        OnHelpSelected();
        // When TowerExhibit is non-empty, tower 0 is preselected. SyncTowerDisplay then fills the
        // detail sprites from CurrentTowers[0].
        if (Global.GlobalObj.TowerExhibit.Count > 0)
        {
            SelectedTower = 0;
        }
        // Filtering keeps the order of TowerContents, not the order of TowerExhibit. An exhibited
        // name with no matching entry adds nothing.
        foreach (var item in TowerContents)
        {
            if (Global.GlobalObj.TowerExhibit.Contains(item.Name))
            {
                CurrentTowers.Add(item);
            }
        }
	}

    private void OnHelpSelected()
    {
        HelpTab.SetActive(true);
        EnemyTab.SetActive(false);
        TowerTab.SetActive(false);
        SyncHelpDisplay();
    }

    /// <summary>
    /// The enemy tab has no paging or selection state here, so nothing is redrawn.
    /// </summary>
    private void OnEnemySelected()
    {
        HelpTab.SetActive(false);
        EnemyTab.SetActive(true);
        TowerTab.SetActive(false);
    }

    private void OnTowerSelected()
    {
        HelpTab.SetActive(false);
        EnemyTab.SetActive(false);
        TowerTab.SetActive(true);
        SyncTowerDisplay();
    }

    private void SyncHelpDisplay()
    {
        // Only the child at CurrentHelpPage stays active, and the others are hidden.
        for (int i = 0; i < HelpPageCount; i++)
        {
            GameObject go = HelpPage.GetChild(i).gameObject;
            if (i == CurrentHelpPage)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }

        if (CurrentHelpPage == 0)
        {
            HelpTabLeftButton.SetActive(false);
            HelpTabLeft.SetActive(true);
        }
        else
        {
            HelpTabLeftButton.SetActive(true);
            HelpTabLeft.SetActive(false);
        }
        if (CurrentHelpPage == HelpPageCount - 1)
        {
            HelpTabRightButton.SetActive(false);
            HelpTabRight.SetActive(true);
        }
        else
        {
            HelpTabRightButton.SetActive(true);
            HelpTabRight.SetActive(false);
        }
    }

    private void SyncTowerDisplay()
    {
        // The first pass resets every pad to empty, disabled and unselected. This leaves pads past
        // the end of the list blank after the second pass.
        for (int i = 0; i < TowerPlaceCount; i++)
        {
            Transform Temp = TowerBar.FindChild("Pad" + i.ToString());
            Temp.GetComponent<tk2dUIItem>().enabled = false;
            Temp.FindChild("ButtonGraphic").GetComponent<tk2dSlicedSprite>().SetSprite(Define.TowerPadEmpty);
            Temp.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(Define.TowerLogoEmpty);
            Temp.transform.FindChild("Selected").gameObject.SetActive(false);
        }

        // The second pass fills the visible window. With 8 towers and CurrentFirstDisplayTower 2,
        // indices 2 to 7 go onto Pad0 to Pad5.
        for (int i = CurrentFirstDisplayTower; i < CurrentFirstDisplayTower + TowerPlaceCount && i < CurrentTowers.Count; i++)
        {
            Transform Temp = TowerBar.FindChild("Pad" + (i - CurrentFirstDisplayTower).ToString());
            Temp.GetComponent<tk2dUIItem>().enabled = true;
            Temp.FindChild("ButtonGraphic").GetComponent<tk2dSlicedSprite>().SetSprite(Define.TowerPad);
            Temp.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(CurrentTowers[i].Thumbnail);
            // The highlight shows only when the selected tower lies inside the visible window.
            if (i == SelectedTower)
            {
                Temp.FindChild("Selected").gameObject.SetActive(true);
            }
        }

        if (SelectedTower >= 0)
        {
            TowerLogo.gameObject.SetActive(true);
            TowerName.gameObject.SetActive(true);
            TowerText.gameObject.SetActive(true);
            // The detail sprites are set from the selected entry's Logo, Name and Text sprite
            // names.
            TowerLogo.SetSprite(CurrentTowers[SelectedTower].Logo);
            TowerName.SetSprite(CurrentTowers[SelectedTower].Name);
            TowerText.SetSprite(CurrentTowers[SelectedTower].Text);
        }
        else
        {
            TowerLogo.gameObject.SetActive(false);
            TowerName.gameObject.SetActive(false);
            TowerText.gameObject.SetActive(false);
        }

        if (CurrentFirstDisplayTower == 0)
        {
            TowerTabLeftButton.SetActive(false);
            TowerTabLeft.SetActive(true);
        }
        else
        {
            TowerTabLeftButton.SetActive(true);
            TowerTabLeft.SetActive(false);
        }
        // The right arrow turns off when the towers remaining from the window start fit in six
        // pads. With 8 towers, start 2 leaves 6 and the arrow is off; start 1 leaves 7 and it
        // stays on.
        if (TowerPlaceCount >= CurrentTowers.Count - CurrentFirstDisplayTower)
        {
            TowerTabRightButton.SetActive(false);
            TowerTabRight.SetActive(true);
        }
        else
        {
            TowerTabRightButton.SetActive(true);
            TowerTabRight.SetActive(false);
        }
    }

    private void OnClose()
    {
        transform.parent.GetComponent<ModalDialog>().DestoryDialog();
    }

    private void OnHelpTabLeftButton()
    {
        // The page range is kept only because SyncHelpDisplay hides this button at page 0 and the
        // right button on the last page.
        CurrentHelpPage--;
        SyncHelpDisplay();
    }

    private void OnHelpTabRightButton()
    {
        CurrentHelpPage++;
        SyncHelpDisplay();
    }

    private void OnTowerTabLeftButton()
    {
        // As with the help pages, the window start is bounded only by SyncTowerDisplay hiding the
        // arrow buttons at each end.
        CurrentFirstDisplayTower--;
        SyncTowerDisplay();
    }

    private void OnTowerTabRightButton()
    {
        CurrentFirstDisplayTower++;
        SyncTowerDisplay();
    }

    private void OnTowerSelect(tk2dUIItem item)
    {
        // Pad names have the form "Pad" plus a digit, so Substring(3) keeps the digit. For "Pad3"
        // with window start 4, SelectedTower becomes 7.
        string Name = item.name.Substring(3);
        int Number = int.Parse(Name);
        SelectedTower = CurrentFirstDisplayTower + Number;
        SyncTowerDisplay();
    }
}

/// <summary>
/// Sprite names for one tower. Name serves both as the key matched against TowerExhibit and as the
/// sprite shown for the tower's title.
/// </summary>
[System.Serializable]
public class TowerContent {
    public string Name;
    public string Text;
    public string Logo;
    public string Thumbnail;
}
