/*
 * Shows a paged achievement dialog. A static constructor builds one instance of each achievement
 * group into AchievementRule, and Start wires the close, page and per-slot claim buttons before
 * the first SyncData. SyncData refreshes every group from the global save data and rebuilds the
 * static UseList with claimable groups first. It then fills six fixed slots for CurrentPage with
 * an icon, sprites, a progress bar and a reward number. Page and claim clicks change CurrentPage
 * or claim a reward and then call SyncData again, so slot indices always map onto the list that
 * was last drawn.
 */
using UnityEngine;
using Gameplay;
using System.Collections.Generic;

/// <summary>
/// 负责显示成就界面的脚本
/// </summary>
public class Achievement : MonoBehaviour 
{
    /// <summary>
    /// Per-instance, so each new dialog opens on page 0; it stays in range only because SyncData
    /// hides LeftButton on page 0 and RightButton on the last page.
    /// </summary>
    private int CurrentPage = 0; //当前的页数页数是从0开始计数的
    
    //初始的成就名称，可以添加新的成就到这里,其中CurrentLevel和MayGetReward都是动态生成不需要设定
    public static List<AchievementGroup> AchievementRule = new List<AchievementGroup>();
    
    //动态生成的需要使用的成就列表，实际显示的是这个列表
    public static List<AchievementGroup> UseList = new List<AchievementGroup>();
    
    //每页多少个成就,不在成就中实现，因为这样可以固定屏幕上成就的位置，
    private static int OnePageUnitNumber = 6; //为了适应职位还是设置成了6个

    /// <summary>
    /// Runs once, before the class is first used; each group constructor reads Global.GlobalObj, so
    /// the save data must be loaded before Achievement is first touched.
    /// </summary>
    static Achievement()
    {

        AchievementGroup AchievementGroupObj;
        AchievementGroupObj = new AchievementSellTower();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementBuildTower();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementLevelupTower();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementKillEnemy();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementKillBoss();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementKillCulture();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementGetCoin();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementGetDiamond();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementGetGoldRabbitAward();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementGetCleanCultureAward();
        AchievementRule.Add(AchievementGroupObj);

        AchievementGroupObj = new AchievementGetColorDiamondAward();
        AchievementRule.Add(AchievementGroupObj);
    }
	
	void Start () 
    {
        transform.FindChild("Close").GetComponent<tk2dUIItem>().OnClick += OnCloseClicked;

        transform.FindChild("LeftButton").GetComponent<tk2dUIItem>().OnClick += OnLeftClicked;
        transform.FindChild("RightButton").GetComponent<tk2dUIItem>().OnClick += OnRightClicked;

        ///为每页需要显示的成就绑定回调
        for (int i = 0; i < OnePageUnitNumber; i++)
        {
            // OnClickUIItem passes the clicked item, which lets one handler serve all slots and
            // recover the slot number from the parent's name.
            transform.FindChild("Achievement" + i.ToString()).FindChild("GetButton").GetComponent<tk2dUIItem>().OnClickUIItem += Achievement_OnClickUIItem;
        }

        // First draw; it also builds UseList, which the claim handler indexes into.
        SyncData();
	}

    void Achievement_OnClickUIItem(tk2dUIItem item)
    {
        // "Achievement" is 11 characters, so a parent named "Achievement4" gives "4"; this needs
        // GetButton to be a direct child of its slot object.
        string IndexText = item.transform.parent.name.Substring(11);//获取成就单元的编号
        int Index = int.Parse(IndexText);
        // Example: on page 1, slot 2 claims UseList[1 * 6 + 2] = UseList[8], the same group that
        // the last SyncData drew there.
        UseList[CurrentPage * OnePageUnitNumber + Index].GetReward();//选择要领取奖励的物体
        // Redraw, because the claimed group's level has advanced and it may no longer sort into
        // the claimable front of UseList.
        SyncData();

    }
	
    void OnLeftClicked()
    {
        CurrentPage--;
        SyncData();
    }

    void OnRightClicked()
    {
        CurrentPage++;
        SyncData();
    }

    /// <summary>
    /// 销毁成就界面的方法
    /// </summary>
    void OnCloseClicked()
    {
        transform.parent.GetComponent<ModalDialog>().DestoryDialog();
    }

    /// <summary>
    /// 同步数据到屏幕
    /// </summary>
    void SyncData()
    {
        // Claimable groups go first, then the rest, each part keeping AchievementRule's order.
        UseList.Clear();
        List<AchievementGroup> NoUseList = new List<AchievementGroup>();
        foreach (AchievementGroup group in AchievementRule)
        {
            group.SyncGlobal();//同步数据使MayGetReward，CurrentLevel，Percent运行时数据设置正确。
            if (group.MayGetReward != null && (bool)group.MayGetReward == true) //把可以领取奖励的任务添加到显示的成就表中
            {
                UseList.Add(group);
               
            }
            else
            { 
                NoUseList.Add(group);
            }
        }
        UseList.AddRange(NoUseList);

        //显示翻页按钮
        if (CurrentPage == 0)
        {
            transform.FindChild("Left").gameObject.SetActive(true);
            transform.FindChild("LeftButton").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Left").gameObject.SetActive(false);
            transform.FindChild("LeftButton").gameObject.SetActive(true);
        }

        // The last page index is (Count - 1) / 6; with the 11 groups added above, (11 - 1) / 6 =
        // 1, so there are pages 0 and 1.
        if (CurrentPage == (UseList.Count - 1) / OnePageUnitNumber)
        {
            transform.FindChild("Right").gameObject.SetActive(true);
            transform.FindChild("RightButton").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Right").gameObject.SetActive(false);
            transform.FindChild("RightButton").gameObject.SetActive(true);
        }

        ///每个页面的成就数目是相同的都是要显示OnePageUnitNumber个成就
        for (int i = 0; i < OnePageUnitNumber; i++)
        {
            // Slots past the end of UseList on the last page take the else branch and are hidden.
            int CurrentAchievement = CurrentPage * OnePageUnitNumber + i;
            if (CurrentAchievement < UseList.Count)
            {
                Transform RootTran = transform.FindChild("Achievement" + i.ToString());//当前显示到屏幕上的成就
                RootTran.gameObject.SetActive(true);

                AchievementGroup CurrentAchievementGroup = UseList[CurrentAchievement];//当前使用的成就,这个成就已经经过了同步
                // SyncGlobal clamps CurrentLevel to the last tier, so this index stays valid after
                // every tier has been claimed.
                AchievementUnit CurrentAchievementUnit = CurrentAchievementGroup.AchievementLevel[CurrentAchievementGroup.CurrentLevel];//当前成就的等级

                Transform IconTran = RootTran.FindChild("Icon");
                IconTran.GetComponent<tk2dSprite>().SetSprite(CurrentAchievementGroup.Icon);
                IconTran.FindChild("Border").GetComponent<tk2dSlicedSprite>().SetSprite(CurrentAchievementUnit.Border);

                RootTran.FindChild("Name").GetComponent<tk2dSprite>().SetSprite(CurrentAchievementUnit.Name);

                RootTran.FindChild("Text").GetComponent<tk2dSprite>().SetSprite(CurrentAchievementUnit.Text);

                //设置EXP相关的内容
                Transform PercentTran = RootTran.FindChild("EXPPad");
                // Three digit slots, enough for Percent's largest value of 100.
                tk2dSpriteAnimator[] percentAnimators = new tk2dSpriteAnimator[3];
                Util.GetNumberAnimator(percentAnimators, PercentTran, "PercentNumber");
                Util.FillNumber(percentAnimators, CurrentAchievementGroup.Percent, Util.FillType.AlignRight);


                tk2dSlicedSprite EXPPad = PercentTran.GetComponent<tk2dSlicedSprite>();
                float EXPPadSliceWidth=EXPPad.dimensions.x;

                tk2dSlicedSprite EXPBar = PercentTran.FindChild("EXPBar").GetComponent<tk2dSlicedSprite>();
                // The bar's minimum width is twice this left-border width, so the pad's sliced
                // edges still render at 0%.
                int SliceWidth= (int)(EXPPad.CurrentSprite.GetBounds().size.x * EXPPad.borderLeft);
                // Example: a pad 200 wide with a 10-wide border at 50% gives (200 - 20) * 50 / 100
                // + 20 = 110.
                EXPBar.dimensions = new Vector2( (EXPPadSliceWidth-SliceWidth*2)*CurrentAchievementGroup.Percent / 100f + SliceWidth * 2, EXPBar.dimensions.y);

                //显示相关的按钮
                if (CurrentAchievementGroup.MayGetReward != null)
                {
                    if ((bool)CurrentAchievementGroup.MayGetReward) //显示　显示可以领取的勋章
                    {
                        RootTran.FindChild("GetButton").gameObject.SetActive(true);
                        RootTran.FindChild("GetButtonDisabled").gameObject.SetActive(false);
                        // Two digit slots; the largest reward set in the groups is 90.
                        tk2dSpriteAnimator[] animators = new tk2dSpriteAnimator[2];
                        Util.GetNumberAnimator(animators, RootTran.FindChild("GetButton"), "Number");
                        Util.FillNumber(animators, CurrentAchievementUnit.Reward, Util.FillType.AlignRight);
                    }
                    else //不显示　显示领取成就的按钮
                    {
                        RootTran.FindChild("GetButton").gameObject.SetActive(false);
                        RootTran.FindChild("GetButtonDisabled").gameObject.SetActive(true);
                        tk2dSpriteAnimator[] animators = new tk2dSpriteAnimator[2];
                        Util.GetNumberAnimator(animators, RootTran.FindChild("GetButtonDisabled"), "Number");
                        Util.FillNumber(animators, CurrentAchievementUnit.Reward, Util.FillType.AlignRight);
                    }
                }
                else //不显示　已经领取到了最后的奖励
                {
                    RootTran.FindChild("GetButton").gameObject.SetActive(false);
                    RootTran.FindChild("GetButtonDisabled").gameObject.SetActive(false);
                }

            }
            else //不显示　当前还没有使用的额外的成就
            {
                transform.FindChild("Achievement" + i.ToString()).gameObject.SetActive(false);
            }
        }
    }

}
