/*
 * Spawns enemies onto Road in waves and steps through the levels in MapSpawnConfig in lockstep
 * with every other Spawn. Each wave entry releases Number enemies, the n-th after DelaySeconds
 * plus n times IntervalSeconds. A level advances once all spawners are done and either no enemy
 * remains or a positive MaximumTimeSeconds has passed. After the last level, DestoryCulture mode
 * repeats it and other modes set LevelEnd.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawn : MonoBehaviour
{
    #region 公有变量

    public LevelSpawnConfig[] MapSpawnConfig;

    public Vector2[] Road;
    #endregion

    #region 私有变量

    //生成计时
    private float SpawnTime;

    //当前的波的计数
    internal int Level;

    //每一波生成的个数
    private int[] SpawnNumber;

    //是否可以下一波
    private bool SpawnEnd;

    internal bool LevelEnd;
    #endregion

    #region 单例
    /// <summary>
    /// 此对象
    /// </summary>
    public static List<Spawn> SpawnList = new List<Spawn>();
    #endregion

    #region 组件回调

    /// <summary>
    /// Registering in Awake fills the list before any Update compares SpawnEnd flags.
    /// </summary>
    void Awake()
    {
        SpawnList.Add(this);
    }

    void Start()
    {
        SpawnNumber = new int[MapSpawnConfig[0].WaveConfig.Length];
    }

    void Update()
    {
        SpawnTime += Time.deltaTime;

        SpawnEnd = true;
        for (int i = 0; i < MapSpawnConfig[Level].WaveConfig.Length; ++i)
        {
            if (SpawnNumber[i] < MapSpawnConfig[Level].WaveConfig[i].Number)
            {
                SpawnEnd = false;
                // Example: DelaySeconds 2 and IntervalSeconds 1.5 release enemies after 2, 3.5 and
                // 5 seconds, at most one per entry per frame.
                if (SpawnTime > SpawnNumber[i] * MapSpawnConfig[Level].WaveConfig[i].IntervalSeconds + MapSpawnConfig[Level].WaveConfig[i].DelaySeconds)
                {
                    SpawnNumber[i]++;
                    GameObject Enemy = (GameObject)Instantiate(MapSpawnConfig[Level].WaveConfig[i].Enemy);
                    // Road must be set before Enemy.Start, which reads its first two points.
                    Enemy.GetComponent<Enemy>().Road = Road;
                    Enemy.transform.position = new Vector3(Road[0].x, Road[0].y, Enemy.transform.position.z);
                }
            }
        }

        //下一关后生成敌人，等所有的spawn生成完毕后，切换level
        bool nextLevel = true;
        //遍历检查是否有一个没有结束spawn
        foreach (Spawn s in SpawnList)
        {
            if (!s.SpawnEnd)
            {
                nextLevel = false;
                break;
            }
        }
        if (!nextLevel)
        {
            return;
        }
        //如果此关敌人已经被杀死完
        GameObject[] Enemys = GameObject.FindGameObjectsWithTag("Enemy");
        //个数为0或者时间超过最大生成时间
        if (Enemys.Length == 0 || (MapSpawnConfig[Level].MaximumTimeSeconds > 0 && SpawnTime >= MapSpawnConfig[Level].MaximumTimeSeconds))
        {
            //如果没有打完所有的关
            if (Level < MapSpawnConfig.Length - 1)
            {
                //换下一关
                Level++;
                //还原个数
                SpawnNumber = new int[MapSpawnConfig[Level].WaveConfig.Length];
                // SpawnTime restarts so the next level's delays count from the switch.
                SpawnTime = 0;
            }
            else if (GameCtrl.GameCtrlObj.LMode == LevelConfig.LevelMode.DestoryCulture)
            {
                //还原个数
                SpawnNumber = new int[MapSpawnConfig[Level].WaveConfig.Length];
                SpawnTime = 0;
            }
            else
            {

                //否则攻克成功
                LevelEnd = true;
            }
        }
    }

    #endregion



}
