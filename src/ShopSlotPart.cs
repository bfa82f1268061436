/*
 * Extends ItemSlotPart with references for a cost icon, cost amount, cost group and limit text.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ShopSlotPart : ItemSlotPart
{
    public Image costIconImg;
    public Text costNumTxt;
    public GameObject costGroup;
    public Text limitTxt;
}
