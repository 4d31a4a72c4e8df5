/*
 * Shows or hides DropDownBar each time this object's tk2dUIItem is clicked; the click handler is
 * attached in Start.
 */
using UnityEngine;

public class DropDown : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// 下拉的菜单块
    /// </summary>
    public GameObject DropDownBar;
    #endregion

    #region 组件回调

    void Start()
    {
        GetComponent<tk2dUIItem>().OnClick += DropDown_OnClick;
    }
    #endregion

    #region 私有函数
    /// <summary>
    /// 下拉的Button的响应事件
    /// </summary>
    private void DropDown_OnClick()
    {
        DropDownBar.SetActive(!DropDownBar.activeSelf);
    }

    #endregion


}
