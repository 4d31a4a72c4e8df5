// Stand-in for the channel SDK, a sign-in and billing service. Each call answers at once, as the
// SDK does on Android: the message UnionSDKCallBack with the JSON {"code": N} goes to the
// behaviours of every root object that have that method. Init and sign-in succeed; a payment answers
// unpaid unless a test's own call has set Pays.
using System.Linq;
using UnityEngine;

public enum OPERATE_CODE
{
    CODE_INIT_SDK_SUCCESS = 0,
    CODE_INIT_SDK_FAILED = 1,
    CODE_LOGIN_SUCCESS = 2,
    CODE_LOGIN_FAILED = 3,
    CODE_SWITCH_ACCOUNT_SUCCESS = 4,
    CODE_PAY_SUCCESS = 5,
    CODE_PAY_FAILED = 6,
}

public static class UnionSDK
{
    /// <summary>Only a test's own call sets this; a purchase is otherwise left unpaid.</summary>
    public static bool Pays;
    /// <summary>The last call made, for the host to show.</summary>
    public static string LastCall;

    public static void setUnionSDKListener() { LastCall = "setUnionSDKListener"; }
    public static void doInit() { Answer("doInit", OPERATE_CODE.CODE_INIT_SDK_SUCCESS); }
    public static bool hasLogin() { return true; }
    public static bool hasSwitchAccount() { return true; }
    public static bool hasUserCenter() { return true; }
    public static bool hasAppBBS() { return true; }
    public static void doLogin() { Answer("doLogin", OPERATE_CODE.CODE_LOGIN_SUCCESS); }
    public static void doSwitchAccount() { Answer("doSwitchAccount", OPERATE_CODE.CODE_SWITCH_ACCOUNT_SUCCESS); }
    public static void doShowUserCenter() { LastCall = "doShowUserCenter"; }
    public static void doShowAppBBS() { LastCall = "doShowAppBBS"; }
    public static void doPay(string id, string name, string description, int price)
    {
        Answer("doPay " + id + " " + price, Pays ? OPERATE_CODE.CODE_PAY_SUCCESS : OPERATE_CODE.CODE_PAY_FAILED);
    }

    static void Answer(string call, OPERATE_CODE code)
    {
        LastCall = call;
        string json = "{\"code\": " + (int)code + "}";
        foreach (GameObject go in Host.Roots.ToArray()) go.SendMessage("UnionSDKCallBack", json);
    }
}
