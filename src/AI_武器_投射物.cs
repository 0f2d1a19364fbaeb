/*
 * A ranged weapon that sits under a unit and drives that unit's combat while the unit is alive.
 * Each physics step it first picks the nearest living object tagged "敌人" that is not beyond the
 * global 索敌范围. It then moves the owner toward that target, or away from it while the weapon is
 * cooling down, and fires the "attack" trigger once the cooldown is full. The attack animation
 * later calls 伤害, which spawns a projectile at the owner aimed at the target. 目标 is written both
 * here and on the owner unit, so the two stay in sync.
 */
using UnityEngine;

public class AI_武器_投射物 : AI_武器
{
    private protected Animator Data_Ani;
    private protected AudioSource Data_Audio;

    private protected AI_单位 Data;

    public float 攻击力;
    public float 攻击范围;
    public float 攻击间隔_上限;
    public float 攻击间隔;
    public float 击退;

    public AI_单位 目标;
    public GameObject 投射物;
    public AudioClip[] 音效_攻击;

    void Start()
    {
        Data_Ani = transform.GetComponent<Animator>();
        Data_Audio = transform.GetComponent<AudioSource>();

        // The owner is looked up exactly three parents above the weapon. If that object has no
        // AI_单位, Data is null and FixedUpdate skips all work.
        Data = transform.parent.parent.parent.GetComponent<AI_单位>();
    }

    void Update()
    {
        // The animation speed follows the global game speed, so a speed of 0 freezes the attack
        // animation as well.
        Data_Ani.speed = Mannger_游戏管理器.GetMangger.游戏速度;
    }

    void FixedUpdate()
    {
        if (Data != null && Data.生命值 > 0)
        {
            // Target choice runs before 攻击, so the movement and attack decision in the same step
            // use the newest target.
            获取敌人();
            攻击();
        }
    }

    /// <summary>
    /// Fires the projectile. The attack animation's event calls it, once per attack.
    /// </summary>
    public virtual void 伤害()
    {
        if (目标 != null)
        {
            if (音效_攻击.Length != 0)
            {
                // Random.Range with int bounds excludes the upper bound, so every index is within
                // the clip array.
                Data_Audio.clip = 音效_攻击[UnityEngine.Random.Range(0, 音效_攻击.Length)];
                Data_Audio.Play();
            }
            AI_子弹 投射物data = Instantiate(投射物, Data.transform.position, Quaternion.identity).GetComponent<AI_子弹>();
            投射物data.方向 = (目标.transform.position - Data.transform.position).normalized;
            投射物data.速度 = 10;
            投射物data.高度 = 0.25f;
            // The lift grows with flight time, which is distance divided by speed. For example, a
            // distance of 5 at speed 10 gives 0.5 * 4 - 0.25 = 1.75.
            投射物data.高度速度 = Vector2.Distance(目标.transform.position, Data.transform.position) / 投射物data.速度 * 4f - 投射物data.高度;
            投射物data.目标 = 目标.gameObject;
        }
    }

    public void 攻击()
    {
        // The cooldown grows with game speed and the owner's attack-speed factor. The cap is
        // checked only before adding, so one step can push the value past 攻击间隔_上限.
        if (攻击间隔 < 攻击间隔_上限)
        {
            攻击间隔 = 攻击间隔 + Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_攻击速度;
        }

        if (目标 != null)
        {
            // A target that has moved past 索敌范围 on x is dropped from both the weapon and the
            // owner, and the owner stops walking.
            if (目标.transform.position.x > Mannger_游戏管理器.GetMangger.索敌范围)
            {
                Data.Data_Ani.SetBool("walk", false);
                Data.目标 = null;
                目标 = null;
                return;
            }

            if (目标.生命值 > 0)
            {
                Data.目标 = 目标;
                Vector2 dir = (目标.transform.position - Data.transform.position).normalized;
                // The owner's x scale is flipped so it faces the target.
                if (dir.x > 0)
                {
                    Data.transform.localScale = new Vector3(1f, 1, 1);
                }
                else
                {
                    Data.transform.localScale = new Vector3(-1f, 1, 1);
                }

                // Out of range, a force proportional to the owner's speed, the game speed and the
                // move-speed factor pushes the owner toward the target.
                if (Vector2.Distance(Data.transform.position, 目标.transform.position) > 攻击范围)
                {
                    Data.Data_Rig.AddForce(dir * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度);
                    Data.Data_Ani.SetBool("walk", true);
                }
                else
                {
                    // In range with the cooldown full, the timer resets and the animation is
                    // triggered. The projectile itself only appears when the animation event calls
                    // 伤害.
                    if (攻击间隔 >= 攻击间隔_上限)
                    {
                        攻击间隔 = 0;
                        Data_Ani.SetTrigger("attack");
                    }
                    else
                    {
                        // In range but still cooling down, the owner backs away at half force,
                        // which keeps it near the edge of its range.
                        Data.Data_Rig.AddForce(-dir * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度 * 0.5f);
                        Data.Data_Ani.SetBool("walk", true);
                    }
                }
            }
            else
            {
                // A target with no health left is cleared on both sides, so 获取敌人 can choose a new
                // one next step.
                Data.目标 = null;
                目标 = null;
            }
        }
    }

    void 获取敌人()
    {
        // Every enemy is scanned on every physics step.
        GameObject[] 单位列表 = GameObject.FindGameObjectsWithTag("敌人");
        if (单位列表.Length != 0)
        {
            for (int i = 0; i < 单位列表.Length; i++)
            {
                if (单位列表[i].transform.position.x <= Mannger_游戏管理器.GetMangger.索敌范围)
                {
                    var 获取数据 = 单位列表[i].GetComponent<AI_单位>();

                    if (获取数据 != null)
                    {
                        if (获取数据.生命值 > 0)
                        {
                            // With no current target, the first living enemy in range is taken.
                            if (目标 == null)
                            {
                                目标 = 获取数据;
                            }
                            else
                            {
                                // Distances are measured from the weapon's own position. The
                                // existing target is kept unless another enemy is strictly closer.
                                if (Vector2.Distance(transform.position, 单位列表[i].transform.position) < Vector2.Distance(transform.position, 目标.transform.position))
                                {
                                    目标 = 获取数据;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
