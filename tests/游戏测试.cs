using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the game as the start does and drives it with the same clicks, drags and frames.
/// </summary>
public class 游戏测试
{
    /// <summary>
    /// Read through the singleton on each use, so after "restart" it yields the new shop; the
    /// restart test depends on this to tell the old shop from the new one.
    /// </summary>
    Data_商店 商店 => Data_商店.GetMangger;

    public 游戏测试()
    {
        Program.开始();
    }

    static void 点(params string[] 命令)
    {
        // A non-null result from Program.执行 is an error text, such as "not shown: 购买确认" for a
        // button on a hidden panel, so the test fails at the first command that did not apply.
        foreach (string c in 命令) Assert.Null(Program.执行(c));
    }

    /// <summary>
    /// Buys each animal with its weapon (card numbers), then presses start.
    /// </summary>
    static void 部署(params (int 动物, int 武器)[] 单位)
    {
        foreach ((int 动物, int 武器) in 单位)
        {
            点("animal " + 动物, "ok");
            // The card just bought is the last child of the card box, so childCount - 1 selects
            // it: after the first purchase childCount is 1, giving "unit 0".
            点("unit " + (Data_商店.GetMangger.UI_单位框.childCount - 1), "weapon " + 武器, "ok");
        }
        点("start");
    }

    static AI_单位[] 单位(string 标签) => GameObject.FindGameObjectsWithTag(标签).Select(g => g.GetComponent<AI_单位>()).ToArray();

    static AI_单位 放(GameObject 预制体, Vector3 位置) => UnityEngine.Object.Instantiate(预制体, 位置, Quaternion.identity).GetComponent<AI_单位>();

    static bool 等到(Func<bool> 条件, float 秒)
    {
        // 秒 / Engine.step is the number of frames in 秒 seconds; the condition is checked before
        // each frame, so stepping stops as soon as it holds, and the final check also counts a
        // condition met on the last frame.
        for (int i = 0; i < 秒 / Engine.step && !条件(); i++) Program.运行(1);
        return 条件();
    }

    [Fact]
    public void 受伤_护甲_至少1_不低于0_击退减抗性在0到10()
    {
        AI_单位 绵羊 = 放(Resources.Load<GameObject>("Obj_绵羊"), new Vector3(0, 0, 0));
        Transform 攻击者 = new GameObject().transform;
        攻击者.position = new Vector3(-1, 0, 0);
        // The attacker stands at x = -1, so knockback pushes the sheep toward +x: a hit of 5 costs
        // 4 (16 to 12), and knockback 3 leaves speed 2.
        绵羊.受伤(5, 3, 攻击者);
        Assert.Equal(16 - 4, 绵羊.生命值);
        Assert.Equal(2, 绵羊.Data_Rig.velocity.x, 3);
        // Velocity is cleared so the next check sees only the second hit, where 1.5 still costs 1
        // and knockback 0.5 leaves 0.
        绵羊.Data_Rig.velocity = new Vector2(0, 0);
        绵羊.受伤(1.5f, 0.5f, 攻击者);
        Assert.Equal(12 - 1, 绵羊.生命值);
        Assert.Equal(0, 绵羊.Data_Rig.velocity.x, 3);
        // 100 damage stops health at 0 rather than going negative, and knockback 30 gives only 10.
        绵羊.受伤(100, 30, 攻击者);
        Assert.Equal(0, 绵羊.生命值);
        Assert.Equal(10, 绵羊.Data_Rig.velocity.x, 3);
    }

    [Fact]
    public void 买动物_确认扣钱加卡片_取消和钱不够不变()
    {
        点("animal 1");
        Assert.Equal("要花费￥40购买绵羊吗?", 商店.UI_文字_购买提示_标题.text);
        点("cancel");
        Assert.Equal(200, 商店.属性_金钱);
        Assert.Equal(0, 商店.UI_单位框.childCount);
        点("animal 1", "ok");
        Assert.Equal(160, 商店.属性_金钱);
        Assert.Equal(类型_动物.绵羊, 商店.UI_单位框.GetChild(0).GetComponent<Data_商店列表_玩家单位>().单位_类型);
        商店.属性_金钱 = 20;
        // Card 0 costs 30 (see the money check in the next test), which is more than 20, so no
        // confirmation opens and "ok" is reported as not shown.
        点("animal 0");
        Assert.False(商店.购买确认_文字框.gameObject.activeSelf);
        Assert.Equal("not shown: 购买确认", Program.执行("ok"));
        Assert.Equal(1, 商店.UI_单位框.childCount);
    }

    [Fact]
    public void 选卡片_再点取消选择_买武器_没选卡片不能买()
    {
        点("animal 0", "ok", "weapon 2");
        Assert.False(商店.购买确认_文字框.gameObject.activeSelf);
        var 卡片 = 商店.UI_单位框.GetChild(0).GetComponent<Data_商店列表_玩家单位>();
        点("unit 0");
        Assert.Same(卡片, 商店.单位_选中单位);
        Assert.True(卡片.UI_选择遮罩.gameObject.activeSelf);
        点("unit 0");
        Assert.Null(商店.单位_选中单位);
        点("unit 0", "weapon 2", "ok");
        Assert.Equal(类型_武器.大锤, 卡片.单位_武器);
        // Animal 0 costs 30 and weapon 2 costs 40.
        Assert.Equal(200 - 30 - 40, 商店.属性_金钱);
    }

    [Fact]
    public void 开始_有武器的卡片成为单位_没武器的不出场_商店关闭_刷怪器开始()
    {
        // This sheep card has no weapon, so only the rabbit from 部署 should appear on the field.
        点("animal 1", "ok");
        部署((0, 1));
        AI_单位 兔子 = Assert.Single(单位("玩家单位"));
        Assert.Equal(类型_动物.兔子, 兔子.属性_动物类型);
        Assert.Equal(类型_武器.菜刀, 兔子.属性_武器类型);
        Transform 武器 = 兔子.Data_武器节点.GetChild(0);
        Assert.NotNull(武器.GetComponent<AI_武器_菜刀>());
        // The weapon must sit exactly at the unit's weapon node.
        Assert.Equal(0, Vector3.Distance(兔子.Data_武器节点.position, 武器.position), 3);
        Assert.False(商店.UI_商店主UI.gameObject.activeSelf);
        Assert.True(Program.刷怪器.波数_激活);
    }

    [Fact]
    public void 波_每波按数量出怪_清场才下一波_最大波数后对话框_数量重载并增长()
    {
        部署((0, 0));
        Data_刷怪器 刷怪器 = Program.刷怪器;
        // Each row gives the counts of 小虫, 尖虫 and 喷口虫 expected in one wave.
        int[][] 数量 = { new[] { 2, 0, 0 }, new[] { 1, 2, 0 }, new[] { 1, 1, 2 } };
        foreach (int[] 这波 in 数量)
        {
            Assert.True(等到(() => !刷怪器.波数_敌人出击, 5));
            AI_单位[] 敌人 = 单位("敌人");
            Assert.Equal(这波, new[] { "小虫", "尖虫", "喷口虫" }.Select(名 => 敌人.Count(e => e.gameObject.name == 名 + "(Clone)")));
            // With enemies still alive, 30 more frames must not start a new wave.
            Program.运行(30);
            Assert.False(刷怪器.波数_敌人出击);
            foreach (AI_单位 e in 敌人) e.生命值 = 0;
            Program.运行(5);
        }
        Assert.True(商店.UI_对话框_下一波.gameObject.activeSelf);
        Assert.Equal(2, 商店.属性_波数);
        // After the last wave the counts are reloaded and each grows, for example 小虫 from 2, 1, 1
        // to 3, 2, 2.
        Assert.Equal(new[] { 3, 2, 2 }, 刷怪器.波数_敌人数量1);
        Assert.Equal(new[] { 0, 1, 1 }, 刷怪器.波数_敌人数量2);
        Assert.Equal(new[] { 0, 0, 0 }, 刷怪器.波数_敌人数量3);
    }

    [Fact]
    public void 下一波确认_奖励封顶250_活着的单位回到卡片()
    {
        部署((0, 0), (1, 3));
        AI_单位 兔子 = 单位("玩家单位").First(u => u.属性_动物类型 == 类型_动物.兔子);
        兔子.生命值 = 0;
        // Killing the rabbit first means only the living sheep returns as a card, keeping its
        // stone.
        商店.开始下一波();
        Program.运行(3);
        点("next");
        // The final + 30 + 2 * 15 is the wave reward, 60 here.
        Assert.Equal(200 - 40 - 65 + 30 + 2 * 15, 商店.属性_金钱);
        var 卡片 = Assert.Single(Enumerable.Range(0, 商店.UI_单位框.childCount).Select(i => 商店.UI_单位框.GetChild(i).GetComponent<Data_商店列表_玩家单位>()));
        Assert.Equal((类型_动物.绵羊, 类型_武器.石头), (卡片.单位_类型, 卡片.单位_武器));
        Assert.Empty(单位("玩家单位"));
        // The cat has no weapon, so it stays as a card through the wave.
        点("animal 2", "ok", "start");
        商店.开始下一波();
        点("next");
        Program.运行(1);
        Assert.Contains(类型_动物.猫咪, Enumerable.Range(0, 商店.UI_单位框.childCount).Select(i => 商店.UI_单位框.GetChild(i).GetComponent<Data_商店列表_玩家单位>().单位_类型));
        商店.属性_波数 = 20;
        // At 属性_波数 20 the reward is exactly 250.
        商店.开始下一波();
        int 钱 = 商店.属性_金钱;
        点("next");
        Assert.Equal(钱 + 250, 商店.属性_金钱);
    }

    [Fact]
    public void 近战_动画事件经事件桥伤害减护甲_猫攻击间隔短015()
    {
        部署((0, 1), (2, 1));
        Program.运行(1);
        var 武器 = 单位("玩家单位").Select(u => u.Data_武器节点.GetChild(0).GetComponent<AI_武器_菜刀>()).ToArray();
        // The rabbit's 菜刀 interval is 0.6 and the cat's is 0.45, which is 0.15 shorter.
        Assert.Equal(new[] { 0.6f, 0.45f }, 武器.Select(w => MathF.Round(w.攻击间隔_上限, 3)));
        AI_单位 兔子 = 单位("玩家单位")[0];
        AI_单位 喷口虫 = 放(Program.刷怪器.敌人3, 兔子.transform.position + new Vector3(0.8f, 0, 0));
        Assert.True(等到(() => 喷口虫.生命值 < 5, 2));
        // The 喷口虫 starts at 5 and should lose 3 − 1 = 2 from one 菜刀 hit.
        Assert.Equal(5 - (3 - 1), 喷口虫.生命值);
    }

    [Fact]
    public void 大锤_击晕15秒_晕着不动不攻击()
    {
        部署((0, 2));
        AI_单位 兔子 = 单位("玩家单位")[0];
        AI_单位 小虫 = 放(Program.刷怪器.敌人1, 兔子.transform.position + new Vector3(0.9f, 0, 0));
        Assert.True(等到(() => 小虫.状态_眩晕 > 0, 3));
        Assert.Equal(1.5f, 小虫.状态_眩晕);
        float 生命 = 兔子.生命值;
        // Once the 25 frames have passed, the bug must neither move nor hurt the rabbit for the
        // next 45 frames, and it must hit within 2 seconds once the stun ends.
        Program.运行(25);
        Vector3 位置 = 小虫.transform.position;
        Program.运行(45);
        Assert.True(Vector3.Distance(位置, 小虫.transform.position) < 0.1f);
        Assert.Equal(生命, 兔子.生命值);
        Assert.True(等到(() => 兔子.生命值 < 生命, 2));
    }

    [Fact]
    public void 石头_投射物飞去打中敌人后消失_落空也消失()
    {
        部署((1, 3));
        AI_单位 绵羊 = 单位("玩家单位")[0];
        AI_单位 小虫 = 放(Program.刷怪器.敌人1, 绵羊.transform.position + new Vector3(4, 0, 0));
        Assert.True(等到(() => 小虫.生命值 < 6, 3));
        // The 小虫 starts at 6 and loses 3 from the stone; the sheep stays at 16.
        Assert.Equal(6 - 3, 小虫.生命值);
        Assert.Equal(16, 绵羊.生命值);

        GameObject 石子 = 绵羊.Data_武器节点.GetChild(0).GetComponent<AI_武器_石头>().投射物;
        var 落空 = UnityEngine.Object.Instantiate(石子, new Vector3(0, 5, 0), Quaternion.identity).GetComponent<AI_子弹>();
        (落空.方向, 落空.速度, 落空.高度) = (new Vector2(1, 0), 10, 0.25f);
        var 打中 = UnityEngine.Object.Instantiate(石子, 小虫.transform.position, Quaternion.identity).GetComponent<AI_子弹>();
        (打中.速度, 打中.高度, 打中.高度速度) = (0, 1, 1);
        Program.运行(1);
        Assert.True(打中 == null);
        Assert.Equal(0, 小虫.生命值);
        Assert.True(等到(() => 落空 == null, 1));
    }

    [Fact]
    public void 虫子_追打视野内最近的活单位_喷口虫吐口水()
    {
        部署((0, 0), (1, 0));
        点("drag attack -9");
        AI_单位[] 动物 = 单位("玩家单位");
        foreach (GameObject 预制体 in new[] { Program.刷怪器.敌人1, Program.刷怪器.敌人2 })
        {
            AI_单位 虫 = 放(预制体, 动物[1].transform.position + new Vector3(3, 0, 0));
            // The expected target is the animal nearest the new bug.
            AI_单位 最近 = 动物.OrderBy(u => Vector2.Distance(u.transform.position, 虫.transform.position)).First();
            float 生命 = 最近.生命值;
            Assert.True(等到(() => 最近.生命值 < 生命, 4));
            Assert.Same(最近, (预制体 == Program.刷怪器.敌人1 ? 虫.GetComponent<AI_单位_小虫>().目标 : 虫.GetComponent<AI_单位_尖虫>().目标));
            虫.生命值 = 0;
            Program.运行(3);
        }
        var 喷口虫 = 放(Program.刷怪器.敌人3, 动物[1].transform.position + new Vector3(3.5f, 0, 0)).GetComponent<AI_单位_喷口虫>();
        float[] 生命值 = 动物.Select(u => u.生命值).ToArray();
        // The 喷口虫 target is looked up in 动物 to compare against that animal's health snapshot.
        Assert.True(等到(() => 喷口虫.目标 != null && 喷口虫.目标.生命值 < 生命值[Array.IndexOf(动物, 喷口虫.目标)], 4));
    }

    [Fact]
    public void 动物都死了_游戏速度0_显示撑过的波数_重新开始()
    {
        部署((0, 0));
        单位("玩家单位")[0].生命值 = 0;
        Program.运行(5);
        Assert.Equal(0, Mannger_游戏管理器.GetMangger.游戏速度);
        Assert.Equal("所有动物都死了，你撑过了 0波", 商店.UI_文字_游戏失败文字.text);
        Data_商店 旧商店 = 商店;
        点("restart");
        Assert.NotSame(旧商店, 商店);
        Assert.Equal(1, Mannger_游戏管理器.GetMangger.游戏速度);
        Assert.True(商店.UI_商店主UI.gameObject.activeSelf);
        Assert.Equal(0, 商店.UI_单位框.childCount);
    }

    [Fact]
    public void 拖动标记_设攻击线和巡逻线_不过家园x下限_攻击线右边的敌人不选()
    {
        点("drag attack 1.5", "drag patrol -20");
        // A patrol line dragged to -20 stays at -9.
        Assert.Equal(1.5f, Mannger_游戏管理器.GetMangger.索敌范围, 3);
        Assert.Equal(-9, Mannger_游戏管理器.GetMangger.家园x上限);
        部署((0, 0));
        var 棍子 = 单位("玩家单位")[0].Data_武器节点.GetChild(0).GetComponent<AI_武器_棍子>();
        // This bug at x = 3 is beyond the attack line at 1.5, so the stick must not target it,
        // while the one at x = 1 is.
        放(Program.刷怪器.敌人1, new Vector3(3, 0, 0));
        Program.运行(5);
        Assert.True(棍子.目标 == null);
        AI_单位 左边 = 放(Program.刷怪器.敌人1, new Vector3(1, 0, 0));
        Program.运行(2);
        Assert.Same(左边, 棍子.目标);
    }

    [Fact]
    public void 空闲的小动物在家园x下限和上限之间巡逻()
    {
        部署((0, 0));
        点("drag patrol 0");
        // With the spawner off no enemies come, so the rabbit stays idle.
        Program.刷怪器.gameObject.SetActive(false);
        AI_单位 兔子 = 单位("玩家单位")[0];
        var 巡逻点 = new System.Collections.Generic.HashSet<float>();
        var 位置 = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 20; i++)
        {
            Program.运行(150);
            Assert.InRange(兔子.巡逻点.x, -9, 0);
            巡逻点.Add(兔子.巡逻点.x);
            位置.Add(兔子.transform.position.x);
        }
        // More than five distinct patrol points and a spread of over 3 show that it keeps picking
        // new points between -9 and 0.
        Assert.True(巡逻点.Count > 5);
        Assert.True(位置.Max() - 位置.Min() > 3);
    }
}
