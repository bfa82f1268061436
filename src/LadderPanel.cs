/*
 * Shows a region's ladder as one scrolling list in which each star site is a row, and one site row
 * at a time can open to list its ten ranked players beneath it. Show sets the shared region id
 * before Start runs RefreshData, which loads the first reply and opens the player's own page.
 * RefreshItem maps every pooled row index to a site or a player, and RequestData fetches site
 * pages not yet loaded. Update reloads the whole ladder once the server's refresh time has passed.
 * The region drop-down walks down the region tree through RegionItem rows until a region with no
 * children is picked, then reopens the panel for it.
 */
using DG.Tweening;
using LuaFramework;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LadderPanel : MonoBehaviour
{
    /// <summary>
    /// Static, so Show can set it before the new panel's Start reads it; RequestData and the timed
    /// reload also use it.
    /// </summary>
    public static int rid;
    public GameObject noStarLocationTxt;
    public GameObject itemTemplate;
    public Button closeBtn;
    public Text cityNameTxt;
    public ScrollPool scroll;
    public Button dropDown;
    public GameObject regionObject;
    public GameObject regionContent;
    public Button tipBtn;
    
    public bool listed = false;
    /// <summary>
    /// Zero-based index of the site row that is open, or -1 when none is.
    /// </summary>
    int expandPage = -1;

    int totalCount;
    int totalPage;
    /// <summary>
    /// Zero-based rank of the player; Fight compares rank / 10 with a site index.
    /// </summary>
    int rank;
    /// <summary>
    /// Moment after which Update reloads the ladder; DateTime.MinValue turns the reload off.
    /// </summary>
    DateTime timeStamp;
    /// <summary>
    /// Ranked players keyed by zero-based overall rank, so page p holds keys p*10 to p*10+9.
    /// </summary>
    Dictionary<int, RankPetInfo> pets = new Dictionary<int, RankPetInfo>();
    /// <summary>
    /// Site rows keyed by their one-based rank, which is one more than the site's row index.
    /// </summary>
    Dictionary<int, LocationData> locations = new Dictionary<int, LocationData>();

    string m_RegionName;
    int m_RegionId;

    /// <summary>
    /// A regionId of 0 means the player's own ladder region (DataMain.LadderID); a null regionName
    /// falls back to the player's city name.
    /// </summary>
    public static void Show(int regionId = 0, string regionName = null)
    {
        var go = UIMain.ShowPanel("LadderPanel", false);
        rid = regionId;
        if (regionId == 0) {
            rid = DataMain.LadderID;
        } 
        LogManager.DebugLogError("LadderPanel regid:" + regionId + "   rid:" + rid + " rn:" + regionName);
        if (regionName != null) {
            go.GetComponent<LadderPanel>().cityNameTxt.text = regionName;
        } else {
            go.GetComponent<LadderPanel>().cityNameTxt.text = DataMain.userInfo.location.city;
        }       
    }
    public void setEnterDoor() {
    
    }

    // Use this for initialization
    void Start()
    {
        // English starts the region drop-down at parent 1, every other language at parent 7.
        if ((LANGUAGE)Util.GetDefaultLanguage() == LANGUAGE.en_us) {
            dropDown.onClick.AddListener(() => {
                GetRegions(1);
                
            });
        } else {
            dropDown.onClick.AddListener(() => {
                GetRegions(7);
            });
        }
 



        itemTemplate.SetActive(false);

        closeBtn.onClick.AddListener(() =>
        {
            UIMain.ClosePanel(gameObject);
        });

        tipBtn.onClick.AddListener(() =>
        {
            Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "ladderHelper");
        });

        // rid was already set by Show.
        RefreshData(rid);
        setEnterDoor();
    }

    public void SetCurRegionInfo(int regionId, string regionName) {
        m_RegionId = regionId;
        m_RegionName = regionName;
    }

    public void GetRegions(int level) {

        dropDown.interactable = false;
        ServerMain.Send(new Regions_Parent_QueryRequest { parent_id = level }, (Regions_Parent_QueryResponse response) => {
            ListRegions(response.resultData);
            // No children means a leaf region was chosen: the panel closes and reopens for the
            // region last recorded by SetCurRegionInfo.
            if (response.resultData.Length == 0) {
                ClearDropDown();
                UIMain.ClosePanel(gameObject);
                Show(m_RegionId, m_RegionName);
            }
        }, true);
    }

    public void ClearDropDown() {
        foreach (Transform region in regionContent.transform) {
            Destroy(region.gameObject);
        }
    }

    void ListRegions(RegionData[] regions) {
        for (var i = 0; i < regions.Length; i++) {

            
            // Each region gets a copy of the template row; setting region fills in its name and
            // click handler.
            var go =GameObjectExtern.Copy(regionObject);
            go.transform.SetParent(regionContent.transform);
            var regionItem = go.GetComponent<RegionItem>();
            regionItem.region = regions[i];
        }
    }

    public void RefreshData(int id)
    {
        noStarLocationTxt.SetActive(false);
        if (NoviceApproachManager.IsNovice) 
        {           
            // The novice request asks with pageStart -1, and only the first site and top player of
            // the reply are kept.
            ServerMain.Send(new Ranks_RegionRequest { regionId = id, pageStart = -1 }, (Ranks_RegionResponse response) =>
            {
                LogManager.DebugLog(response.resultData.star_sites.Count);
                if (response.resultData.star_sites.Count == 0)
                {
                    noStarLocationTxt.SetActive(true);
                }
                pets.Clear();
                locations.Clear();

                expandPage = -1;


                // A far-future stamp keeps Update from reloading during the novice step.
                timeStamp = NoviceApproachManager.IsNovice ? new DateTime(9999, 12, 12) : response.resultData.refresh_ts.FromUnix() + TimeSpan.FromSeconds(10);
                totalCount = 1;
                totalPage = 1;

                rank = 1;

                // The novice view shows only the first site and its top player, where there are
                // any, so the totals are fixed at 1.
                if (response.resultData.rank.Count > 0) pets.Add(0, response.resultData.rank[0]);

                if (response.resultData.star_sites.Count > 0) locations.Add(1, new LocationData { data = response.resultData.star_sites[0] });

                scroll.Init(0, itemTemplate, RefreshItem, false);
                // expandPage is already -1, so this toggle leaves it at -1 and the list holds just
                // the one site row.
                Expand(-1);

                scroll.Locate(0);
            }, true);

            // Novice step 22 is marked done right after sending, without waiting for the reply.
            if (NoviceApproachManager.IsNovice) NoviceApproachManager.Complete(22);
        }
        else
        {
            ServerMain.Send(new Ranks_RegionRequest { regionId = id }, (Ranks_RegionResponse response) =>
            {
                LogManager.DebugLog(response.resultData.star_sites.Count);
                if (response.resultData.star_sites.Count == 0)
                {
                    noStarLocationTxt.SetActive(true);
                }
                pets.Clear();
                locations.Clear();
                print(locations.Count);

                expandPage = -1;

                // The reload is scheduled ten seconds after the server's refresh time.
                timeStamp = response.resultData.refresh_ts.FromUnix() + TimeSpan.FromSeconds(10);

                totalCount = response.resultData.total_count;
                // One site row per ten players, e.g. 23 players give 3 pages.
                totalPage = Mathf.CeilToInt(totalCount / 10f);

                rank = response.resultData.user_rank - 1;

                // Returned players are keyed from page max(1, page_number - 1) - 1; e.g.
                // page_number 5 gives keys from 30, page_number 1 keys from 0.
                int start = Mathf.Max(1, response.resultData.page_number - 1) - 1;
                for (var i = 0; i < response.resultData.rank.Count; i++)
                {
                    pets.Add(start * 10 + i, response.resultData.rank[i]);
                }

                for (var i = 0; i < response.resultData.star_sites.Count; i++)
                {
                    locations.Add(response.resultData.star_sites[i].rank, new LocationData { data = response.resultData.star_sites[i] });
                }

                scroll.Init(0, itemTemplate, RefreshItem, false);
                // With no players the list stays empty and no page is opened.
                if (totalCount > 0)
                {
                    // page_number is one-based; the player's own page opens, then the list scrolls
                    // to start one row above it.
                    Expand(response.resultData.page_number - 1);

                    scroll.Locate(Mathf.Max(0, expandPage - 1));
                }
            }, true);
        }

    }

    void Update()
    {
        // Fires once: the stamp is cleared before the reload, which sets a new one.
        if (timeStamp != DateTime.MinValue && timeStamp < DateTime.Now)
        {
            timeStamp = DateTime.MinValue;
            UIMain.ShowMessage(TranslateNMain.T("LADDERPANELH_01"));
            RefreshData(rid);
        }
    }

    /// <summary>
    /// Same row mapping as RefreshItem, but a site that is not loaded leaves the row unfilled
    /// instead of requesting it.
    /// </summary>
    void NoviceRefreshItem(GameObject go, int idx)
    {
        var isPlayerRow = expandPage != -1 && idx > expandPage && idx < expandPage + 11;

        var row = go.GetComponent<LadderPanelItem>();

        if (isPlayerRow)
        {
            idx = idx - expandPage - 1 + expandPage * 10;

            row.SetPlayer(pets[idx], idx);
        }
        else
        {
            if (expandPage != -1 && idx > expandPage) idx -= 10;

            var rankId = idx + 1;
            if (locations.ContainsKey(rankId) && locations[rankId].data != null)
            {
                row.SetStar(locations[rankId].data, () =>
                {
                    Expand(idx);
                }, () =>
                {
                    Fight(idx);
                },
                idx == expandPage
                );
            }
        }
    }

    void RefreshItem(GameObject go, int idx)
    {
        // With page e open, rows e+1 to e+10 are players; e.g. e = 2 and row 3 give pets[3 - 2 - 1
        // + 20] = pets[20], shown as rank 21.
        var isPlayerRow = expandPage != -1 && idx > expandPage && idx < expandPage + 11;

        var row = go.GetComponent<LadderPanelItem>();

        if (isPlayerRow)
        {
            idx = idx - expandPage - 1 + expandPage * 10;

            row.SetPlayer(pets[idx], idx);  
        }
        else
        {
            // Rows past the open block shift back by ten to their site index, e.g. row 13 with e =
            // 2 becomes site 3, rank id 4.
            if (expandPage != -1 && idx > expandPage) idx -= 10;

            var rankId = idx + 1;
            
            if (!locations.ContainsKey(rankId) || locations[rankId].data==null)
            {
                // A missing or still-loading site registers the row for the reply and leaves it as
                // it is.
                RequestData(row, idx);
                return ;
            }
            row.SetStar(locations[rankId].data, () =>
            {                   
                Expand(idx);
            }, () =>
				{
					Fight(idx);
				},
            idx == expandPage
            );
        }

    }

    /// <summary>
    /// Toggles the given site row open, or closed if it was already open, and resizes the list to
    /// the site rows plus the open page's players: ten, or the remainder on the last page, e.g. 23
    /// players with the last page open give 3 + 3 rows.
    /// </summary>
    void Expand(int id)
    {
        if (expandPage == id) expandPage = -1;
        else expandPage = id;

        int extra = 0;
        if (expandPage == -1)
        {
            extra = 0;
        }
        else if (expandPage == totalPage - 1)
        {
            extra = totalCount % 10;
            // A full last page, e.g. 20 players, has remainder 0 but still ten rows.
            if (extra == 0 && totalCount != 0) extra = 10;
        }
        else
        {
            extra = 10;
        }

        scroll.Reset(totalPage + extra) ;
    }

    void Fight(int id)
    {
        // Sites after the player's own page show a message instead; e.g. rank 25 is page 2, so
        // site index 3 is refused.
        if (rank / 10 < id)
        {
            UIMain.ShowMessage(TranslateNMain.T("LADDERPANELH_02"));
            return;
        }
        // The player already holds this site.
        if (locations[id + 1].data.winner?.user?.uid == DataMain.userInfo.uid)
        {
            UIMain.ShowMessage(TranslateNMain.T("LADDERPANELH_03"));
            return;
        }

        StarLocReadyForm.Show(locations[id + 1].data);

        NoviceApproachManager.Complete(24);
    }

    void RequestData(LadderPanelItem item, int idx)
    {
        // Site index to one-based site rank, which is also the page number requested.
        var page = idx + 1;
        if (!locations.ContainsKey(page))
        {

            // A placeholder with null data marks the page as requested, so later rows for it only
            // register instead of sending again.
            locations.Add(page, new LocationData());
            ServerMain.Send(new Ranks_RegionRequest { regionId = rid, pageStart = page, pageEnd = page }, (Ranks_RegionResponse response) =>
            {
                for (var i = 0; i < response.resultData.rank.Count; i++)
                {
                    // Same keying as RefreshData: page p's players start at (p - 1) * 10.
                    pets.Add((page - 1) * 10 + i, response.resultData.rank[i]);
                }

                for (var i = 0; i < response.resultData.star_sites.Count; i++)
                {
                    // The entry for this rank already exists as the placeholder, so its data is
                    // filled in place.
                    locations[response.resultData.star_sites[i].rank].data = response.resultData.star_sites[i];
                }
                // Pooled rows may have been reused by the time the reply arrives; only those whose
                // name still matches the one recorded at bind time are filled, and only when the
                // page held the site.
                foreach (var boundRow in locations[idx + 1].bind.Keys)
                {
                    if (boundRow != null && boundRow.name == locations[idx + 1].bind[boundRow] && locations[idx + 1].data != null)
                    {
                        boundRow.SetStar(locations[idx + 1].data, () =>
                        {
                            Expand(idx);
                        }, () =>
                        {
                            Fight(idx);
                        }
                        );
                    }

                }
            }, false);
        }

        // Recorded on every call, before any reply, so the row asking now is filled when its page
        // arrives.
        locations[page].bind[item] = item.name;
    }


    /// <summary>
    /// One site row's state: data stays null while its page is loading, and bind holds the rows
    /// waiting for it, each with its name at bind time.
    /// </summary>
    class LocationData
    {
        public StarLocationInfo data;
        public Dictionary<LadderPanelItem, string> bind = new Dictionary<LadderPanelItem, string>();
    }
}
