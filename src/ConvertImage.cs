/*
 * On Awake, sets the sibling Image's sprite from the SpriteAtlas that Resources loads by
 * m_AltasName. It picks m_SpriteName with a language suffix: "_en" for en_us, "_tc" for zh_tc, and
 * none for any other language.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class ConvertImage : MonoBehaviour
{
    private Image m_Image = null;
    #region 自定义
    [SerializeField]
    private string m_AltasName;
    [SerializeField]
    private string m_SpriteName;
    #endregion
    void Awake()
    {

        if (m_Image == null)
        {
            m_Image = this.GetComponent<Image>();
            SpriteAtlas spriteAtlas = Resources.Load<SpriteAtlas>(m_AltasName);
            Debug.LogError("spriteAtlas:" + (spriteAtlas != null));
            LANGUAGE language = (LANGUAGE)Util.GetDefaultLanguage();
            switch (language)
            {
                case LANGUAGE.en_us:
                    // The suffix is appended to the serialized name, e.g. "title" is looked up as
                    // "title_en".
                    m_SpriteName += "_en";
                    break;
                case LANGUAGE.zh_tc:
                    m_SpriteName += "_tc";
                    break;
            }
            m_Image.sprite = spriteAtlas.GetSprite(m_SpriteName);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
