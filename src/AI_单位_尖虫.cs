/*
 * Melee enemy behaviour like the other bug scripts, running beside an AI_单位 on the same object.
 * Each physics step while alive it targets the nearest living 玩家单位-tagged unit inside 视野, chases
 * it until within 攻击范围 and fires the attack trigger when the cooldown is full; with no target it
 * pushes left at normal force. Its chase force is three times the unit's 速度, so it closes distance
 * faster than it roams. 伤害 hits the target directly and plays a random clip.
 */
using UnityEngine;

public class AI_单位_尖虫 : MonoBehaviour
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
    [Header("")]
    public AudioClip[] 音效_攻击;

    private void Start()
    {
        // AI_单位 and AudioSource must be on this same object.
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
            // This transform is the attacker, so knockback points away from this unit.
            目标.受伤(攻击力, 击退, transform);
            // With no clips the hit lands silently; the int range's exclusive upper bound covers
            // every index.
            if (音效_攻击.Length != 0)
            {
                Data_Audio.clip = 音效_攻击[Random.Range(0, 音效_攻击.Length)];
                Data_Audio.Play();
            }
        }
    }
    private void 攻击()
    {
        // Cooldown grows in game time times attack speed, so a stun halts it.
        if (攻击间隔 < 攻击间隔_上限) 攻击间隔 += Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_攻击速度;
        if (目标 != null)
        {
            if (目标.生命值 > 0)
            {
                // Copying the target onto the unit suppresses its wandering.
                Data.目标 = 目标;
                Vector2 角度 = (目标.transform.position - transform.position).normalized;
                if (角度.x > 0) transform.localScale = new Vector3(1, 1, 1);
                else transform.localScale = new Vector3(-1, 1, 1);

                if (Vector2.Distance(transform.position, 目标.transform.position) > 攻击范围)
                {
                    // The chase push is tripled compared with the leftward roam, e.g. 速度 2 gives a
                    // force of 6 while chasing.
                    Data.Data_Rig.AddForce(角度 * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度 * 3);
                    Data.Data_Ani.SetBool("walk", true);
                }
                else
                {
                    // Inside range, the attack trigger fires only when the cooldown is full, then
                    // the cooldown restarts from 0.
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
                // A dead target is dropped from both places so the next search can replace it.
                Data.目标 = null;
                目标 = null;
            }
        }
        else
        {
            // With no target it faces left and pushes in -x.
            Vector2 角度 = new Vector2(-1, 0);
            if (角度.x > 0) transform.localScale = new Vector3(1, 1, 1);
            else transform.localScale = new Vector3(-1, 1, 1);
            Data.Data_Rig.AddForce(角度 * Data.速度 * Mannger_游戏管理器.GetMangger.游戏速度 * Data.状态_移动速度);
            Data.Data_Ani.SetBool("walk", true);
        }
    }
    private void 获取敌人()
    {
        // Every tagged object is checked each step; the held target changes only for a strictly
        // nearer living one in view.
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
