/*
 * Holds the health that arriving enemies subtract from and shows it as a two-digit number,
 * right-aligned.
 */
using UnityEngine;
using Gameplay;

public class End : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// 生命数
    /// </summary>
    public int Health;

    /// <summary>
    /// 此对象
    /// </summary>
    public static End EndObj;
    #endregion

    #region 私有变量

    private tk2dSpriteAnimator[] HealthNumber;
    #endregion

    #region 组件回调

    void Awake()
    {
        // Assigned in Awake so Enemy can reach it from its Update.
        EndObj = this;

        HealthNumber = new tk2dSpriteAnimator[2];
        Util.GetNumberAnimator(HealthNumber, transform, "HealthNumber");
        Util.FillNumber(HealthNumber, Health, Util.FillType.AlignRight);
    }

    void LateUpdate()
    {
        // Enemies subtract without checking, so health is clamped to zero before it is drawn.
        if (Health < 0)
        {
            Health = 0;
        }
        Util.FillNumber(HealthNumber, Health, Util.FillType.AlignRight);
    }
    #endregion


}
