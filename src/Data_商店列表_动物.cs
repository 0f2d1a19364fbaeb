/*
 * One animal entry in the shop, holding the description, icon, price and animal type that Data_商店
 * reads when it is clicked. Each frame it copies the icon and price into its UI wherever those
 * references are set.
 */
using UnityEngine;

using UnityEngine.UI;

public class Data_商店列表_动物 : MonoBehaviour
{
    [Header("属性")]
    public string 属性_介绍;
    public Sprite 属性_图标;
    public int 属性_价格;
    public 类型_动物 属性_出售单位;

    [Header("UI")]
    public Image UI_图标;
    public Text UI_价格;

    void Start()
    {
        
    }

    void Update()
    {
        if (UI_图标 != null && 属性_图标 != null)
        {
            UI_图标.sprite = 属性_图标;
        }

        if (UI_价格 != null)
        {
            UI_价格.text = "￥" + 属性_价格;
        }
    }
}
