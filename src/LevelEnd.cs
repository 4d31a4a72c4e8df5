/*
 * Fills in the end-of-level dialog from the Victory flag in the parent ModalDialog's Property
 * table. On a win it plays the win and cup sounds when effects are on and shows the victory panel.
 * Next goes to the next level, or retries if this is the last level. On a loss it shows the failed
 * panel with a mode-specific tip, and Next retries. Both outcomes show a random lesson sprite and
 * wire Home and Share. Level scenes are named by their number, which is parsed from
 * Application.loadedLevelName.
 */
using UnityEngine;
using Gameplay;
using System.Collections;

public class LevelEnd : MonoBehaviour {
    public AudioClip Win;
    public AudioClip Lose;
    public AudioClip Cup;

    void Start () {
        Hashtable Property = transform.parent.GetComponent<ModalDialog>().Property;
        // The creator of the dialog must store a bool under "Victory", because unboxing a missing
        // entry throws.
        bool Victory = (bool)Property["Victory"];
        if (Victory)
        {
            if (Global.GlobalObj.Effect)
            {
                AudioSource.PlayClipAtPoint(Win, Vector3.zero);
                AudioSource.PlayClipAtPoint(Cup, Vector3.zero);
            }
            Transform VictoryObj = transform.FindChild("Victory");
            VictoryObj.gameObject.SetActive(true);
            transform.FindChild("Failed").gameObject.SetActive(false);

            Transform Next = transform.FindChild("Next");
            // The scene name must parse as a ushort. In scene "12" with LevelCount 12, the button
            // becomes retry.
            if (ushort.Parse(Application.loadedLevelName) < Define.LevelCount)
            {
                Next.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndNextLevelLogo);
                Next.FindChild("Text").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndNextLevelText);
                Next.GetComponent<tk2dUIItem>().OnClick += OnNextLevelClicked;
            }
            else
            {
                Next.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndRetryLogo);
                Next.FindChild("Text").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndRetryText);
                Next.GetComponent<tk2dUIItem>().OnClick += OnRetryClicked;
            }

            tk2dSprite Desc = VictoryObj.FindChild("ClassPad").FindChild("Text").GetComponent<tk2dSprite>();
            // Random.Range with int arguments excludes the upper bound, so the +1 makes Index run
            // from 1 to ClassLessonCount inclusive.
            int Index = Random.Range(1, Define.ClassLessonCount + 1);
            Desc.SetSprite(string.Format(Define.ClassLessonSprite, Index));
        }
        else
        {
            if (Global.GlobalObj.Effect)
            {
                AudioSource.PlayClipAtPoint(Lose, Vector3.zero);
            }
            transform.FindChild("Victory").gameObject.SetActive(false);
            Transform FailedObj = transform.FindChild("Failed");
            FailedObj.gameObject.SetActive(true);

            tk2dSprite Desc = FailedObj.FindChild("ClassPad").FindChild("Text").GetComponent<tk2dSprite>();
            int Index = Random.Range(1, Define.ClassLessonCount + 1);
            Desc.SetSprite(string.Format(Define.ClassLessonSprite, Index));

            Transform Next = transform.FindChild("Next");
            Next.FindChild("Logo").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndRetryLogo);
            Next.FindChild("Text").GetComponent<tk2dSprite>().SetSprite(Define.LevelEndRetryText);
            Next.GetComponent<tk2dUIItem>().OnClick += OnRetryClicked;
            tk2dSprite Tip = FailedObj.transform.FindChild("Text").GetComponent<tk2dSprite>();
            switch (GameCtrl.GameCtrlObj.LMode)
            {
                case LevelConfig.LevelMode.KillEnemy:
                    Tip.SetSprite(Define.KillEnemyFailedSprite);
                    // The reached wave is taken from Level of the first spawn entry, and the total
                    // from the length of its MapSpawnConfig. Only SpawnList[0] is read.
                    tk2dSpriteAnimator[] CurrentWave = new tk2dSpriteAnimator[2];
                    tk2dSpriteAnimator[] TotalWave = new tk2dSpriteAnimator[2];
                    Util.GetNumberAnimator(CurrentWave, Tip.transform, "CurrentWaveNumber");
                    Util.FillNumber(CurrentWave, Spawn.SpawnList[0].Level, Util.FillType.AlignRightFillZero);
                    Util.GetNumberAnimator(TotalWave, Tip.transform, "TotalWaveNumber");
                    Util.FillNumber(TotalWave, Spawn.SpawnList[0].MapSpawnConfig.Length, Util.FillType.AlignRightFillZero);
                    break;
                case LevelConfig.LevelMode.Time:
                    Tip.SetSprite(Define.TimeFailedSprite);
                    // All children of the tip are hidden, including the wave digit objects that
                    // KillEnemy mode fills.
                    for (int i = 0; i < Tip.transform.childCount; i++)
                    {
                        Tip.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    break;
                case LevelConfig.LevelMode.DestoryCulture:
                    Tip.SetSprite(Define.DestoryCultureFailedSprite);
                    for (int i = 0; i < Tip.transform.childCount; i++)
                    {
                        Tip.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    break;
            }
        }

        transform.FindChild("Home").GetComponent<tk2dUIItem>().OnClick += OnHomeClicked;
        transform.FindChild("Share").GetComponent<tk2dUIItem>().OnClick += OnShareClicked;
    }

    public void OnNextLevelClicked()
    {
        // Every scene change in this class calls CloseCurrentLevel first and then passes the
        // target through Loading.LoadingScene.
        GameCtrl.CloseCurrentLevel();
        // The next level is the current scene number plus one, so "7" becomes "8".
        Loading.LoadingScene = (ushort.Parse(Application.loadedLevelName) + 1).ToString();
        Application.LoadLevel("Loading");
    }

    public void OnRetryClicked()
    {
        // A retry costs one heart, which is used and saved before the same scene reloads. With no
        // hearts, OpenExchange is set and the map is loaded instead, so the next HeartBar to start
        // opens the exchange dialog.
        if (Global.GlobalObj.Hearts > 0)
        {
            Global.UseHeart();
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

    public void OnHomeClicked()
    {
        GameCtrl.CloseCurrentLevel();
        Loading.LoadingScene = "Map";
        Application.LoadLevel("Loading");
    }

    public void OnShareClicked() {
        // Share only opens a wait dialog here.
        Instantiate(GlobalPrefab.GlobalPrefabObj.PleaseWaitDialogPrefab);
    }
}
