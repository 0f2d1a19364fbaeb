using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part and no more. It builds the prefabs and the scene that the scripts
/// expect, turns each typed command into the click or drag a player makes, runs the frames and
/// prints what the UI's fields hold.
/// </summary>
public static class Program
{
    /// <summary>
    /// The scene is registered and loaded under this name, and each build runs 搭建场景 again, so every
    /// object below is made anew.
    /// </summary>
    public const string 场景名 = "战斗";
    /// <summary>
    /// The projectile layers must match the ones passed to IgnoreLayerCollision in 开始, or shots
    /// would hit their own side.
    /// </summary>
    const int 层_玩家 = 8, 层_敌人 = 9, 层_玩家投射物 = 10, 层_敌人投射物 = 11;

    // The parts a player clicks or drags, found anew each time the scene is built.
    public static Data_商店列表_动物[] 动物卡片;
    public static Data_商店列表_武器[] 武器卡片;
    public static Data_刷怪器 刷怪器;
    public static Transform 攻击点;
    public static Transform 巡逻点;

    public static void Main()
    {
        开始();
        Console.WriteLine(屏幕());
        string 命令;
        while ((命令 = Console.ReadLine()) != null)
        {
            // Blank lines are skipped here; an empty command would leave 词 empty, and 执行 reads
            // 词[0].
            if (命令.Trim() == "") continue;
            Console.WriteLine("> " + 命令);
            // Null means the command ran, so the screen is printed. Otherwise only the error text
            // is printed.
            Console.WriteLine(执行(命令) ?? 屏幕());
        }
    }

    public static void 开始()
    {
        // A fixed seed makes every run and every test draw the same random values.
        UnityEngine.Random.InitState(1);
        // The game's physics settings keep a shot off its own side.
        Physics2D.IgnoreLayerCollision(层_玩家投射物, 层_玩家);
        Physics2D.IgnoreLayerCollision(层_敌人投射物, 层_敌人);
        Engine.AddScene(场景名, 搭建场景);
        SceneManager.LoadScene(场景名);
        // One frame, so the loaded scene is in place before the first screen or command reads it.
        运行(1);
    }

    public static void 运行(int 帧数)
    {
        for (int i = 0; i < 帧数; i++) Engine.Frame();
    }

    /// <summary>
    /// One command; returns what went wrong, or null once its frames have run.
    /// </summary>
    public static string 执行(string 命令)
    {
        Data_商店 商店 = Data_商店.GetMangger;
        string[] 词 = 命令.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or non-numeric second word leaves N at 0, so "animal" alone picks card 0.
        int.TryParse(词.ElementAtOrDefault(1), out int N);
        // The last word is read in the invariant culture, so "1.5" keeps its point in any locale.
        // If it does not parse, X is 0, which "wait" rejects.
        float.TryParse(词.ElementAtOrDefault(词.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float X);
        // A case whose guard fails falls to default. For example, "animal 7" with three cards
        // gives "unknown command".
        switch (词[0])
        {
            case "animal" when N >= 0 && N < 动物卡片.Length:
                return 点击(商店.UI_商店主UI, () => 商店.按下_商店列表_动物(动物卡片[N]));
            case "weapon" when N >= 0 && N < 武器卡片.Length:
                return 点击(商店.UI_商店主UI, () => 商店.按下_商店列表_武器(武器卡片[N]));
            case "unit" when N >= 0 && N < 商店.UI_单位框.childCount:
                // The number is the card's child index under the unit frame, in the order the
                // cards were added.
                return 点击(商店.UI_单位框, 商店.UI_单位框.GetChild(N).GetComponent<Data_商店列表_玩家单位>().点击);
            case "ok":
                return 点击(商店.购买确认_文字框, 商店.按下_购买确认_确认);
            case "cancel":
                return 点击(商店.购买确认_文字框, 商店.按下_购买确认_取消);
            case "start":
                // The start button's two listeners.
                return 点击(商店.UI_商店主UI, 商店.开始游戏 + (Action)刷怪器.开始);
            case "next":
                return 点击(商店.UI_对话框_下一波, 商店.按下_下一波确认);
            case "restart":
                return 点击(商店.UI_对话框_游戏失败, 商店.重新开始);
            case "drag" when 词.Length == 3 && (词[1] == "attack" || 词[1] == "patrol"):
                // The mouse goes over world x X on the line y 0 before the drag message is sent.
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(X, 0, 10));
                (词[1] == "attack" ? 攻击点 : 巡逻点).gameObject.SendMessage("OnMouseDrag");
                运行(1);
                return null;
            case "wait" when X > 0:
                // Seconds become whole frames by rounding, so a wait under half a step runs no
                // frame.
                运行((int)Math.Round(X / Engine.step));
                return null;
            default:
                return "unknown command: " + 命令;
        }
    }

    /// <summary>
    /// A button can be clicked only while its panel is shown.
    /// </summary>
    static string 点击(Transform 面板, Action 处理)
    {
        // activeInHierarchy also counts a panel as hidden when its parent is hidden, as with the
        // purchase box inside the main shop UI.
        if (!面板.gameObject.activeInHierarchy) return "not shown: " + 面板.gameObject.name;
        处理();
        // One frame after each click lets the scripts answer before anything is read.
        运行(1);
        return null;
    }

    public static string 屏幕()
    {
        Data_商店 商店 = Data_商店.GetMangger;
        var 屏 = new StringBuilder();
        屏.AppendLine(商店.UI_文字_金钱显示.text + "  " + 商店.UI_文字_波数显示.text + "  攻击线 x " + Mannger_游戏管理器.GetMangger.索敌范围.ToString("0.00") + "  巡逻线 x " + Mannger_游戏管理器.GetMangger.家园x上限.ToString("0.00"));
        // The main UI is a root object, so activeSelf is enough. The purchase box below sits under
        // it and needs activeInHierarchy.
        if (商店.UI_商店主UI.gameObject.activeSelf)
        {
            屏.AppendLine("动物: " + string.Join("  ", 动物卡片.Select((卡, i) => i + " " + 卡.属性_出售单位 + " " + 卡.UI_价格.text)));
            屏.AppendLine("武器: " + string.Join("  ", 武器卡片.Select((卡, i) => i + " " + 卡.属性_出售单位 + " " + 卡.UI_价格.text)));
            屏.AppendLine("单位: " + string.Join("  ", Enumerable.Range(0, 商店.UI_单位框.childCount).Select(i => 商店.UI_单位框.GetChild(i).GetComponent<Data_商店列表_玩家单位>())
                .Select((卡, i) => i + " " + 卡.单位_类型 + "+" + 卡.单位_武器 + (卡.UI_选择遮罩.gameObject.activeSelf ? " [选中]" : ""))));
        }
        if (商店.购买确认_文字框.gameObject.activeInHierarchy) 屏.AppendLine("购买: " + 商店.UI_文字_购买提示_标题.text + " " + 商店.UI_文字_购买提示_介绍.text);
        if (商店.UI_对话框_下一波.gameObject.activeSelf) 屏.AppendLine("下一波: 确认");
        if (商店.UI_对话框_游戏失败.gameObject.activeSelf) 屏.AppendLine("游戏失败: " + 商店.UI_文字_游戏失败文字.text);
        foreach (string 标签 in new[] { "玩家单位", "敌人" })
        {
            foreach (AI_单位 单位 in GameObject.FindGameObjectsWithTag(标签).Select(g => g.GetComponent<AI_单位>()))
            {
                // Enemies are instantiated copies and carry "(Clone)" in their names. Animals are
                // listed by type and weapon.
                string 名字 = 标签 == "敌人" ? 单位.gameObject.name.Replace("(Clone)", "") : 单位.属性_动物类型 + " " + 单位.属性_武器类型;
                屏.AppendLine("  " + 标签 + " " + 名字 + " 生命 " + 单位.生命值 + "/" + 单位.生命值上限 + " " + (Vector2)单位.transform.position);
            }
        }
        return 屏.ToString().TrimEnd();
    }

    /// <summary>
    /// The scene, with the prefabs it and the scripts load.
    /// </summary>
    static void 搭建场景()
    {
        // Prefabs.
        var 卡 = 物体("UI_商店列表_玩家单位").AddComponent<Data_商店列表_玩家单位>();
        卡.UI_图标 = 物体("图标", 卡.transform).AddComponent<Image>();
        卡.UI_武器 = 物体("武器", 卡.transform).AddComponent<Image>();
        卡.UI_选择遮罩 = 物体("选择遮罩", 卡.transform).transform;
        // A new card starts unselected.
        卡.UI_选择遮罩.gameObject.SetActive(false);
        Engine.Prefab(卡.gameObject, "UI_商店列表_玩家单位");

        // The arguments are health, armour, speed and knockback resistance. 动物 parses the name as
        // a 类型_动物 member.
        动物("兔子", 12, 0, 14, 0);
        动物("绵羊", 16, 1, 10, 1);
        动物("猫咪", 10, 0, 14, 0);

        // 石子 is kept because the stone weapon below fires it.
        GameObject 石子 = 投射物("石子", 层_玩家投射物, 3, 1);
        // The arguments are damage, range, attack interval and knockback.
        近战(武器<AI_武器_棍子>("棍子"), 2, 1.2f, 1, 2);
        近战(武器<AI_武器_菜刀>("菜刀"), 3, 1, 0.6f, 1);
        近战(武器<AI_武器_大锤>("大锤"), 4, 1.2f, 2, 4);
        近战(武器<AI_武器_主_近战>("剑"), 4, 1.3f, 0.8f, 2);
        远程(武器<AI_武器_石头>("石头"), 5, 1.5f, 石子);
        远程(武器<AI_武器_投射物>("手枪"), 7, 1, 投射物("子弹", 层_玩家投射物, 4, 0.5f));

        // The arguments are health, armour and speed.
        AI_单位 单位 = 敌人("小虫", 6, 0, 8);
        var 小虫 = 单位.gameObject.AddComponent<AI_单位_小虫>();
        (小虫.攻击力, 小虫.攻击范围, 小虫.攻击间隔_上限, 小虫.视野, 小虫.击退, 小虫.音效_攻击) = (1, 1, 1, 6, 2, new[] { 声音("咬") });
        单位 = 敌人("尖虫", 4, 0, 5);
        var 尖虫 = 单位.gameObject.AddComponent<AI_单位_尖虫>();
        (尖虫.攻击力, 尖虫.攻击范围, 尖虫.攻击间隔_上限, 尖虫.视野, 尖虫.击退, 尖虫.音效_攻击) = (2, 1, 1.2f, 6, 3, new[] { 声音("刺") });
        单位 = 敌人("喷口虫", 5, 1, 6);
        var 喷口虫 = 单位.gameObject.AddComponent<AI_单位_喷口虫>();
        (喷口虫.攻击范围, 喷口虫.攻击间隔_上限, 喷口虫.视野, 喷口虫.音效_攻击) = (4, 2, 7, new AudioClip[0]);
        喷口虫.投射物 = 投射物("口水", 层_敌人投射物, 1, 1);
        // This copy of the spawner becomes the wave prefab. The scene's own spawner is built with
        // the same waves further down.
        Engine.Prefab(刷怪(小虫.gameObject, 尖虫.gameObject, 喷口虫.gameObject).gameObject, "刷怪器_第1波");

        // The scene.
        物体("游戏管理器").AddComponent<Mannger_游戏管理器>().游戏速度 = 1;
        GameObject 相机 = 物体("Main Camera", null, 0, 0);
        相机.tag = "MainCamera";
        相机.AddComponent<Camera>().orthographicSize = 8;

        Data_商店 商店 = 物体("商店").AddComponent<Data_商店>();
        // The tests' money arithmetic starts from 200.
        商店.属性_金钱 = 200;
        商店.位置_动物初始位置 = 物体("动物初始位置", null, -6, -2).transform;
        商店.UI_文字_金钱显示 = 文字("金钱", null);
        商店.UI_文字_波数显示 = 文字("波数", null);
        商店.UI_商店主UI = 物体("商店主UI").transform;
        商店.商店列表_玩家单位 = 物体("商店列表", 商店.UI_商店主UI).transform;
        // Card order fixes the command numbers: animal 0 兔子, 1 绵羊, 2 猫咪. The weapon order is 0 棍子,
        // 1 菜刀, 2 大锤, 3 石头, 4 剑, 5 手枪, which is not the order the weapon prefabs are built in.
        动物卡片 = new[] { 动物卡(商店, 类型_动物.兔子, 30, "跑得快"), 动物卡(商店, 类型_动物.绵羊, 40, "生命多, 有护甲"), 动物卡(商店, 类型_动物.猫咪, 50, "有时躲开攻击, 近战更快") };
        武器卡片 = new[]
        {
            武器卡(商店, 类型_武器.棍子, 10, "近战"), 武器卡(商店, 类型_武器.菜刀, 20, "近战, 攻击快"), 武器卡(商店, 类型_武器.大锤, 40, "近战, 击晕"),
            武器卡(商店, 类型_武器.石头, 25, "远程"), 武器卡(商店, 类型_武器.剑, 35, "近战, 伤害高"), 武器卡(商店, 类型_武器.手枪, 60, "远程, 射程远")
        };
        商店.UI_单位框 = 物体("单位框", 商店.UI_商店主UI).transform;
        商店.购买确认_文字框 = 物体("购买确认", 商店.UI_商店主UI).transform;
        商店.UI_文字_购买提示_标题 = 文字("标题", 商店.购买确认_文字框);
        商店.UI_文字_购买提示_介绍 = 文字("介绍", 商店.购买确认_文字框);
        // The purchase box stays hidden until a card is pressed.
        商店.购买确认_文字框.gameObject.SetActive(false);
        商店.UI_对话框_下一波 = 物体("下一波").transform;
        商店.UI_对话框_下一波.gameObject.SetActive(false);
        商店.UI_对话框_游戏失败 = 物体("游戏失败").transform;
        商店.UI_文字_游戏失败文字 = 文字("失败文字", 商店.UI_对话框_游戏失败);
        商店.UI_对话框_游戏失败.gameObject.SetActive(false);

        刷怪器 = 刷怪(小虫.gameObject, 尖虫.gameObject, 喷口虫.gameObject);
        var 攻击点拖动 = 物体("攻击点", null, 4, 6).AddComponent<Data_攻击点拖动>();
        攻击点拖动.目标 = 物体("攻击线", null, 4, 0).transform;
        攻击点 = 攻击点拖动.transform;
        var 巡逻点拖动 = 物体("巡逻点", null, -2.5f, 6).AddComponent<Data_巡逻点拖动>();
        巡逻点拖动.目标 = 物体("巡逻线", null, -2.5f, 0).transform;
        巡逻点 = 巡逻点拖动.transform;
    }

    static GameObject 物体(string 名字, Transform 父 = null, float x = 0, float y = 0)
    {
        var go = new GameObject(名字);
        // The parent is set before localPosition, so x and y are relative to the parent, or world
        // positions at the root.
        go.transform.parent = 父;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text 文字(string 名字, Transform 父) => 物体(名字, 父).AddComponent<Text>();

    // Blank placeholders for the art and the sounds.
    static Sprite 图(string 名字) => new Sprite { name = 名字 };

    static AudioClip 声音(string 名字) => new AudioClip { name = 名字, length = 0.3f };

    static AI_单位 单位(string 名字, string 标签, int 层, float 生命, float 护甲, float 速度)
    {
        GameObject go = 物体(名字);
        (go.tag, go.layer) = (标签, 层);
        var 单位 = go.AddComponent<AI_单位>();
        (单位.生命值上限, 单位.生命值, 单位.护甲, 单位.速度) = (生命, 生命, 护甲, 速度);
        单位.Data_Rig = go.AddComponent<Rigidbody2D>();
        单位.Data_Rig.drag = 5;
        go.AddComponent<Collider2D>().radius = 0.4f;
        go.AddComponent<AudioSource>();
        单位.Data_Ani = go.AddComponent<Animator>();
        单位.Data_Ani.AddEvent("death", "死亡");
        单位.图像 = 物体("身体", go.transform).AddComponent<SpriteRenderer>();
        单位.图像.sprite = 图(名字);
        单位.生命值条 = 物体("生命值条", go.transform, 0, 1).transform;
        单位.生命值条_过渡值 = 物体("过渡值", 单位.生命值条).AddComponent<Image>();
        单位.生命值条_生命值 = 物体("生命值", 单位.生命值条).AddComponent<Image>();
        return 单位;
    }

    static void 动物(string 名字, float 生命, float 护甲, float 速度, float 击退抗性)
    {
        AI_单位 动物 = 单位(名字, "玩家单位", 层_玩家, 生命, 护甲, 速度);
        动物.小动物 = true;
        动物.击退抗性 = 击退抗性;
        // The name must spell a 类型_动物 member, or Enum.Parse throws.
        动物.属性_动物类型 = Enum.Parse<类型_动物>(名字);
        动物.Data_武器节点 = 物体("武器节点", 动物.图像.transform, 0.4f, 0).transform;
        // Tests load the animal prefabs by this "Obj_" name.
        Engine.Prefab(动物.gameObject, "Obj_" + 名字);
    }

    static AI_单位 敌人(string 名字, float 生命, float 护甲, float 速度)
    {
        AI_单位 敌人 = 单位(名字, "敌人", 层_敌人, 生命, 护甲, 速度);
        敌人.Data_Ani.AddEvent("attack", "伤害");
        Engine.Prefab(敌人.gameObject);
        return 敌人;
    }

    static T 武器<T>(string 名字) where T : AI_武器, new()
    {
        GameObject go = 物体("武器_" + 名字);
        go.AddComponent<SpriteRenderer>().sprite = 图(名字);
        go.AddComponent<AudioSource>();
        go.AddComponent<Animator>().AddEvent("attack", "事件", "伤害");
        var 武器 = go.AddComponent<T>();
        Engine.Prefab(go, "武器_" + 名字);
        return 武器;
    }

    static void 近战(AI_武器_主_近战 武器, float 攻击力, float 攻击范围, float 攻击间隔, float 击退)
    {
        (武器.攻击力, 武器.攻击范围, 武器.攻击间隔_上限, 武器.击退, 武器.音效_攻击) = (攻击力, 攻击范围, 攻击间隔, 击退, new[] { 声音("挥") });
    }

    static void 远程(AI_武器_投射物 武器, float 攻击范围, float 攻击间隔, GameObject 投射物)
    {
        (武器.攻击范围, 武器.攻击间隔_上限, 武器.投射物, 武器.音效_攻击) = (攻击范围, 攻击间隔, 投射物, new[] { 声音("扔") });
    }

    static GameObject 投射物(string 名字, int 层, float 攻击力, float 击退)
    {
        GameObject go = 物体(名字);
        go.layer = 层;
        go.AddComponent<AudioSource>();
        Collider2D 碰撞 = go.AddComponent<Collider2D>();
        (碰撞.isTrigger, 碰撞.radius) = (true, 0.2f);
        var 子弹 = go.AddComponent<AI_子弹>();
        (子弹.攻击力, 子弹.击退, 子弹.音效_攻击) = (攻击力, 击退, new[] { 声音("中") });
        子弹.图像 = 物体("图像", go.transform).transform;
        子弹.图像.gameObject.AddComponent<SpriteRenderer>().sprite = 图(名字);
        return Engine.Prefab(go);
    }

    static Data_刷怪器 刷怪(GameObject 小虫, GameObject 尖虫, GameObject 喷口虫)
    {
        var 刷怪器 = 物体("刷怪器", null, 12, -2).AddComponent<Data_刷怪器>();
        (刷怪器.敌人1, 刷怪器.敌人2, 刷怪器.敌人3, 刷怪器.敌人出现位置) = (小虫, 尖虫, 喷口虫, 刷怪器.transform);
        (刷怪器.波数_最大波数, 刷怪器.波数_敌人出击间隔上限) = (2, 0.5f);
        // Index i of each list is the count for wave i. Reading the three lists down, wave 0 has
        // 2, 0, 0 of 小虫, 尖虫, 喷口虫, wave 1 has 1, 2, 0, and wave 2 has 1, 1, 2.
        刷怪器.波数_敌人数量1.AddRange(new[] { 2, 1, 1 });
        刷怪器.波数_敌人数量2.AddRange(new[] { 0, 2, 1 });
        刷怪器.波数_敌人数量3.AddRange(new[] { 0, 0, 2 });
        return 刷怪器;
    }

    static Data_商店列表_动物 动物卡(Data_商店 商店, 类型_动物 类型, int 价格, string 介绍)
    {
        var 卡 = 物体("动物卡", 商店.商店列表_玩家单位).AddComponent<Data_商店列表_动物>();
        (卡.属性_出售单位, 卡.属性_价格, 卡.属性_介绍, 卡.属性_图标) = (类型, 价格, 介绍, 图(类型.ToString()));
        (卡.UI_图标, 卡.UI_价格) = (物体("图标", 卡.transform).AddComponent<Image>(), 文字("价格", 卡.transform));
        return 卡;
    }

    static Data_商店列表_武器 武器卡(Data_商店 商店, 类型_武器 类型, int 价格, string 介绍)
    {
        var 卡 = 物体("武器卡", 商店.商店列表_玩家单位).AddComponent<Data_商店列表_武器>();
        (卡.属性_出售单位, 卡.属性_价格, 卡.属性_介绍, 卡.属性_图标) = (类型, 价格, 介绍, 图(类型.ToString()));
        (卡.UI_图标, 卡.UI_价格) = (物体("图标", 卡.transform).AddComponent<Image>(), 文字("价格", 卡.transform));
        return 卡;
    }
}
