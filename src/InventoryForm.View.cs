/*
 * Builds and runs the inventory form: it sorts the player's items into five school scroll lists
 * and a treasure grid, and opens popups for fusing, discarding, expanding the bag and showing item
 * tooltips. Start subscribes RefreshCurrentList to DataMain's item and bag-space events, then asks
 * DataMain to reload the items, so the lists are rebuilt whenever that data changes. Each popup
 * adds a confirm listener when it opens, and its Close method removes all listeners from that
 * button. While an item is dragged, isdrag blocks panel switching, and DarkenItems highlights the
 * slots that match the dragged item's school.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LuaFramework;
using UnityEngine;

public partial class InventoryForm : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so that other components can reach the single open form.
	/// </summary>
	public static InventoryForm instance;

	public ItemSlot slot;
	public ScrollRect[] elementScrolls;
	public ScrollRect treasureScroll;
	public GameObject treasure;
	public GameObject artifacts;
	public Button closePanel;
	public Button left;
	public Button right;
	public Button showbagBtn;
	public GameObject artifactsLayout;
	public Text bagspaceTxt;
	public GameObject fusion;
	public Text ElementGeneration;
	public Text fusionNeed;
	public Text AfterHypeRateValue;
	public Text BeforHypeRateValue;
	public Text SuccessRateValue;
	public Button fuseBtn;
	public GameObject fusion1;
	public GameObject fusion2;
	public Button closeFusion;
	public GameObject discard;
	public GameObject discardItem;
	public Button closeDiscard1;
	public Button closeDiscard2;
	public Button confirmDiscard;
	public GameObject bagspace;
	public Text bagspaceCost;
	public Button closeBagspace1;
	public Button closeBagspace2;
	public Button confirmBagspace;
	public GameObject tooltip;
	public Text Name;
	public Text rarity;
	public Text Elements;
	public Text hype;
	public Text cooldown;
	public Text Grade;
	public Text Description;
	public Button confirmTooltip;
	public Text hypeLabel;
	public Text elementLabel;
	public Text cooldownLabel;
	public Image TooltipImage;
	public Image QualityBorder;
	public Image SchoolImage;
	public Button tipBtn;

	/// <summary>
	/// Rotates the artifact carousel: true moves the first child to the end, false moves the child
	/// at index 4 to the front, so the layout needs at least five children.
	/// </summary>
	public void Move(bool b)
	{
		if (b)
		{
			artifactsLayout.transform.GetChild(0).SetAsLastSibling();
		}
		else
		{
			artifactsLayout.transform.GetChild(4).SetAsFirstSibling();
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
        // OnDestroy removes these subscriptions, so a closed form gets no more refresh calls from
        // the static events.
        DataMain.OnItemsUpdate += RefreshCurrentList;
        DataMain.OnBagSpaceUpdate += RefreshCurrentList;
		LogManager.DebugLogError("Start");
		DataMain.RefreshItems();
		left.onClick.AddListener(delegate ()
		{
			Move(true);
		});
		right.onClick.AddListener(delegate ()
		{
			Move(false);
		});
		closeFusion.onClick.AddListener(CloseFusion);
		closeDiscard1.onClick.AddListener(CloseDiscard);
		closeDiscard2.onClick.AddListener(CloseDiscard);
		closeBagspace1.onClick.AddListener(CloseBagSpace);
		closeBagspace2.onClick.AddListener(CloseBagSpace);
		showbagBtn.onClick.AddListener(ShowBagSpace);
		confirmTooltip.onClick.AddListener(CloseTooltip);
		tipBtn.onClick.AddListener(() => { Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "inventoryHelper"); });
		// Closing the form also completes the current novice guide step.
		closePanel.onClick.AddListener(() =>
		{
			NoviceApproachManager.Complete(-1);
			UIMain.CloseForm(this.gameObject);
		});
		
		NoviceApproachManager.Complete(-1);
	}

	public void scroll(Vector2 dist)
	{
	}

	public void RefreshCurrentList()
	{
        LogManager.DebugLogError("RefreshCurrentList");
		// Only items whose config type is 1 go into the school lists; type 2 go into the treasure
		// grid.
		List<UserItem> artifacts = DataMain.items.FindAll(m => ConfigMain.Item[m.conf].type == 1);
		// Each comparer returns -1 when a's value is larger, which sorts in descending order; the
		// second sort, by brill[1], sets the final order.
		artifacts.Sort(delegate (UserItem a, UserItem b) { if (a.quality >= b.quality) { return a.quality != b.quality ? -1 : 0; } else { return 1; } });
		artifacts.Sort(delegate (UserItem a, UserItem b) { if (a.brill[1] >= b.brill[1]) { return a.brill[1] != b.brill[1] ? -1 : 0; } else { return 1; } });
		List<UserItem> treasures = DataMain.items.FindAll(m => ConfigMain.Item[m.conf].type == 2);
		LogManager.DebugLogError("artifact:" + artifacts.Count);
		LogManager.DebugLogError("treasure:" + treasures.Count);
		bagspaceTxt.text = DataMain.items.Count + "/" + ConfigMain.BagCapacity[DataMain.userInfo.bag_max_conf].bag_max;
        // Tier 4 hides the expand button, since ShowBagSpace prices the tier after the current
        // one.
        if (DataMain.userInfo.bag_max_conf==4)
        {
            showbagBtn.gameObject.SetActive(false);
        }
		//element
		for (int i = 0; i < elementScrolls.Length; i++)
		{
			// The child count is read before the loop because the old slots are destroyed only at
			// the end of the frame.
			int count = elementScrolls[i].content.childCount;

			for (int j = 0; j < count; j++)
			{
				Destroy(elementScrolls[i].content.GetChild(j).gameObject);
			}

			// Scroll i holds the items of school i + 1, the same mapping that DarkenItems uses.
			currentList = artifacts.FindAll(m => ConfigMain.Item[m.conf].school == i + 1);
			LogManager.DebugLog(currentList.Count);
			// At least six slots are always shown: two school-1 items give two filled slots and
			// four empty ones.
			var slotCount = currentList.Count < 6 ? 6 : currentList.Count;
			for (int j = 0; j < slotCount; j++)
			{
				if (j > currentList.Count - 1)
				{
					// Empty slots get the scroll index instead of an item.
					Instantiate(slot, elementScrolls[i].content).GetComponent<ItemSlot>().SetItem(i);
				}
				else
				{
					ItemSlot item = Instantiate(slot, elementScrolls[i].content);
					item.SetItem(currentList[j]);
					// The "+N" merge label stays hidden for items that have never been merged.
					if (currentList[j].merged == 0)
					{
						item.transform.Find("QualityBorder/Text").GetComponent<Text>().enabled = false;
					}
					item.transform.Find("QualityBorder/Text").GetComponent<Text>().text = "+" + currentList[j].merged.ToString();
					if (DataMain.newItems.Contains(currentList[j]))
					{
						item.newDot.SetActive(true);
					}
					item.OnFusion += ShowFusion;
					item.OnDiscard += ShowDiscard;
				}
			}
		}
		//treasure

		int treasureChildCount = treasureScroll.content.childCount;

		for (int i = 0; i < treasureChildCount; i++)
		{
			Destroy(treasureScroll.content.GetChild(i).gameObject);
		}

		// The treasure grid is padded the same way, to a minimum of 30 slots.
		var treasureSlotCount = treasures.Count < 30 ? 30 : treasures.Count;
		LogManager.DebugLog(treasureSlotCount);
		for (int j = 0; j < treasureSlotCount; j++)
		{
			if (j > treasures.Count - 1)
			{
				Instantiate(slot, treasureScroll.content).GetComponent<ItemSlot>().SetItem(1);
			}
			else
			{
				ItemSlot item = Instantiate(slot, treasureScroll.content);
				item.SetItem(treasures[j]);
				item.OnDiscard += ShowDiscard;
			}
		}
	}

	/// <summary>
	/// Asks the server to preview a merge of a and b, and on success shows the fusion popup with
	/// the cost, the brill[1] before and after, and the success chance.
	/// </summary>
	public void ShowFusion(UserItem a, UserItem b)
	{
		NoviceApproachManager.instance.HideGuide();
		NoviceApproachManager.Complete(-1);
		List<ItemData> merge = new List<ItemData>();
		ItemData first = new ItemData();
		first.id = a.id;
		first.quantity = a.quantity;
		ItemData second = new ItemData();
		second.id = b.id;
		second.quantity = b.quantity;
		merge.Add(first);
		merge.Add(second);
		ServerMain.Send(new Items_Merge_QueryRequest() { items_json = merge, }, (Items_Merge_QueryResponse m) =>
		{
			LogManager.DebugLog(m.resultData.fail_message);
			// A non-null fail_message means the merge is refused, so the popup stays closed.
			if (m.resultData.fail_message != null)
			{
				LogManager.DebugLog(m.resultData);
				UIMain.ShowBox(m.resultData.fail_message);
			}
			else
			{
				fusion.SetActive(true);
				fusion1.GetComponent<ItemSlot>().SetItem(a);
				fusion2.GetComponent<ItemSlot>().SetItem(b);
				ElementGeneration.text = TranslateNMain.T("characteristic_0" + a.school) + TranslateNMain.T("INVENTORY_015") + TranslateNMain.T("characteristic_0" + b.school);
				// The cost is taken from the second field of the first consume entry and is
				// checked against the player's Star coins before the merge is sent.
				fusionNeed.text = m.resultData.consume[0][1].ToString();
				AfterHypeRateValue.text = m.resultData.merged_brill[1].ToString();
				BeforHypeRateValue.text = b.brill[1].ToString();
				SuccessRateValue.text = (m.resultData.chance / 100).ToString() + "%";
				// The listener captures this preview's response; CloseFusion clears it, and it is
				// called after every merge response.
				fuseBtn.onClick.AddListener(delegate ()
				{
					if (DataMain.GetCoin(CoinType.Star) < m.resultData.consume[0][1])
					{
						UIMain.ShowMessage(TranslateNMain.T("DATAMAIN_05"));
					}
					else
					{
						ServerMain.Send(new Items_Merge_Request() { items_json = merge }, (Items_Merge_Response n) =>
						{
							LogManager.DebugLog(n.resultData.merged_conf);
							CloseFusion();
							// A non-empty item list counts as a successful merge and advances the
							// merge quest; a null list shows the failure message, and an empty
							// list shows no message.
							if (n.resultData.items != null && n.resultData.items.Count > 0)
							{
								UIMain.ShowMessage(TranslateNMain.T("MERGE_01"));
								QuestMain.Do(QuestMain.QuestTarget.Merge, 1);
							}
							else if (n.resultData.items == null)
							{
								UIMain.ShowMessage(TranslateNMain.T("MERGE_02"));
							}
							DataMain.RefreshCoins();
							DataMain.RefreshItems();
							NoviceApproachManager.Complete(-1);
							RefreshCurrentList();
						}, true);
					}
				});
			}
		}
		, true);
	}
	/// <summary>
	/// Only RefreshCurrentList writes this field, with the items of the school it is filling.
	/// </summary>
	List<UserItem> currentList;

	/// <summary>
	/// Sells the item's whole quantity when the discard is confirmed, then closes the popup and
	/// reloads the items.
	/// </summary>
	public void ShowDiscard(UserItem a)
	{
		discardItem.GetComponent<ItemSlot>().SetItem(a);
		List<ItemData> toss = new List<ItemData>();
		ItemData t = new ItemData();
		t.id = a.id;
		t.quantity = a.quantity;
		toss.Add(t);
		confirmDiscard.onClick.AddListener(delegate ()
		{
			ServerMain.Send(new Items_SellRequest() { items_json = toss }, (Items_SellResponse n) =>
			{
				CloseDiscard();
				UIMain.ShowMessage(TranslateNMain.T("INVENTORY_15"));
				DataMain.RefreshItems();
			}, true);
		});
		discard.SetActive(true);
	}

	public void ShowBagSpace()
	{
		confirmBagspace.onClick.AddListener(delegate ()
		{
			// Requests the next capacity tier; the response reloads coins and bag space, which
			// raises OnBagSpaceUpdate.
			ServerMain.Send(new Users_BagmaxRequest() { bag_max_conf = DataMain.userInfo.bag_max_conf + 1 }, (Users_BagmaxResponse n) =>
			{
				CloseBagSpace();
				UIMain.ShowMessage(TranslateNMain.T("INVENTORY_18"));
				DataMain.RefreshCoins();
				DataMain.RefreshBagspace();
			}, true);
		});
		LogManager.DebugLog(DataMain.userInfo.bag_max_conf);
		// The displayed cost comes from the config of the next tier, not the current one.
		bagspaceCost.text = ConfigMain.BagCapacity[DataMain.userInfo.bag_max_conf + 1].consume[0][1].ToString();
		bagspace.SetActive(true);
	}

	public void ShowTooltip(UserItem a)
	{
		// Tooltips are skipped while the novice guide is running.
		if (NoviceApproachManager.IsNovice)
		{
			return;
		}

		tooltip.SetActive(true);

		Name.text = ConfigMain.Item[a.conf].name;
		Grade.text = ConfigMain.Item[a.conf].grade.ToString() + TranslateNMain.T("grade_01");
		Description.text = ConfigMain.Item[a.conf].des;
		ResMain.LoadItemIDIcon(ConfigMain.Item[a.conf].id, TooltipImage);
		ResMain.LoadItemSchoolBG(ConfigMain.Item[a.conf].school, SchoolImage);
		// Type 2 items get only name, grade, description, icon and school; the quality and stat
		// fields keep their earlier values.
		if (a.type != 2)
		{
			ResMain.LoadItemBG(a.quality, QualityBorder, a.type);
			rarity.text = TranslateNMain.T("QUALITY_0" + a.quality.ToString());
			Elements.text = TranslateNMain.T("characteristic_0" + a.school);
			hype.text = a.brill[1].ToString();
			// The cooldown field shows the item's merge count.
			cooldown.text = a.merged.ToString();
		}

		// Clearing the new-item flag and rebuilding the lists removes the item's new dot.
		DataMain.DeleteNewItemFlag(a);
		RefreshCurrentList();
	}

	public void CloseBagSpace()
	{
		confirmBagspace.onClick.RemoveAllListeners();
		bagspace.SetActive(false);
	}

	public void CloseFusion()
	{
		fuseBtn.onClick.RemoveAllListeners();
		fusion.SetActive(false);
	}

	public void CloseDiscard()
	{
		confirmDiscard.onClick.RemoveAllListeners();
		discard.SetActive(false);
	}

	public void CloseTooltip()
	{
		tooltip.SetActive(false);
	}

	//the element of the dragged item- activate dark in all elements except for the same one.
	public void DarkenItems(int element, bool a)
	{
		LogManager.DebugLog("something happened here");
		int scrollIndex = 0;
		LogManager.DebugLog(element);

		// Maps the item's school to the scroll index, as RefreshCurrentList fills them: school 1
		// in scroll 0. Any unlisted value leaves scrollIndex at 0, the same as school 1.
		switch (element)
		{
			case 1:
				scrollIndex = 0;
				break;
			case 2:
				scrollIndex = 1;
				break;
			case 3:
				scrollIndex = 2;
				break;
			case 4:
				scrollIndex = 3;
				break;
			case 5:
				scrollIndex = 4;
				break;
			default:
				break;
		}


		// Every slot in the other schools is darkened, empty ones included, while in the matching
		// school only slots that hold an item flash.
		for (int i = 0; i < elementScrolls.Length; i++)
		{
			if (i != scrollIndex)
			{
				for (int j = elementScrolls[i].content.childCount, k = 0; k < j; k++)
				{
					elementScrolls[i].content.GetChild(k).GetComponent<ItemSlot>().activateDark(a);
				}
			}
			else
			{
				for (int j = elementScrolls[i].content.childCount, k = 0; k < j; k++)
				{
					if (elementScrolls[i].content.GetChild(k).GetComponent<ItemSlot>().CurrentItem != null)
					{
						elementScrolls[i].content.GetChild(k).GetComponent<ItemSlot>().activateFlash(a);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the artifact panel and hides the treasure panel, unless a drag is in progress.
	/// </summary>
	public void switchTreasure(bool a)
	{
		if (!isdrag)
		{
			treasure.SetActive(false);
			artifacts.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the treasure panel and hides the artifact panel, unless a drag is in progress.
	/// </summary>
	public void switchArtifact(bool a)
	{
		if (!isdrag)
		{
			treasure.SetActive(true);
			artifacts.SetActive(false);
		}
	}

	//to lock everything while dragging
	public bool isdrag;
	/// <summary>
	/// Also disables the bag-expand and close buttons while a drag is in progress.
	/// </summary>
	public void SomethingDragged(bool a)
	{
		isdrag = a;
		showbagBtn.interactable = !a;
		closePanel.interactable = !a;
	}

	private void OnDestroy()
	{
		DataMain.OnItemsUpdate -= RefreshCurrentList;
		DataMain.OnBagSpaceUpdate -= RefreshCurrentList;
	}
}
