/*
 * A draggable marker that moves only along x and cannot go below 家园x下限. Every frame it copies its
 * x onto 目标 and publishes it as the manager's 家园x上限.
 */
using UnityEngine;

public class Data_巡逻点拖动 : MonoBehaviour
{
    public Transform 目标;

    void Start()
    {
        
    }

    void Update()
    {
        目标.transform.position = new Vector3(this.transform.position.x, 目标.transform.position.y, 目标.transform.position.z);
        Mannger_游戏管理器.GetMangger.家园x上限 = this.transform.position.x;
    }

    private void OnMouseDrag()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);

        // Only the lower bound is enforced. Nothing limits how far right the marker can be
        // dragged.
        if(mousePos.x < Mannger_游戏管理器.GetMangger.家园x下限)
        {
            mousePos = new Vector3(Mannger_游戏管理器.GetMangger.家园x下限, mousePos.y, mousePos.z);
        }

        this.transform.position = new Vector3(mousePos.x, this.transform.position.y, this.transform.position.z);
    }


}
