using UnityEngine;
using System.Collections;

/// <summary>
/// Content of the payment dialog. It asks the channel SDK to sign in or to pay, shows the progress
/// and the result, and writes a purchase's result back into the dialog's Property, where the shop
/// polls it.
/// </summary>
public class Payment : MonoBehaviour
{
    public enum Status
    {
        LOGIN,
        PAYMENT,
        PAID,
        CANCELED,
    }

    /// <summary>
    /// 显示结果后关闭对话框前的停留时间（秒）
    /// </summary>
    private static float ResultStaySeconds = 2f;

    private Hashtable Property;
    private tk2dSprite Text;
    private float WaitTimer;
    private float CloseTimer = float.MaxValue;

    void Start()
    {
        Property = transform.parent.GetComponent<ModalDialog>().Property;
        Text = transform.FindChild("Text").GetComponent<tk2dSprite>();
        Text.SetSprite(Define.Paying);

        // A stale callback is cleared first, so the next one is this request's answer.
        UnionSDKCallBackClz.UnionSDKCallbackObj = null;
        if ((Status)Property["PaymentStatus"] == Status.LOGIN)
        {
            UnionSDK.doLogin();
        }
        else
        {
            UnionSDK.doPay((string)Property["Id"], (string)Property["Name"], (string)Property["Description"], (int)Property["Price"]);
        }
    }

    void Update()
    {
        // Unscaled time, since the dialog holds Time.timeScale at zero in a level.
        if (CloseTimer != float.MaxValue)
        {
            CloseTimer -= tk2dUITime.deltaTime;
            if (CloseTimer <= 0)
            {
                transform.parent.GetComponent<ModalDialog>().DestoryDialog();
            }
            return;
        }

        WaitTimer += tk2dUITime.deltaTime;
        bool Login = (Status)Property["PaymentStatus"] == Status.LOGIN;
        if (UnionSDKCallBackClz.UnionSDKCallbackObj != null)
        {
            long code = (long)UnionSDKCallBackClz.UnionSDKCallbackObj["code"];
            UnionSDKCallBackClz.UnionSDKCallbackObj = null;
            if (Login && code == (int)OPERATE_CODE.CODE_LOGIN_SUCCESS)
            {
                transform.parent.GetComponent<ModalDialog>().DestoryDialog();
            }
            else if (Login)
            {
                ShowResult(Define.LoginFailed);
            }
            else
            {
                Finish(code == (int)OPERATE_CODE.CODE_PAY_SUCCESS);
            }
        }
        else if (WaitTimer > Define.PaymentWaitTotalSeconds)
        {
            // No answer in time counts as refused.
            if (Login)
            {
                ShowResult(Define.LoginFailed);
            }
            else
            {
                Finish(false);
            }
        }
    }

    private void Finish(bool Paid)
    {
        Property["PaymentStatus"] = Paid ? Status.PAID : Status.CANCELED;
        ShowResult(Paid ? Define.PaySuccess : Define.PayFailed);
    }

    private void ShowResult(string Sprite)
    {
        Text.SetSprite(Sprite);
        CloseTimer = ResultStaySeconds;
    }
}
