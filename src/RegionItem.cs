/*
 * One row of the region drop-down: shows the region's name in the current language and, when
 * clicked, drills the panel down to that region's children.
 */
using UnityEngine;
using UnityEngine.UI;
public class RegionItem : MonoBehaviour
{
    public LadderPanel ladderpan;

    public Text regioNameText;
    public Button btn;
    private RegionData m_region;
    public RegionData region
    {
        get { return m_region; }
        set
        {
            m_region = value;
            regioNameText.text = GetRegionName();
            btn.onClick.AddListener(ListRegion);
        }
    }

    /// <summary>
    /// Records this region first, so that if it has no children the panel reopens for it.
    /// </summary>
    void ListRegion() {
        ladderpan.ClearDropDown();
        ladderpan.SetCurRegionInfo(m_region.id, GetRegionName());
        ladderpan.GetRegions(m_region.id);
    }

    /// <summary>
    /// English uses the English name; all other languages use the Chinese one.
    /// </summary>
    public string GetRegionName() {
        if ((LANGUAGE)LuaFramework.Util.GetDefaultLanguage() == LANGUAGE.en_us) {
            return m_region.name_en_us;
        } else {
            return m_region.name_zh_cn;
        }
    }
}
