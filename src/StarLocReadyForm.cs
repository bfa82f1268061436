/*
 * Prepares a star-location join. Show stores the location statically, then opens the form. Start
 * queries the user's items and sorts type-1 items by descending quality. The first item of each
 * school 1–5 goes into takedItems and appears as a slot. The reward button sends those item ids
 * and the location id to the Lua event manager.
 */
using LuaFramework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarLocReadyForm : MonoBehaviour
{
    /// <summary>
    /// Static, so the value stored in Show is still there when the newly opened form's Start runs.
    /// </summary>
    static StarLocationInfo starLocation;
    public Text cityNameTxt;
    public ScrollPool scroll;
    public GameObject regionObject;
    public GameObject regionContent;
    public GameObject mailDetail;
    public bool listed = false;
    int totalCount = 0;
    int totalPage = 0;
    int rank = 0;
    DateTime timeStamp;
    public Button getRewardBtn;
    public Button deletBtn;
    public MailInfo OpenedMailInfo;
    public Text OpenedTitle;
    public Text OpenedConet;
    public Text OpenedDate;
    public GameObject rewardsItem;
    public HorizontalLayoutGroup rewardSroll;
    public ItemSlot slotP;

    int expandPage = -1;

    public static void Show(StarLocationInfo data)
    {

        starLocation = data;
        print(starLocation.name);
        UIMain.ShowForm("StarLocReadyForm");
    }

    void Start()
    {
        ServerMain.Send(new Items_QueryRequest(), (Items_QueryResponse m) =>
        {
            List<UserItem> items = m.resultData.list;
            // ConfigMain.Item is indexed by each item's conf to read its type and school.
            artifact = items.FindAll(n => ConfigMain.Item[n.conf].type == 1);
            // Returns 1 when a has lower quality, so higher quality comes first. The first entry
            // of each school list is then its best item.
            artifact.Sort((a, b) =>
            {
                if (a.quality < b.quality) return 1;
                if(a.quality == b.quality) return 0;
                return -1;
            });
            OpenedTitle.text = string.Format(TranslateNMain.T("STARLOCREADYFORM_01"), starLocation.name);
            Goldsure = artifact.FindAll(o => ConfigMain.Item[o.conf].school == 1);
            if (Goldsure.Count > 0)
                takedItems.Add(Goldsure[0]);
            print(takedItems.Count);
            Woodsure = artifact.FindAll(o => ConfigMain.Item[o.conf].school == 2);
            if (Woodsure.Count > 0)
                takedItems.Add(Woodsure[0]);
            print(takedItems.Count);
            Watersure = artifact.FindAll(o => ConfigMain.Item[o.conf].school == 3);
            if (Watersure.Count > 0)
                takedItems.Add(Watersure[0]);
            print(takedItems.Count);
            Firesure = artifact.FindAll(o => ConfigMain.Item[o.conf].school == 4);
            if (Firesure.Count > 0)
                takedItems.Add(Firesure[0]);
            print(takedItems.Count);
            Earthsure = artifact.FindAll(o => ConfigMain.Item[o.conf].school == 5);
            if (Earthsure.Count > 0)
                takedItems.Add(Earthsure[0]);
            print(takedItems.Count);
            // Slots follow school order 1–5, and schools with no item are skipped, so at most five
            // slots appear.
            for (int i = 0; i < takedItems.Count; i++)
            {
                if (takedItems[i] == null)
                    return;
                var slot = Instantiate<ItemSlot>(slotP, rewardSroll.transform);
                slot.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                slot.SetItem(takedItems[i]);
            }
        });

        deletBtn.onClick.AddListener(() =>
        {
            Destroy(this.gameObject);
        });

        getRewardBtn.onClick.AddListener(() =>
        {
            Fight();
            NoviceApproachManager.Complete(-1);
        });
    }
    /// <summary>
    /// The initial capacity is 1 only. The list grows to one item per school that has any.
    /// </summary>
    public List<UserItem> takedItems = new List<UserItem>(1);
    
    
    void Update()
    {
        // DateTime.MinValue means no pending deadline. Once the stored time passes, the message
        // shows once and the mark is reset.
        if (timeStamp != DateTime.MinValue && timeStamp < DateTime.Now)
        {
            timeStamp = DateTime.MinValue;
            UIMain.ShowMessage(TranslateNMain.T("STARLOCREADYFORM_02"));
        }
        
    }

    void Fight()
    {
        // With no type-1 items, nothing is sent and a message is shown instead.
        if(artifact.Count == 0)
        {
            UIMain.ShowMessage(TranslateNMain.T("STARLOCREADYFORM_03"));
            return;
        }
        string ids = "";
        for (int i = 0; i < takedItems.Count; i++)
        {
            try
            {
                // Ids are joined with a trailing comma. For example, ids 5 and 9 give "5,9,".
                ids = ids + takedItems[i].id + ",";
            }
            catch
            {
                if (takedItems[i] != null)
                {
                   print(takedItems[i].id);
                }

            }

        }

        
        print(ids);
        // Sends STARLOC_JOIN through the Lua EventManager with the location id and the id string.
        Util.CallMethod("EventManager", "Brocast", "STARLOC_JOIN", starLocation.id, ids);
    }
    public List<UserItem> artifact;
    public List<UserItem> Goldsure;
    public List<UserItem> Woodsure;
    public List<UserItem> Watersure;
    public List<UserItem> Firesure;
    public List<UserItem> Earthsure;
}
