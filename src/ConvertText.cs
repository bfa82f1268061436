/*
 * On Start, fills the sibling Text with the translation of m_strTextKey, turning the two-character
 * sequences \n and \t into real newline and tab characters.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

public class ConvertText : MonoBehaviour
{
    private Text m_Text = null;
    #region 自定义
    [SerializeField]
    private string m_strTextKey;
    #endregion
    void Awake()
    {
        if (m_Text == null)
        {
            m_Text = this.GetComponent<Text>();
        }
    }

    void Start()
    {
        if (m_Text != null)
        {
            m_Text.text = TranslateNMain.T(m_strTextKey).Replace("\\n", "\n");
            m_Text.text = m_Text.text.Replace("\\t", "\t");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
