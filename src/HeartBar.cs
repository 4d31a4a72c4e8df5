/*
 * Drives the heart counter strip. Each frame it shows either the full marker, or the add button
 * with a minutes:seconds countdown to the next heart, and it writes the heart count into digit
 * sprites. Start caches the child objects and digit animators. If another screen set the static
 * OpenExchange flag, Start clears it and opens the exchange dialog once.
 */
using UnityEngine;
using Gameplay;
using System;

public class HeartBar : MonoBehaviour {

    private tk2dSpriteAnimator[] HeartNumber;
    private tk2dSpriteAnimator[] MinuteNumber;
    private tk2dSpriteAnimator[] SecondNumber;
    private GameObject Add;
    private GameObject Full;
    private GameObject Timer;
    private GameObject HeartLogo;

    /// <summary>
    /// Set elsewhere before a scene change so that the next HeartBar to start opens the exchange
    /// dialog.
    /// </summary>
    public static bool OpenExchange;

	void Start () {
        Add = transform.FindChild("Add").gameObject;
        Full = transform.FindChild("Full").gameObject;
        Timer = transform.FindChild("Timer").gameObject;
        HeartLogo = transform.FindChild("HeartLogo").gameObject;
        Add.GetComponent<tk2dUIItem>().OnClick += OnAddClicked;

        HeartNumber = new tk2dSpriteAnimator[1];
        Util.GetNumberAnimator(HeartNumber, HeartLogo.transform, "HeartNumber");
        MinuteNumber = new tk2dSpriteAnimator[2];
        Util.GetNumberAnimator(MinuteNumber, Timer.transform, "MinuteNumber");
        SecondNumber = new tk2dSpriteAnimator[2];
        Util.GetNumberAnimator(SecondNumber, Timer.transform, "SecondNumber");
        if (OpenExchange)
        {
            // The flag is cleared before the dialog is created, so a later Start of a HeartBar
            // does not open the dialog again.
            OpenExchange = false;
            Instantiate(GlobalPrefab.GlobalPrefabObj.ExchangeHeartDialogPrefab);
        }
	}
	
	void Update () {
        if (Global.GlobalObj.InfiniteHearts)
        {
            Full.SetActive(true);
            Timer.SetActive(false);
            Add.SetActive(false);
            // With infinite hearts the digit is set to a fixed frame 10. Tick and the countdown
            // are skipped, since the method returns here.
            HeartNumber[0].SetFrame(10);
            return;
        }
        // Tick is called only on frames where hearts are not infinite, and it runs before Hearts
        // is read below.
        Global.Tick();
        if (Global.GlobalObj.Hearts >= Define.MaxHearts)
        {
            Add.SetActive(false);
            Timer.SetActive(false);
            Full.SetActive(true);
        }
        else
        {
            Add.SetActive(true);
            Timer.SetActive(true);
            Full.SetActive(false);
            // Remaining time is last heart time plus the interval, minus now. With a 600 s
            // interval and a last heart 4 min 20 s ago, this gives 5:40. Minutes and Seconds are
            // TimeSpan components, so any whole hours are not shown.
            TimeSpan Temp = (Global.GlobalObj.LastGetHeartTime + TimeSpan.FromSeconds(Define.RecoverHeartIntervalSeconds)) - DateTime.Now;
            Util.FillNumber(MinuteNumber, Temp.Minutes, Util.FillType.AlignRightFillZero);
            Util.FillNumber(SecondNumber, Temp.Seconds, Util.FillType.AlignRightFillZero);
        }
        Util.FillNumber(HeartNumber, Global.GlobalObj.Hearts, Util.FillType.AlignRight);
	}

    private void OnAddClicked()
    {
        Instantiate(GlobalPrefab.GlobalPrefabObj.ExchangeHeartDialogPrefab);
    }
}
