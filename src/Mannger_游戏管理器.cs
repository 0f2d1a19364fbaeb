/*
 * A scene singleton holding the global game speed, the targeting x limit and the home bounds,
 * along with the animal and weapon enums used by the shop and by the prefab names.
 */
using UnityEngine;

public class Mannger_游戏管理器 : MonoBehaviour
{
    public float 索敌范围;

    public static Mannger_游戏管理器 GetMangger;

    public float 游戏速度;

    /// <summary>
    /// 家园x上限 is overwritten every frame by 巡逻点拖动. 家园x下限 is the left limit for both drag markers.
    /// </summary>
    public float 家园x上限 = -2.5f;
    public float 家园x下限 = -9;
    public float 家园y上限 = 3.25f;
    public float 家园y下限 = -7;

    private void Awake()
    {
        GetMangger = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}

public enum 类型_动物
{
    无,
    兔子,
    绵羊,
    猫咪
}

public enum 类型_武器
{
    无,
    棍子,
    菜刀,
    大锤,
    石头,
    剑,
    手枪
}
