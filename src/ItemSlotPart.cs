/*
 * UI slot that shows one item's icon, name and count and passes clicks to an optional callback.
 * Either Set overload fills the slot through SetID and then SetNum, and stores a parameterless
 * click closure that Start wires to the Button. Clear blanks the slot and drops the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemSlotPart : MonoBehaviour {
    public Image slotBackground;
    public Image iconImg;
    public Text numTxt;
    public Text nameTxt;

    private UserItem item;
    private int id;

    protected UnityAction clickCall;

    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    
    void OnClick()
    {
        if (clickCall != null)
            clickCall();
    }

    /// <summary>
    /// Reward items have no UserItem, so the stored item is cleared to avoid keeping the previous
    /// one.
    /// </summary>
    public void Set(RewardItem item, UnityAction<RewardItem> clickCall = null)
    {
        this.item = null;
        SetID(item.item_id);
        SetNum(item.item_qty);

        // The typed callback and the item are captured in a closure, so OnClick needs no item
        // type; a null callback makes clicks do nothing.
        this.clickCall = () => { if (clickCall != null) clickCall(item); };
    }

    public void Set(UserItem item, UnityAction<UserItem> clickCall = null)
    {
        this.item = item;
        SetID(item.conf);
        SetNum(item.quantity);

        this.clickCall = () => { if (clickCall != null) clickCall(item); };
    }

    public void SetSprite(Sprite background)
    {
    }

    public void Clear()
    {
        iconImg.color = new Color(1f, 1f, 1f, 0f);
        numTxt.text = "";
        nameTxt.text = "";

        numTxt.transform.parent.gameObject.SetActive(false);

        clickCall = null;
    }

    /// <summary>
    /// Must run before SetNum, which looks up the item type by the id stored at the end of this
    /// method.
    /// </summary>
    protected void SetID(int id)
    {
        iconImg.color = Color.white;
        ResMain.LoadIDIcon(id, iconImg);
        nameTxt.text = DataMain.GetItemName( id);

        this.id = id;
    }

    protected void SetNum(int num)
    {
        // Items whose configured type is 2 or 3 hide the count badge whatever num is; unknown ids
        // always show the count.
        if (ConfigMain.Item.ContainsKey( this.id))
        {
            var type = ConfigMain.Item[this.id].type;
            if( type == 3 || type == 2)
            {
                numTxt.transform.parent.gameObject.SetActive(false);
                return;
            }
        }

        numTxt.text = num.ToString();
        numTxt.transform.parent.gameObject.SetActive(true);

    }
}
