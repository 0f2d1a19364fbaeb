/*
 * Passes a message name on to SendMessage on this GameObject.
 */
using UnityEngine;

public class AI_武器 : MonoBehaviour
{

    void Start()
    {

    }


    void Update()
    {

    }

    public void 事件(string 消息)
    {
        gameObject.SendMessage(消息);
    }
}
