/*
 * Ranged enemy behaviour that runs beside an AI_单位 on the same object. Each physics step while the
 * unit is alive it picks the nearest living 玩家单位-tagged unit inside 视野, then chases it until
 * within 攻击范围 and fires the attack trigger when the cooldown is full; with no target it pushes
 * left. 伤害 launches 投射物 toward the target with an upward arc. The target is copied into Data.目标 so
 * the unit does not also wander.
 */
using UnityEngine;

public class AI_单位_喷口虫 : MonoBehaviour
{
    private AI_单位 Data;
    private AudioSource Data_Audio;
    [Header("属性")]
    public float 攻击力;
    public float 攻击范围;
    public float 攻击间隔_上限;
    public float 攻击间隔 = 0;
    public float 视野;
    public float 击退;
    public AI_单位 目标;
    public GameObject 投射物;
    [Header("")]
    public AudioClip[] 音效_攻击;

    private void Start()
    {
        // Both components are fetched from this object, so AI_单位 and AudioSource must sit beside
        // this script.
        Data = transform.GetComponent<AI_单位>();
        Data_Audio = transform.GetComponent<AudioSource>();
    }

    private void Update()
    {

    }
    private void FixedUpdate()
    {
        if (Data.生命值 > 0)
        {
            if (Data != null)
            {
                获取敌人();
                攻击();
            }
        }
    }

    public void 伤害()
    {
        if (目标 != null)
        {
            AI_子弹 子弹 = Instantiate(投射物, Data.transform.position, Quaternion.identity).GetComponent<AI_子弹>();
            // The bullet is also handed 目标 and re-aims at it each step, so 方向 here only covers the
            // first step.
            子弹.方向 = (目标.transform.position - Data.transform.position).normalized;
            子弹.速度 = 6;
            子弹.高度 = 1.25f;
            // Launch speed grows with distance, e.g. at distance 6 and speed 6 it is 6 / 6 * 4 -
            // 1.25 = 2.75.
            子弹.高度速度 = Vector2.Distance(目标.transform.position, Data.transform.position) / 子弹.速度 * 4 - 子弹.高度;
            子弹.目标 = 目标.gameObject;
        }
    }
    private void 攻击()
    {
        // Cooldown grows in game time scaled by attack speed, so a stun (multiplier 0) freezes it.
        if (攻击间隔 < 攻击间隔_上限) 攻击间隔 += Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_攻击速度;
        if (目标 != null)
        {
            if (目标.生命值 > 0)
            {
                // Setting the unit's 目标 keeps AI_单位.FixedUpdate from running its wander.
                Data.目标 = 目标;
                Vector2 角度 = (目标.transform.position - transform.position).normalized;
                if (角度.x > 0) transform.localScale = new Vector3(1, 1, 1);
                else transform.localScale = new Vector3(-1, 1, 1);

                // Outside 攻击范围 it pushes toward the target; inside, it stops walking and fires the
                // attack trigger once the cooldown is full.
                if (Vector2.Distance(transform.position, 目标.transform.position) > 攻击范围)
                {
                    Data.Data_Rig.AddForce(角度 * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度);
                    Data.Data_Ani.SetBool("walk", true);
                }
                else
                {
                    if (攻击间隔 >= 攻击间隔_上限)
                    {
                        攻击间隔 = 0;
                        Data.Data_Ani.SetTrigger("attack");
                    }
                    Data.Data_Ani.SetBool("walk", false);
                }
            }
            else
            {
                // Clearing both references lets the next 获取敌人 call pick a new living target.
                Data.目标 = null;
                目标 = null;
            }
        }
        else
        {
            // With no target the unit faces left and keeps pushing in the -x direction.
            Vector2 角度 = new Vector2(-1, 0);
            if (角度.x > 0) transform.localScale = new Vector3(1, 1, 1);
            else transform.localScale = new Vector3(-1, 1, 1);
            Data.Data_Rig.AddForce(角度 * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度);
            Data.Data_Ani.SetBool("walk", true);
        }
    }
    private void 获取敌人()
    {
        // Scans every tagged object each physics step; a current target is replaced only by a
        // nearer one in view and is kept even after leaving 视野.
        GameObject[] 列表 = GameObject.FindGameObjectsWithTag("玩家单位");
        if (列表.Length != 0)
        {
            for (int i = 0; i < 列表.Length; i++)
            {
                if (Vector2.Distance(transform.position, 列表[i].transform.position) < 视野)
                {
                    AI_单位 data = 列表[i].GetComponent<AI_单位>();
                    if (data != null && data.生命值 > 0)
                    {
                        if (目标 == null)
                        {
                            目标 = data;
                        }
                        else
                        {
                            // Strict less-than keeps the current target on equal distances.
                            if (Vector2.Distance(transform.position, 列表[i].transform.position) < Vector2.Distance(transform.position, 目标.transform.position))
                            {
                                目标 = data;
                            }
                        }
                    }
                }
            }
        }
    }
}
