/*
 * Clicking the button adds a new sticker with this item's sprite to the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARItem : MonoBehaviour
{
    public Image itemImage;
    public Button itemBtn;
    public ARPanel panel;

    void Start()
    {
        itemBtn.onClick.AddListener(() => {
            panel.addItem(itemImage.sprite);
        });
    }
}
