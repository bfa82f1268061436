/*
 * Builds the loadout screen for a star location challenge. Show stores the target location in a
 * static field and opens the form, and Start waits for the pet avatar before asking the server for
 * the inventory. The reply splits items into artifacts (config type 1), laid out by school across
 * five element scrolls, and treasures (type 2) in one scroll, while the background scrolls get
 * placeholder slots. selectedItem and the two counters record what sits in the five slots, and
 * setAddItem, putBack and Quick update them as items move. Fight sends the filled slots' item ids
 * with the location id, then drops those items from DataMain.items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StarLocationReadyForm : MonoBehaviour {
    /// <summary>
    /// The five loadout slots, indexed like slotBtns; Quick fills 0–2 with artifacts and 3–4 with
    /// treasures, and an empty slot stays null.
    /// </summary>
    UserItem[] selectedItem = new UserItem[5];
    public List<UserItem> artadditem = new List<UserItem>();
    public List<UserItem> treadditem = new List<UserItem>();
    /// <summary>
    /// Static so that Show can hand over the location before the form instance exists; Fight and
    /// GetRoomStr read its id.
    /// </summary>
    private static StarLocationInfo starLocation;

    public Button closeBtn;

    public Button quickBtn;
    public Button fightBtn;
    public Button[] slotBtns;
    int school = 0;
    public List<UserItem> artifact;
    public List<UserItem> treasure;
    public List<UserItem> Goldsure;
    public List<UserItem> Woodsure;
    public List<UserItem> Watersure;
    public List<UserItem> Firesure;
    public List<UserItem> Earthsure;
    /// <summary>
    /// Per-school slot objects indexed by elementScrollOrder, so SortElementScroll can put a
    /// returned artifact back at its old position.
    /// </summary>
    public GameObject[] GoldsureItems;
    public GameObject[] WoodsureItems;
    public GameObject[] WatersureItems;
    public GameObject[] FiresureItems;
    public GameObject[] EarthsureItems;
    public Sprite[] fqicon;
    public Sprite[] fabicon;
    public GameObject petview;
    public GameObject itemTips;
    /// <summary>
    /// Counts of placed artifacts and treasures: setAddItem and Quick raise them, putBack lowers
    /// them, and Fight needs addArtitem above zero.
    /// </summary>
    public int addArtitem;
    public int addtreItem;
    /// <summary>
    /// Set while Quick runs, so another press of the quick button does not start a second fill on
    /// top of it.
    /// </summary>
    public bool quickable = false;
    public Dictionary<int, UserItem> artbrill = new Dictionary<int, UserItem>();

    public static void Show(StarLocationInfo data) {
        starLocation = data;
        PersonalLog.ZALLETIX("ddddddddd-------------------dddddddd" + data.name);
        UIMain.ShowForm("StarLocationReadyForm");
        MapMain.instance.siteName = data.name;
    }

    // Use this for initialization
    IEnumerator Start() {
        itemTips.SetActive(false);

        var go = default(GameObject);
        // Start yields once per frame until the load callback hands over a non-null object; until
        // then no inventory is requested and no button has a listener.
        ResMain.LoadPetAvatar3DAsync(DataMain.userInfo.pets[0].breed, petview.transform.GetChild(0), (obj) => {
            go = obj;
        }, true);
        while (go == null)
            yield return 1;

        confirmTooltip.onClick.AddListener(CloseTooltip);


        ServerMain.Send<Items_QueryResponse>(new Items_QueryRequest(), (m) => {
            var list = m.resultData.list;
            // Items whose config type is neither 1 nor 2 land in neither list.
            artifact = list.FindAll((n) => { return ConfigMain.Item[n.conf].type == 1; });
            treasure = list.FindAll((n) => { return ConfigMain.Item[n.conf].type == 2; });
            // Orders by descending quality, e.g. qualities 2, 5, 3 become 5, 3, 2; the sort is not
            // stable, so equal qualities keep no fixed order.
            artifact.Sort((a, b) => {
                if (a.quality < b.quality) {
                    return 1;
                }
                else if (a.quality == b.quality) {
                    return 0;
                }

                return -1;
            });

            Goldsure = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == 1; });
            GoldsureItems = new GameObject[Goldsure.Count];

            Woodsure = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == 2; });
            WoodsureItems = new GameObject[Woodsure.Count];

            Watersure = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == 3; });
            WatersureItems = new GameObject[Watersure.Count];

            Firesure = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == 4; });
            FiresureItems = new GameObject[Firesure.Count];

            Earthsure = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == 5; });
            EarthsureItems = new GameObject[Earthsure.Count];

            // Scroll i shows artifacts of school i + 1; each slot keeps its index n as
            // elementScrollOrder, which putBack and SortElementScroll use to restore its place.
            for (int i = 0; i < elementScrolls.Length; i++) {
                currentList = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == i + 1; });
                // j is at least 4, but the check below makes slots only for real items, e.g. 2
                // artifacts of a school loop four times and make two slots.
                for (int j = currentList.Count < 4 ? 4 : currentList.Count, n = 0; n < j; n++) {
                    if (n <= currentList.Count - 1) {
                        var item = Instantiate(slot, elementScrolls[i].content);
                        item.readyInv = true;
                        if (i == 0) {
                            GoldsureItems[n] = item.gameObject;
                        }
                        else if (i == 1) {
                            WoodsureItems[n] = item.gameObject;
                        }
                        else if (i == 2) {
                            WatersureItems[n] = item.gameObject;
                        }
                        else if (i == 3) {
                            FiresureItems[n] = item.gameObject;
                        }
                        else if (i == 4) {
                            EarthsureItems[n] = item.gameObject;
                        }

                        item.elementScrollOrder = n;
                        item.SetItem(currentList[n]);
                        item.OnAddtre += setAddItem;
                    }
                }
            }

            // Same floor pattern with 3: only existing treasures get a slot, and these carry no
            // elementScrollOrder.
            int treNum = treasure.Count < 3 ? 3 : treasure.Count;
            PersonalLog.ZALLETIX(treNum);
            for (int i = 0; i < treNum; i++) {
                if (i <= treasure.Count - 1) {
                    var item = Instantiate(slot, treasureScroll.content);
                    item.SetItem(treasure[i]);
                    item.OnAddtre += setAddItem;
                    item.readyInv = true;
                }
            }
            // Background scrolls get placeholders only for the unused places: with a floor of 9, a
            // school with 2 artifacts gets 7 placeholders built from the scroll index, and 9 or
            // more get none.
            for (int i = 0; i < elementScrollsBackG.Length; i++) {
                currentList = artifact.FindAll((o) => { return ConfigMain.Item[o.conf].school == i + 1; });
                for (int j = currentList.Count < 9 ? 9 : currentList.Count, n = 0; n < j; n++) {
                    if (n > currentList.Count - 1) {
                        var item = Instantiate(slot, elementScrollsBackG[i].content);
                        item.SetItem(i);
                    }
                }
            }

            // Pads to 26 the same way, each placeholder built with SetItem(1); 20 treasures give
            // 6.
            int treasureBackNum = treasure.Count < 26 ? 26 : treasure.Count;
            PersonalLog.ZALLETIX(treNum);
            for (int i = 0; i < treasureBackNum; i++) {
                if (i > treasure.Count - 1) {
                    var item = Instantiate(slot, treasureScrollBackG.content);
                    item.SetItem(1);
                }
            }

        });


        closeBtn.onClick.AddListener(() => {
            Destroy(gameObject);
        });

        quickBtn.onClick.AddListener(() => {
            if (!quickable) {
                StartCoroutine(Quick());
            }

            NoviceApproachManager.Complete(25);
        });

        fightBtn.onClick.AddListener(() => {
            Fight();
            NoviceApproachManager.Complete(26);
        });
    }

    /// <summary>
    /// Shows selectedItem[school - 1] on its slot button by loading the icon and quality background
    /// and enabling the frame image; the slot must hold an item, as data is read without a null
    /// check.
    /// </summary>
    private void RefreshSlot(int school) {

        var data = selectedItem[school - 1];
        var btn = slotBtns[school - 1].transform;
        print(data.quality);
        ResMain.LoadItemIDIcon(data.conf, btn.GetComponent<Image>());
        print(data.quality);
        ResMain.LoadItemBG(data.quality, slotBtns[school - 1].transform.parent.GetComponent<Image>(), data.type);
        btn.parent.GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// Pressing D prints the cooldown of each filled slot.
    /// </summary>
    void Update() {
        if (Input.GetKeyDown(KeyCode.D)) {
            for (int i = 0; i < selectedItem.Length; i++) {
                if (selectedItem[i] != null) {
                    print(selectedItem[i].cd);
                }
            }
        }
    }

    /// <summary>
    /// Empties every filled slot back to its scroll, then takes up to three artifacts and up to two
    /// treasures from the front of the scrolls.
    /// </summary>
    IEnumerator Quick() {
        // Nothing to fill until the inventory has answered.
        if (artifact == null) yield break;
        quickable = true;

        for (int i = 0; i < 5; i++) {
            // A slot's parent has two children of its own, so a third child is the equipped
            // ItemSlot placed by setAddItem or Quick.
            if (slotBtns[i].transform.parent.childCount > 2) {
                putBack(slotBtns[i].transform.parent.GetChild(2).GetComponent<ItemSlot>());
            }
        }
        // putBack removes the equipped slot with Destroy, which only takes effect at the end of
        // the frame; waiting lets those children go, so the childCount == 2 checks below see empty
        // slots.
        yield return new WaitForSeconds(.1f);

        int artNum = 3;
        if (artifact.Count < 3) artNum = artifact.Count;
        PersonalLog.ZALLETIX("->" + artNum);

        int n = 0;
        for (int i = 0; i < artNum; i++) {
            // n walks across the element scrolls, wrapping back to the first after the last. Up to
            // four empty scrolls are skipped, so that each artifact slot takes the first item from
            // the next element that has one.
            if (slotBtns[i].transform.parent.childCount == 2) {

                for (int skipped = 0; skipped < 4 && elementScrolls[n].content.childCount == 0; skipped++) {
                    n = (n + 1) % 5;
                    PersonalLog.ZALLETIX(n + "---" + artNum);
                }
                if (elementScrolls[n].content.childCount > 0) {
                    selectedItem[i] = elementScrolls[n].content.GetChild(0).GetComponent<ItemSlot>().CurrentItem;
                    artadditem.Add(elementScrolls[n].content.GetChild(0).GetComponent<ItemSlot>().CurrentItem);
                    var item = Instantiate(slotP, slotBtns[i].transform.parent);
                    item.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

                    PersonalLog.ZALLETIX(elementScrolls[n].content.GetChild(0).GetComponent<ItemSlot>().CurrentItem.conf);
                    item.SetItem(elementScrolls[n].content.GetChild(0).GetComponent<ItemSlot>().CurrentItem);
                    item.OnAddtre += setAddItem;
                    item.onEqup = true;
                    item.cuId = i;
                    // DestroyImmediate rather than Destroy, so the next GetChild(0) and childCount
                    // checks already see the item gone; its per-school array entry then compares
                    // equal to null and SortElementScroll skips it.
                    DestroyImmediate(elementScrolls[n].content.GetChild(0).gameObject);
                    n = (n + 1) % 5;
                    addArtitem += 1;
                }
            }
        }

        // At most two treasures, placed in slots 3 and 4.
        int treasureNum = 0;

        if (treasure.Count > 2) {
            treasureNum = 2;
        }
        else {
            treasureNum = treasure.Count;
        }
        PersonalLog.ZALLETIX("tn" + treasureNum);

        for (var i = 0; i < treasureNum; i++) {
            if (treasure[i] != null) {
                // The slot takes the first remaining item in the treasure scroll, which can differ
                // from treasure[i] once slots have been filled or cleared by hand.
                selectedItem[i + 3] = treasureScroll.content.GetChild(0).GetComponent<ItemSlot>().CurrentItem;
                treadditem.Add(selectedItem[i + 3]);
                var item = Instantiate(slotP, slotBtns[i + 3].transform.parent);
                item.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                item.SetItem(selectedItem[i + 3]);
                item.cuId = i + 3;
                item.OnAddtre += setAddItem;
                item.onEqup = true;
                DestroyImmediate(treasureScroll.content.GetChild(0).gameObject);
                addtreItem += 1;
            }
        }
        quickable = false;
    }
    /// <summary>
    /// Without at least one placed artifact only a message is shown and nothing is sent.
    /// </summary>
    private void Fight() {
        if (addArtitem == 0 || artadditem.Count == 0) {
            UIMain.ShowMessage(TranslateNMain.T("STARLOCATION_11"));
            return;
        }
        // Each filled slot adds its id and a comma; for an empty slot reading .id throws, the
        // catch swallows it and nothing is added, so slots holding ids 11 and 42 give "11,42,".
        var itemsId = "";
        for (var i = 0; i < 5; i++) {
            try {
                itemsId += selectedItem[i].id + ",";
            } catch {
                if (selectedItem[i] != null) {
                    print(selectedItem[i].id);
                }
            }
            if (selectedItem[i] != null) {
                print(selectedItem[i].conf);
            }
        }
        print(itemsId);
        ServerMain.Send<Starloc_JoinResponse>(new Starloc_JoinRequest() {
            items = itemsId,
            star_id = starLocation.id
        }, (response) => {
            // On a server reply, the sent items are removed from the local inventory cache. The
            // cache holds its own copies of the items, so they are matched by id.
            for (int i = 0; i < selectedItem.Length; i++) {
                if (selectedItem[i] != null) {
                    DataMain.items.RemoveAll(m => m.id == selectedItem[i].id);
                }
            }
            for (var i = 0; i < response.resultData.challenger.items.Length; i++) {
                print(response.resultData.challenger.items[i].conf);
            }
        });
    }
    private string GetRoomStr() { return ServerMain.auth.uid + "|" + starLocation.id; }

    public ScrollRect treasureScroll;
    public ScrollRect[] elementScrolls;

    public ItemSlot slot;

    List<UserItem> currentList;
    public ItemSlot slotP;

    public ScrollRect treasureScrollBackG;
    public ScrollRect[] elementScrollsBackG;

    public Text Name;
    public Text rarity;
    public Text Elements;
    public Text hype;
    public Text cooldown;
    public Text Grade;
    public Text Description;
    public Button confirmTooltip;
    public Image TooltipImage;
    public Image QualityBorder;
    /// <summary>
    /// The name of the object under the pointer is parsed as the slot index, so slot objects must
    /// be named 0 to 4, and any other name makes int.Parse throw. Type 1 counts as an artifact and
    /// joins artadditem; any other type counts as a treasure.
    /// </summary>
    public void setAddItem(UserItem item, PointerEventData eventData, bool tre, ItemSlot islot) {
        var slotIndex = int.Parse(eventData.pointerEnter.gameObject.name);
        print(slotIndex + "a");
        selectedItem[slotIndex] = item;
        if (item.type == 1) {
            artadditem.Add(item);
            addArtitem += 1;
        }
        else {
            addtreItem += 1;
        }
        var equipped = Instantiate(slotP, slotBtns[slotIndex].transform.parent);
        equipped.onEqup = true;
        equipped.SetItem(item);
        equipped.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        equipped.OnAddtre += setAddItem;
        print(slotIndex);
        equipped.cuId = slotIndex;
        // Carrying the scroll order over lets putBack return the item to its old place in the
        // element scroll.
        equipped.elementScrollOrder = islot.elementScrollOrder;
    }
    /// <summary>
    /// Artifacts return to the scroll of the item's own school field and are re-sorted into their
    /// old place; treasures are appended at the end of the treasure scroll. Either way the slot is
    /// cleared in selectedItem.
    /// </summary>
    public void putBack(ItemSlot itemslot) {
        int school = itemslot.CurrentItem.school;
        if (itemslot.CurrentItem.type == 1) {
            print(school);
            var item = Instantiate(slot, elementScrolls[school - 1].content);
            item.SetItem(itemslot.CurrentItem);
            item.OnAddtre += setAddItem;
            addArtitem -= 1;
            item.readyInv = true;
            selectedItem[itemslot.cuId] = null;
            item.elementScrollOrder = itemslot.elementScrollOrder;
            if (school - 1 == 0) {
                GoldsureItems[item.elementScrollOrder] = item.gameObject;
            }
            if (school - 1 == 1) {
                WoodsureItems[item.elementScrollOrder] = item.gameObject;
            }
            if (school - 1 == 2) {
                WatersureItems[item.elementScrollOrder] = item.gameObject;
            }
            if (school - 1 == 3) {
                FiresureItems[item.elementScrollOrder] = item.gameObject;
            }
            if (school - 1 == 4) {
                EarthsureItems[item.elementScrollOrder] = item.gameObject;
            }
            SortElementScroll(school - 1);
        }
        else if (itemslot.CurrentItem.type == 2) {
            addtreItem -= 1;
            var item = Instantiate(slot, treasureScroll.content);
            item.SetItem(itemslot.CurrentItem);
            item.OnAddtre += setAddItem;
            item.readyInv = true;
            print(itemslot.cuId);
            selectedItem[itemslot.cuId] = null;
        }
        print("b" + itemslot.cuId);
        // Destroy is deferred to the end of the frame, so the equipped slot still counts as a
        // child of the slot's parent until then, which is why Quick waits after calling this.
        Destroy(itemslot.gameObject);
    }
    /// <summary>
    /// Fills the tooltip from the item and its config entry; rarity uses "QUALITY_0" plus the
    /// quality, e.g. quality 3 reads "QUALITY_03", and the hype text reads brill[1], so brill needs
    /// at least two entries.
    /// </summary>
    public void ShowTooltip(UserItem a) {
        itemTips.SetActive(true);
        Name.text = ConfigMain.Item[a.conf].name;
        rarity.text = TranslateNMain.T("QUALITY_0" + a.quality);
        Elements.text = ((School)a.school).ToWord();
        Grade.text = ConfigMain.Item[a.conf].grade + "年级";
        hype.text = a.brill[1].ToString();
        cooldown.text = a.cd.ToString();
        Description.text = ConfigMain.Item[a.conf].des;
        ResMain.LoadItemBG(a.quality, QualityBorder, a.type);
        ResMain.LoadItemIDIcon(ConfigMain.Item[a.conf].id, TooltipImage);
    }
    public void CloseTooltip() {
        itemTips.SetActive(false);
    }
    /// <summary>
    /// Moves each tracked slot of one school to the sibling index given by its elementScrollOrder,
    /// repeating the pass once per child. For example, children in orders 0 and 2 plus a returned 1
    /// at the end end up as 0, 1, 2. Entries for destroyed objects compare equal to null and are
    /// skipped.
    /// </summary>
    void SortElementScroll(int schoolIndex) {
        print(elementScrolls[schoolIndex].content.transform.childCount);
        for (int i = 0; i < elementScrolls[schoolIndex].content.transform.childCount; i++) {
            if (schoolIndex == 0) {
                for (int j = 0; j < GoldsureItems.Length; j++) {
                    if (GoldsureItems[j] != null) {
                        GoldsureItems[j].transform.SetSiblingIndex(GoldsureItems[j].GetComponent<ItemSlot>().elementScrollOrder);
                    }
                }
            }
            else if (schoolIndex == 1) {
                for (int j = 0; j < WoodsureItems.Length; j++) {
                    if (WoodsureItems[j] != null) {
                        WoodsureItems[j].transform.SetSiblingIndex(WoodsureItems[j].GetComponent<ItemSlot>().elementScrollOrder);
                    }
                }
            }
            else if (schoolIndex == 2) {
                for (int j = 0; j < WatersureItems.Length; j++) {
                    if (WatersureItems[j] != null) {
                        WatersureItems[j].transform.SetSiblingIndex(WatersureItems[j].GetComponent<ItemSlot>().elementScrollOrder);
                    }
                }
            }
            else if (schoolIndex == 3) {
                for (int j = 0; j < FiresureItems.Length; j++) {
                    if (FiresureItems[j] != null) {
                        FiresureItems[j].transform.SetSiblingIndex(FiresureItems[j].GetComponent<ItemSlot>().elementScrollOrder);
                    }
                }
            }
            else if (schoolIndex == 4) {
                for (int j = 0; j < EarthsureItems.Length; j++) {
                    if (EarthsureItems[j] != null) {
                        EarthsureItems[j].transform.SetSiblingIndex(EarthsureItems[j].GetComponent<ItemSlot>().elementScrollOrder);
                    }
                }
            }
        }
    }
}
