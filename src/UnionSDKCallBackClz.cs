/*
 * Starts the UnionSDK on Android at wake, keeps this object across scene loads, shows the
 * upper-cased device ID, and parses each SDK JSON callback into one shared static table.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;

public class UnionSDKCallBackClz : MonoBehaviour
{
    public static Hashtable UnionSDKCallbackObj;

    private void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            UnionSDK.setUnionSDKListener();
            UnionSDK.doInit();//初始化
        }

        //设置为常驻对象
        DontDestroyOnLoad(gameObject);

        //显示设备ID
        GetComponent<GUIText>().text = SystemInfo.deviceUniqueIdentifier.ToUpper();
    }

    public void UnionSDKCallBack(string jsonstr)
    {
        // Turns each run of three backslashes into one before parsing.
        jsonstr = jsonstr.Replace("\\\\\\", "\\");
        // Each callback replaces the previous table, so readers see only the latest message.
        UnionSDKCallbackObj = JsonConvert.DeserializeObject<Hashtable>(jsonstr);
    }
}
