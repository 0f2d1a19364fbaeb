/*
 * Melee weapon behaviour for player units, placed three levels below the owning AI_单位. Each
 * physics step while the owner is alive it picks the nearest living 敌人-tagged unit whose x is at
 * most the manager's 索敌范围, steers the owner toward it and fires the weapon's attack trigger once
 * in range with a full cooldown. 伤害 is virtual and re-checks distance before applying damage. With
 * no target it does nothing, so the owner may wander. Cat owners get a shorter cooldown and faster
 * weapon animation.
 */
using UnityEngine;

public class AI_武器_主_近战 : AI_武器
{
    protected Animator Data_Ani;
    protected AudioSource Data_Audio;
    protected AI_单位 Data;
    [Header("属性")]
    public float 攻击力;
    public float 攻击范围;
    public float 攻击间隔_上限;
    public float 攻击间隔 = 0;
    public float 击退;
    public AI_单位 目标;
    [Header("")]
    public AudioClip[] 音效_攻击;

    private void Start()
    {
        Data_Ani = transform.GetComponent<Animator>();
        Data_Audio = transform.GetComponent<AudioSource>();
        // The owner is found exactly three parents up, so the weapon must stay at that depth in
        // the hierarchy.
        Data = transform.parent.parent.parent.GetComponent<AI_单位>();
        if (Data.属性_动物类型 == 类型_动物.猫咪)
        {
            // Cats attack more often, e.g. a 1.0 cooldown becomes 0.85.
            攻击间隔_上限 -= 0.15f;
        }
    }

    private void Update()
    {
        Data_Ani.speed = Mannger_游戏管理器.GetMangger.游戏速度;
        // This replaces the previous assignment, running a cat's weapon animation 1.15 times
        // faster.
        if (Data.属性_动物类型 == 类型_动物.猫咪) Data_Ani.speed = Mannger_游戏管理器.GetMangger.游戏速度 * 1.15f;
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

    virtual public void 伤害()
    {
        if (目标 != null)
        {
            // Allows 25% slack over the chase range, e.g. range 2 still hits up to 2.5, since the
            // target may move during the swing.
            if (Vector3.Distance(transform.position, 目标.transform.position) < 攻击范围 * 1.25f)
            {
                // The owner's transform, not the weapon's, is the attacker, so knockback points
                // away from the owner.
                目标.受伤(攻击力, 击退, Data.transform);
                if (音效_攻击.Length != 0)
                {
                    Data_Audio.clip = 音效_攻击[Random.Range(0, 音效_攻击.Length)];
                    Data_Audio.Play();
                }
            }
        }
    }
    public void 攻击()
    {
        if (攻击间隔 < 攻击间隔_上限) 攻击间隔 += Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_攻击速度;
        if (目标 != null)
        {
            // A target that moves past x = 索敌范围 is dropped and the owner stops walking.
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
                Vector2 角度 = (目标.transform.position - Data.transform.position).normalized;
                if (角度.x > 0) Data.transform.localScale = new Vector3(1, 1, 1);
                else Data.transform.localScale = new Vector3(-1, 1, 1);

                if (Vector2.Distance(Data.transform.position, 目标.transform.position) > 攻击范围)
                {
                    Data.Data_Rig.AddForce(角度 * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度);
                    Data.Data_Ani.SetBool("walk", true);
                }
                else
                {
                    if (攻击间隔 >= 攻击间隔_上限)
                    {
                        攻击间隔 = 0;
                        // This trigger goes to the weapon's own animator, unlike walk, which is
                        // set on the owner's.
                        Data_Ani.SetTrigger("attack");
                    }
                    Data.Data_Ani.SetBool("walk", false);
                }
            }
            else
            {
                Data.目标 = null;
                目标 = null;
            }
        }
    }
    private void 获取敌人()
    {
        GameObject[] 列表 = GameObject.FindGameObjectsWithTag("敌人");
        if (列表.Length != 0)
        {
            for (int i = 0; i < 列表.Length; i++)
            {
                // Only enemies at or left of 索敌范围 qualify; distance is measured from the weapon,
                // while the chase uses the owner.
                if (列表[i].transform.position.x <= Mannger_游戏管理器.GetMangger.索敌范围)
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
