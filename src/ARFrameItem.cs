/*
 * Clicking the button sets the panel's frame overlay to this item's image sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARFrameItem : MonoBehaviour
{
    public Image itemImage;
    public Button itemBtn;
    public ARPanel panel;

    void Start()
    {
        itemBtn.onClick.AddListener(() => {
            panel.ChangeFrame(itemImage.sprite);
        });
    }
}
