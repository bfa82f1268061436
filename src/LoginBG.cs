/*
 * Shows one logo sprite per language on m_LogoImage. refresh takes a 1-based language value, so 1
 * selects m_LogoGroup[0]. Awake applies the default language unless m_shouldTranslate is off.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

public class LoginBG : MonoBehaviour
{
    [SerializeField]
    private Image m_LogoImage = null;

    [SerializeField]
    private Sprite[] m_LogoGroup = null;

    [SerializeField]
    private bool m_shouldTranslate = true;

    void Awake()
    {
        if (m_shouldTranslate)
        {
            refresh(Util.GetDefaultLanguage());
        }
    }

    public void refresh(int value)
    {
          m_LogoImage.sprite = m_LogoGroup[value - 1];
    }

    void Update()
    {

    }
}
