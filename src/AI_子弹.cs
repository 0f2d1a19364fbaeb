/*
 * Arcing projectile: its ground position moves along 方向, which is re-aimed at 目标 each step when
 * set, while a separate 高度 rises and falls under a pull of 8 and offsets the 图像 child. It is
 * destroyed when the height reaches 0, or on its first trigger contact with a living AI_单位, which
 * it damages before playing its sound on a detached object.
 */
using UnityEngine;

public class AI_子弹 : MonoBehaviour
{
    protected AudioSource Data_Audio;
    public Transform 图像;
    public float 生命值;
    public Vector2 方向;
    public GameObject 目标;
    public float 速度;//其实是水平速度
    public float 高度 = 0;
    public float 高度速度 = 0;
    public float 攻击力;
    public float 击退;
    public AudioClip[] 音效_攻击;
    private void Awake()
    {
        Data_Audio = transform.GetComponent<AudioSource>();
    }
    void Start()
    {

    }

    void Update()
    {

    }

    private void FixedUpdate()
    {
        if (目标 != null) 方向 = (目标.transform.position - transform.position).normalized;
        transform.Translate(方向 * 速度 * Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度);
        // Height rises by the current 高度速度, which then drops by 8 per game-second, so the sprite
        // arcs up and back down.
        高度 += 高度速度 * Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度;
        图像.transform.localPosition = new Vector3(0, 高度, 0);
        高度速度 -= Time.deltaTime * Mannger_游戏管理器.GetMangger.游戏速度 * 8;
        if (高度 <= 0)
        {
            高度 = 0;
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        AI_单位 unit = collision.GetComponent<AI_单位>();
        if (unit != null && unit.生命值 > 0)
        {
            unit.受伤(攻击力, 击退, transform);
            if (音效_攻击.Length != 0)
            {
                // The sound plays on a separate object that deletes itself after the clip, so it
                // survives this bullet's destruction.
                GameObject temp = new GameObject();
                AudioSource temp_AD = temp.AddComponent<AudioSource>();
                temp_AD.clip = 音效_攻击[Random.Range(0, 音效_攻击.Length)];
                temp_AD.Play();
                Destroy(temp, temp_AD.clip.length);
            }
            Destroy(gameObject);
        }
    }
}
