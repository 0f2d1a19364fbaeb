/*
 * Spawns enemies in waves from four prefab slots, each with a list of counts indexed by 波数_当前波数.
 * 开始 raises both flags, and each frame 判定下一波 runs before 敌人出击. 敌人出击 releases enemies on a timer
 * until every count for the current wave is zero. 判定下一波 then waits for the field to be clear of
 * enemies and either advances the wave or, after the last one, reloads the configuration from
 * Resources and hands control to the shop. While active, it also reports a loss when no player
 * units remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_刷怪器 : MonoBehaviour
{
    public GameObject 敌人1;
    public GameObject 敌人2;
    public GameObject 敌人3;
    public GameObject 敌人4;
    public Transform 敌人出现位置;
    public List<int> 波数_敌人数量1 = new List<int>();
    public List<int> 波数_敌人数量2 = new List<int>();
    public List<int> 波数_敌人数量3 = new List<int>();
    public List<int> 波数_敌人数量4 = new List<int>();

    public int 波数_当前波数;
    public int 波数_最大波数;
    public float 波数_敌人出击间隔;
    public float 波数_敌人出击间隔上限;

    public bool 波数_敌人出击;
    public bool 波数_激活;

    void Start()
    {
        
    }

    void Update()
    {
        判定下一波();
        敌人出击();
    }

    public void 判定下一波()
    {
        if (波数_激活)
        {
            // The loss check runs every frame while active, even during spawning.
            if (GameObject.FindGameObjectsWithTag("玩家单位").Length == 0)
            {
                Data_商店.GetMangger.游戏失败();
                波数_激活 = false;
            }
        }

        if (!波数_敌人出击 && 波数_激活)
        {
            // The next wave only starts once no object tagged "敌人" remains.
            if (GameObject.FindGameObjectsWithTag("敌人").Length == 0)
            {
                // Wave indices start at the current value and 开始 spawns that index directly, so
                // the lists need 波数_最大波数 + 1 entries. For example, a maximum of 2 plays waves 0, 1
                // and 2 and then resets.
                if (波数_当前波数 >= 波数_最大波数)
                {
                    波数_当前波数 = 0;
                    Data_商店.GetMangger.开始下一波();



                    // Each round the prefabs, maximum wave and counts are copied from the
                    // "刷怪器_第1波" resource. The lists are emptied first because the last round
                    // counted them down to zero.
                    Data_刷怪器 刷怪器 = Resources.Load<GameObject>("刷怪器_第1波").GetComponent<Data_刷怪器>();



                    敌人1 = 刷怪器.敌人1;
                    敌人2 = 刷怪器.敌人2;
                    敌人3 = 刷怪器.敌人3;
                    敌人4 = 刷怪器.敌人4;

                    波数_最大波数 = 刷怪器.波数_最大波数;

                    波数_敌人数量1.RemoveRange(0, 波数_敌人数量1.Count);
                    波数_敌人数量2.RemoveRange(0, 波数_敌人数量2.Count);
                    波数_敌人数量3.RemoveRange(0, 波数_敌人数量3.Count);
                    波数_敌人数量4.RemoveRange(0, 波数_敌人数量4.Count);

                    波数_敌人数量1.AddRange(刷怪器.波数_敌人数量1);
                    波数_敌人数量2.AddRange(刷怪器.波数_敌人数量2);
                    波数_敌人数量3.AddRange(刷怪器.波数_敌人数量3);
                    波数_敌人数量4.AddRange(刷怪器.波数_敌人数量4);

                    // The spawner stays idle until 开始 is called again.
                    波数_激活 = false;

                    //增加敌人数量
                    if (敌人1 != null)
                    {
                        for(int i = 0; i < 波数_敌人数量1.Count; i++)
                        {
                            // 属性_波数 has already been raised by 开始下一波 at this point. After round 1
                            // it is 2, so each wave gains one extra enemy of the first type.
                            波数_敌人数量1[i] = 波数_敌人数量1[i] + (Data_商店.GetMangger.属性_波数 - 1);
                        }
                    }

                    if(敌人2 != null)
                    {
                        // Integer division is used and only wave 1 changes. A 属性_波数 of 2 gives 1 /
                        // 2 - 1 = -1, and 5 gives 4 / 2 - 1 = 1. A count of zero or less spawns
                        // nothing, because 敌人出击 requires a count above 0.
                        波数_敌人数量2[1] = 波数_敌人数量2[1] + (Data_商店.GetMangger.属性_波数 - 1) / 2 - 1;
                    }

                    if (敌人3 != null)
                    {
                        // Only wave 2 changes. A 属性_波数 of 7 gives 6 / 2 - 2 = 1 extra enemy.
                        波数_敌人数量3[2] = 波数_敌人数量3[2] + (Data_商店.GetMangger.属性_波数 - 1) / 2 - 2;
                    }

                }
                else
                {
                    // The index advances before spawning, so the new wave reads its own counts.
                    波数_当前波数 = 波数_当前波数 + 1;
                    波数_敌人出击 = true;
                }
            }
        }
    }

    public void 敌人出击()
    {
        // The timer keeps running while idle, so the first enemy of a wave can appear as soon as
        // spawning resumes.
        波数_敌人出击间隔 = 波数_敌人出击间隔 + Time.deltaTime;

        if (波数_敌人出击 && 波数_敌人出击间隔 >= 波数_敌人出击间隔上限)
        {
            bool 出击完毕 = true;

            // Each type with units left spawns one per tick, so up to four enemies can appear
            // together.
            if (敌人1 != null && 波数_敌人数量1[波数_当前波数] > 0)
            {
                // Integer Random.Range gives a y offset from -2 to 1.
                Instantiate(敌人1, 敌人出现位置.position + new Vector3(0, UnityEngine.Random.Range(-2, 2), 0), Quaternion.identity);
                波数_敌人出击间隔 = 0;
                波数_敌人数量1[波数_当前波数] = 波数_敌人数量1[波数_当前波数] - 1;
                出击完毕 = false;
            }

            if (敌人2 != null && 波数_敌人数量2[波数_当前波数] > 0)
            {
                Instantiate(敌人2, 敌人出现位置.position + new Vector3(0, UnityEngine.Random.Range(-2, 2), 0), Quaternion.identity);
                波数_敌人出击间隔 = 0;
                波数_敌人数量2[波数_当前波数] = 波数_敌人数量2[波数_当前波数] - 1;
                出击完毕 = false;
            }

            if (敌人3 != null && 波数_敌人数量3[波数_当前波数] > 0)
            {
                Instantiate(敌人3, 敌人出现位置.position + new Vector3(0, UnityEngine.Random.Range(-2, 2), 0), Quaternion.identity);
                波数_敌人出击间隔 = 0;
                波数_敌人数量3[波数_当前波数] = 波数_敌人数量3[波数_当前波数] - 1;
                出击完毕 = false;
            }

            if (敌人4 != null && 波数_敌人数量4[波数_当前波数] > 0)
            {
                Instantiate(敌人4, 敌人出现位置.position + new Vector3(0, UnityEngine.Random.Range(-2, 2), 0), Quaternion.identity);
                波数_敌人出击间隔 = 0;
                波数_敌人数量4[波数_当前波数] = 波数_敌人数量4[波数_当前波数] - 1;
                出击完毕 = false;
            }

            // A tick in which no type spawned means the wave is fully released.
            if (出击完毕)
            {
                波数_敌人出击 = false;
            }
        }
    }

    /// <summary>
    /// Spawning starts at the current index without 判定下一波 incrementing it first.
    /// </summary>
    public void 开始()
    {
        波数_敌人出击 = true;
        波数_激活 = true;
    }
}
