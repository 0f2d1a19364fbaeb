/*
 * A single shop controller that tracks money and the wave number. It runs the pick, confirm and
 * buy flow for animals and weapons, and keeps the unit cards under UI_单位框. A card is first
 * selected, then an item is chosen, and the confirmation dialog applies the purchase. 开始游戏 turns
 * complete cards into live animals with weapons. After the spawner calls 开始下一波, confirming the
 * dialog pays the reward and turns surviving units back into cards. 游戏失败 and 重新开始 handle the end
 * of the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_商店 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by other scripts. With several instances, the last one to wake wins.
    /// </summary>
    public static Data_商店 GetMangger;

    [Header("位置")]
    public Transform 位置_动物初始位置;

    [Header("属性")]
    public int 属性_金钱;
    public int 属性_波数 = 1;

    [Header("商店列表")]
    public Transform 商店列表_玩家单位;

    [Header("当前购买")]
    public 类型_动物 当前购买_动物;
    public 类型_武器 当前购买_武器;
    public bool 当前购买类型_动物;
    public bool 当前购买类型_武器;
    public Data_商店列表_动物 当前购买选择_动物;
    public Data_商店列表_武器 当前购买选择_武器;

    [Header("购买确认")]
    public Transform 购买确认_文字框;

    [Header("UI")]
    public Transform UI_商店主UI;
    public Transform UI_对话框_下一波;
    public Transform UI_对话框_游戏失败;
    public Transform UI_单位框;
    public Text UI_文字_购买提示_标题;
    public Text UI_文字_购买提示_介绍;
    public Text UI_文字_金钱显示;
    public Text UI_文字_波数显示;
    public Text UI_文字_游戏失败文字;

    [Header("单位")]
    public Data_商店列表_玩家单位 单位_选中单位;

    void Awake()
    {
        GetMangger = this;
    }

    void Start()
    {

    }

    void Update()
    {
        // The money and wave labels are rebuilt every frame.
        UI_文字_金钱显示.text = "￥" + 属性_金钱.ToString();
        UI_文字_波数显示.text = "第 " + 属性_波数.ToString() + " 波";
    }

    public void 按下_商店列表_玩家单位(Data_商店列表_玩家单位 data)
    {
        // Clicking the selected card a second time clears the selection.
        if (单位_选中单位 == data)
        {
            单位_选中单位 = null;
            return;
        }

        单位_选中单位 = data;
    }

    public void 按下_商店列表_动物(Data_商店列表_动物 data)
    {
        //如果钱足够
        if (属性_金钱 >= data.属性_价格)
        {
            当前购买选择_动物 = data;

            // The two type flags are kept mutually exclusive, and the confirm button reads them to
            // decide which purchase to apply.
            当前购买类型_动物 = true;
            当前购买类型_武器 = false;

            购买确认_文字框.gameObject.SetActive(true);
            当前购买_动物 = data.属性_出售单位;
            UI_文字_购买提示_标题.text = "要花费￥" + data.属性_价格.ToString() + "购买" + data.属性_出售单位.ToString() + "吗?";
            UI_文字_购买提示_介绍.text = data.属性_介绍;
        }
    }

    public void 按下_商店列表_武器(Data_商店列表_武器 data)
    {
        //如果钱足够
        if (单位_选中单位 != null && 属性_金钱 >= data.属性_价格)
        {
            当前购买选择_武器 = data;

            当前购买类型_动物 = false;
            当前购买类型_武器 = true;

            购买确认_文字框.gameObject.SetActive(true);
            当前购买_武器 = data.属性_出售单位;
            UI_文字_购买提示_标题.text = "要花费￥" + data.属性_价格.ToString() + "购买" + data.属性_出售单位.ToString() + "吗?";
            UI_文字_购买提示_介绍.text = data.属性_介绍;
        }
    }

    public void 按下_购买确认_取消()
    {
        // Cancelling only hides the dialog and does not change any money.
        购买确认_文字框.gameObject.SetActive(false);
    }

    public void 按下_购买确认_确认()
    {
        购买确认_文字框.gameObject.SetActive(false);

        if (当前购买类型_动物)
        {
            // Money is only deducted here, at the price stored on the chosen list entry.
            if (当前购买_动物 != 类型_动物.无)
            {
                // The new card gets no weapon, so 开始游戏 skips it until a weapon is bought for it.
                GameObject 列表UI = Instantiate(Resources.Load<GameObject>("UI_商店列表_玩家单位"));

                属性_金钱 = 属性_金钱 - 当前购买选择_动物.属性_价格;

                // Reparenting keeps the world transform, so the scale is reset to one afterwards.
                列表UI.transform.parent = UI_单位框;
                列表UI.transform.localScale = Vector3.one;

                var data = 列表UI.GetComponent<Data_商店列表_玩家单位>();
                data.属性_图标 = 当前购买选择_动物.属性_图标;
                data.单位_类型 = 当前购买选择_动物.属性_出售单位;
            }
        }

        if (当前购买类型_武器)
        {
            if (当前购买_武器 != 类型_武器.无)
            {
                属性_金钱 = 属性_金钱 - 当前购买选择_武器.属性_价格;
                // The new weapon replaces any weapon the card had, and the card stays selected.
                单位_选中单位.属性_武器 = 当前购买选择_武器.属性_图标;
                单位_选中单位.单位_武器 = 当前购买选择_武器.属性_出售单位;
            }
        }
    }

    public void 按下_下一波确认()
    {
        UI_对话框_下一波.gameObject.SetActive(false);
        UI_商店主UI.gameObject.SetActive(true);

        // The reward is 30 + 15 per wave, capped at 250. Wave 3 pays 75, wave 14 pays 240, and
        // from wave 15 on the pay is 250.
        int 金币 = 30 + 属性_波数 * 15;
        if(金币 > 250)
        {
            金币 = 250;
        }
        属性_金钱 = 属性_金钱 + 金币;

        //清除单位框
        for (int i = 0; i < UI_单位框.childCount; i++)
        {
            // Cards without a weapon were never deployed, so they stay for the next round.
            Data_商店列表_玩家单位 data = UI_单位框.GetChild(i).GetComponent<Data_商店列表_玩家单位>();
            // Destroy takes effect at the end of the frame, so the child indices stay stable
            // during this loop.
            if (data == null || data.单位_武器 != 类型_武器.无)
                Destroy(UI_单位框.GetChild(i).gameObject);
        }


        // Each living unit becomes a card that keeps its animal, weapon and both sprites, and the
        // unit object is then removed. Units with no health left are neither carded nor destroyed
        // here.
        GameObject[] 单位列表 = GameObject.FindGameObjectsWithTag("玩家单位");
        if(单位列表.Length != 0)
        {
            for(int i = 0; i < 单位列表.Length; i++)
            {
                var 单位数据 = 单位列表[i].GetComponent<AI_单位>();
                if (单位数据.生命值 > 0)
                {
                    GameObject 列表UI = Instantiate(Resources.Load<GameObject>("UI_商店列表_玩家单位"));

                    列表UI.transform.parent = UI_单位框;
                    列表UI.transform.localScale = Vector3.one;

                    var data = 列表UI.GetComponent<Data_商店列表_玩家单位>();
                    data.单位_类型 = 单位数据.属性_动物类型;
                    data.单位_武器 = 单位数据.属性_武器类型;
                    data.属性_图标 = 单位数据.图像.sprite;
                    data.属性_武器 = 单位数据.武器.sprite;

                    Destroy(单位列表[i]);
                }
            }
        }
    }

    public void 开始游戏()
    {
        for (int i = 0; i < UI_单位框.childCount; i++)
        {
            Data_商店列表_玩家单位 data = UI_单位框.GetChild(i).GetComponent<Data_商店列表_玩家单位>();

            if (data != null)
            {
                // Only cards with both an animal and a weapon are deployed. The cards themselves
                // stay in the box.
                if (data.单位_类型 != 类型_动物.无 && data.单位_武器 != 类型_武器.无)
                {
                    // The prefab name comes from the enum name, for example "Obj_" + 兔子. The spawn
                    // offset is -2 to 1 on x and -3 to 2 on y.
                    GameObject 动物 = Instantiate(Resources.Load<GameObject>("Obj_" + data.单位_类型.ToString()),
                        位置_动物初始位置.position + new Vector3(UnityEngine.Random.Range(-2, 2),
                        UnityEngine.Random.Range(-3, 3),
                        0),
                        Quaternion.identity);

                    var 动物data = 动物.GetComponent<AI_单位>();

                    GameObject 武器 = Instantiate(Resources.Load<GameObject>("武器_" + data.单位_武器.ToString()));
                    武器.transform.parent = 动物data.Data_武器节点;
                    // Setting the parent keeps the world position, so the weapon is moved onto its node.
                    武器.transform.localPosition = Vector3.zero;
                    武器.transform.localScale = Vector3.one;

                    动物data.武器 = 武器.GetComponent<SpriteRenderer>();

                    动物data.属性_动物类型 = data.单位_类型;
                    动物data.属性_武器类型 = data.单位_武器;
                }
            }
        }


        UI_商店主UI.gameObject.SetActive(false);
    }

    public void 游戏失败()
    {
        // A game speed of 0 stops the scaled movement, cooldowns and animations.
        Mannger_游戏管理器.GetMangger.游戏速度 = 0;
        UI_对话框_游戏失败.gameObject.SetActive(true);
        // The current wave was not survived, so one is subtracted.
        UI_文字_游戏失败文字.text = "所有动物都死了，你撑过了 " + (属性_波数 - 1).ToString() + "波";
    }

    public void 重新开始()
    {
        // Reloading the active scene resets all state, static singletons included, since each
        // Awake reassigns them.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void 开始下一波()
    {
        UI_对话框_下一波.gameObject.SetActive(true);
        // The spawner reads this raised value when it scales the next round's counts.
        属性_波数 = 属性_波数 + 1;
    }


}
