/*
 * Scales the first four children through a scripted sequence. They start at zero scale, and each
 * Step entry jumps them to its Scale once elapsed time reaches its Seconds. A step with a negative
 * Scale destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingScale : MonoBehaviour
{
    #region 公有变量
    public List<RingScaleStep> Step;
    #endregion

    #region 私有变量
    private Transform[] Sprites = new Transform[4];
    private float Timeline;

    #endregion


    #region 组件回调

    void Start()
    {
        for (int i = 0; i < 4; ++i)
        {
            Transform t = transform.GetChild(i);
            Sprites[i] = t;
            t.localScale = new Vector3(0, 0, 1);
        }
    }

    void Update()
    {
        Timeline += Time.deltaTime;
        // Timeline is never reset, so each step's Seconds counts from Start, not from the previous
        // step.
        RingScaleStep rss = Step[0];
        if (Timeline >= rss.Seconds)
        {
            if (rss.Scale < 0)
            {
                Destroy(gameObject);
            }
            else
            {
                Step.RemoveAt(0);
                foreach (Transform s in Sprites)
                {
                    s.localScale = new Vector3(rss.Scale, rss.Scale, 1);
                }
            }
        }
    }
    #endregion


}
