/*
 * Calls Hurtable.Hurt with HurtValue once for each Enemy or Culture collider that enters this
 * trigger.
 */
using UnityEngine;

public class SputteringRange : MonoBehaviour
{
    #region 公有变量

    /// <summary>
    /// 伤害数值
    /// </summary>
    public int HurtValue;
    #endregion

    #region 组件回调


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy" || other.tag == "Culture")
        {
            Hurtable Hurtable = other.GetComponent<Hurtable>();
            Hurtable.Hurt(HurtValue);
        }
    }
    #endregion


}
