/*
 * Keeps InRangeTarget as the set of Enemy and Culture objects inside this trigger. Entries are
 * added on enter, removed on exit, and purged in LateUpdate once destroyed.
 */
using System.Collections.Generic;
using UnityEngine;


public class FireRange : MonoBehaviour
{
    #region 公有变量
    /// <summary>
    /// 附近，攻击的目标：敌人或者驿站
    /// </summary>
    internal HashSet<GameObject> InRangeTarget = new HashSet<GameObject>();
    #endregion

    #region 组件回调


    void LateUpdate()
    {
        // Destroyed objects test false; they are collected first because a HashSet cannot change
        // during foreach.
        List<GameObject> destroyedTargets = new List<GameObject>();
        foreach (GameObject g in InRangeTarget)
        {
            if (!g)
            {
                destroyedTargets.Add(g);
            }
        }
        foreach (GameObject g in destroyedTargets)
        {
            InRangeTarget.Remove(g);
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Culture")
        {
            InRangeTarget.Add(other.gameObject);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Culture")
        {
            InRangeTarget.Remove(other.gameObject);
        }
    }
    #endregion

}
