/*
 * A card for one owned unit, storing its animal type, its weapon and the sprites for both. It
 * shows a mask while the shop has it selected, and 点击 passes itself to the shop, which toggles the
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class Data_商店列表_玩家单位 : MonoBehaviour
{
    [Header("属性")]
    public Sprite 属性_图标;
    public Sprite 属性_武器;

    [Header("单位")]
    public 类型_动物 单位_类型;
    public 类型_武器 单位_武器;

    [Header("UI")]
    public Image UI_图标;
    public Image UI_武器;
    public Transform UI_选择遮罩;

    void Start()
    {
        
    }

    void Update()
    {
        if (UI_图标 != null && 属性_图标 != null)
        {
            UI_图标.sprite = 属性_图标;
        }

        if (UI_武器 != null && 属性_武器 != null)
        {
            UI_武器.sprite = 属性_武器;
        }


        // The shop's selection is compared with this card every frame, so at most one card shows
        // the mask.
        if(Data_商店.GetMangger.单位_选中单位 == this)
        {
            UI_选择遮罩.gameObject.SetActive(true);
        }
        else
        {
            UI_选择遮罩.gameObject.SetActive(false);
        }
    }

    public void 点击()
    {
        Data_商店.GetMangger.按下_商店列表_玩家单位(this);
    }
}
