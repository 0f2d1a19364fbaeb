/*
 * Holds one unit's shared stats, health and status timers, takes hits through 受伤, and drives its
 * visuals each frame. Update calls 状态 first to recompute the speed multipliers, then uses them to
 * set animator speed, flags death, resizes both health bars and sorts the sprites by position.
 * FixedUpdate keeps the health bar's facing and makes small animals that are alive and have no
 * target wander through 巡逻. Other behaviour scripts on the same unit read 速度, the 状态_ multipliers,
 * Data_Rig and Data_Ani from here and write 目标.
 */
using UnityEngine;
using UnityEngine.UI;

public class AI_单位 : MonoBehaviour
{
    /// <summary>
    /// Game-time seconds between picks of a new wander point.
    /// </summary>
    private float 巡逻时间间隔 = 3;

    [Header("【引用】")]
    public Rigidbody2D Data_Rig;
    public Animator Data_Ani;
    public Transform Data_武器节点;
    public SpriteRenderer 图像;
    public SpriteRenderer 武器;
    [Space(20)]
    [Header("【属性】")]
    public 类型_动物 属性_动物类型;
    public 类型_武器 属性_武器类型;
    public float 击退抗性;
    public float 护甲;
    public bool 小动物;
    public string 标签;
    [Space(20)]
    [Header("【数值】")]
    public float 生命值上限;
    public float 生命值显示;
    public float 生命值;
    public float 速度;
    private float 巡逻时间;
    public AI_单位 目标;
    public Vector2 巡逻点;
    [Header("【状态】")]
    public float 状态_移动速度 = 1;
    public float 状态_攻击速度 = 1;
    public float 状态_受伤 = 0.0f;
    public float 状态_眩晕 = 0.0f;
    public float 加成_近战攻击间隔;
    [Header("【生命值条】")]
    public Transform 生命值条;
    public Image 生命值条_生命值;
    public Image 生命值条_过渡值;
    //函数
    public void 受伤(float 伤害, float 击退, Transform 攻击者)
    {
        // Random.Range(0, 5) on ints returns 0 to 4, so a cat ignores one hit in five, with no
        // damage, tint or knockback.
        if (属性_动物类型 == 类型_动物.猫咪 && Random.Range(0, 5) == 1)
        {
            return;
        }
        状态_受伤 = 0.25f;
        // Armor lowers damage but every hit takes at least 1, e.g. 伤害 5 and 护甲 2 remove 3, while
        // 伤害 2 and 护甲 3 remove 1.
        if (伤害 - 护甲 > 1) 生命值 -= (伤害 - 护甲); else 生命值 -= 1;
        if (生命值 < 0) 生命值 = 0;

        // Knockback points from the attacker to this unit and is clamped to 0..10 after
        // resistance, e.g. 击退 8 and 击退抗性 3 give an impulse of 5.
        Vector2 角度 = (transform.position - 攻击者.transform.position).normalized;
        击退 -= 击退抗性;
        if (击退 < 0) 击退 = 0;
        if (击退 > 10) 击退 = 10;
        Data_Rig.AddForce(角度 * 击退, ForceMode2D.Impulse);
    }
    public void 死亡()
    {
        Destroy(gameObject);
    }
    //自身管理
    private void Start()
    {
        // Wandering starts with the spawn position as its point.
        巡逻点 = transform.position;
        // Starting the lag value at current health keeps the trailing bar from animating at spawn.
        生命值显示 = 生命值;
    }
    private void Update()
    {
        状态();
        // A dead unit animates at plain game speed, so a stun's zero multiplier cannot freeze its
        // death animation.
        if (生命值 > 0) Data_Ani.speed = Mannger_游戏管理器.GetMangger.游戏速度 * 状态_移动速度; else Data_Ani.speed = Mannger_游戏管理器.GetMangger.游戏速度;
        if (生命值 <= 0) Data_Ani.SetBool("death", true);

        生命值条_生命值.transform.localScale = new Vector3(生命值 / 生命值上限, 1, 1);
        生命值条_过渡值.transform.localScale = new Vector3(生命值显示 / 生命值上限, 1, 1);
        // The trailing bar eases toward real health, so it shrinks gradually after each hit.
        生命值显示 = Mathf.Lerp(生命值显示, 生命值, Time.deltaTime * 2);

        // Lower y draws in front, with x as a smaller tiebreak, e.g. position (1, -2) gives 200 +
        // 10 = 210.
        if (图像 != null) 图像.sortingOrder = (int)(-transform.position.y * 100) + (int)(transform.position.x * 10);
        if (武器 != null) 武器.sortingOrder = (int)(-transform.position.y * 100) + (int)(transform.position.x * 10);
    }
    public void 状态()
    {
        // Multipliers reset to 1 every frame and only an active stun drops both to 0, so this must
        // run before they are read.
        状态_攻击速度 = 1; 状态_移动速度 = 1;
        if (状态_眩晕 > 0)
        {
            状态_眩晕 -= Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度;
            状态_攻击速度 = 0; 状态_移动速度 = 0;
        }
        if (状态_受伤 > 0)
        {
            状态_受伤 -= Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度;
            // Red tint lasts the 0.25 game-seconds that 受伤 sets on each hit.
            if (图像 != null) 图像.color = new Color(1, 0.25f, 0.25f);
            if (武器 != null) 武器.color = new Color(1, 0.25f, 0.25f);
        }
        else
        {
            if (图像 != null) 图像.color = new Color(1, 1, 1);
            if (武器 != null) 武器.color = new Color(1, 1, 1);
        }

    }
    private void FixedUpdate()
    {
        // The bar takes the unit's facing sign, which cancels the mirroring it inherits as a child.
        生命值条.transform.localScale = new Vector3(transform.localScale.x * 0.01f, 0.01f, 0.01f);
        // Wandering runs only for a living small animal whose 目标 is empty; the behaviour scripts
        // set 目标 while chasing.
        if (生命值 > 0)
            if (目标 == null)
                if (小动物)
                    巡逻();
    }
    private void 巡逻()
    {
        // Timer advances in game time scaled by move speed, so it stops while stunned.
        if (巡逻时间 < 巡逻时间间隔) 巡逻时间 += Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * 状态_移动速度;
        if (巡逻时间 >= 巡逻时间间隔) 
        {
            // Resetting to a random value in -2..2 means the next pick comes after 1 to 5
            // timer-seconds.
            巡逻时间 = Random.Range(-2.0f, 2.0f);
            巡逻点 = new Vector2(Random.Range(Mannger_游戏管理器.GetMangger.家园x上限, Mannger_游戏管理器.GetMangger.家园x下限), Random.Range(Mannger_游戏管理器.GetMangger.家园y上限, Mannger_游戏管理器.GetMangger.家园y下限));
        }
        // Within 1 unit of the point the unit stops walking; otherwise it faces by the sign of x
        // and pushes toward it.
        if (Vector2.Distance(transform.position, 巡逻点) > 1)
        {
            Vector2 角度 = (巡逻点 - (Vector2)transform.position).normalized;
            if (角度.x > 0) transform.localScale = new Vector3(1, 1, 1);
            else transform.localScale = new Vector3(-1, 1, 1);
            Data_Rig.AddForce(角度 * 速度 * Mannger_游戏管理器.GetMangger.游戏速度 * 状态_移动速度);
            Data_Ani.SetBool("walk", true);
        }
        else Data_Ani.SetBool("walk", false);
    }
}
