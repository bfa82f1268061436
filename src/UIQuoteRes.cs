using UnityEngine;

public class UIQuoteRes : MonoBehaviour
{
    public static UIQuoteRes instance;
    /// <summary>
    /// Array order must match the indices used by the config tables; reordering changes what each
    /// entry shows.
    /// </summary>
    public Sprite[] ItemSchoolBackground;   // 物品学校背景图片,跟配置表对应
    /// <summary>
    /// 物品品质图片
    /// </summary>
    public Sprite[] ItemQualities;  // 物品品质背景图片,跟配置表对应

    /// <summary>
    /// 宝物品质
    /// </summary>
    public Sprite[] ArtifactQualities;  // 宝物品质背景图片,跟配置表对应

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
