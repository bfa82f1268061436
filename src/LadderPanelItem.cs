/*
 * Draws one ladder row in one of three states: a ranked player, a star site, or loading. The panel
 * supplies expand and fight callbacks through SetStar, and the buttons wired once in Start call
 * whichever callbacks the row holds at that moment, so a reused row needs no new listeners. A site
 * in status 3 also shows its challenger beside the holder, and Watch sends a watch request for the
 * site.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using LuaFramework;

public class LadderPanelItem : MonoBehaviour
{
	public GameObject playerGo;
	public GameObject starGo;
	public GameObject loadingGo;
	public Button expandBtn;
	public Button fightBtn;
	public Button lookBtn;
	public Text rankTxt;
	public Text nameTxt;
	public Text petNameTxt;
	public Text starTxt;
	public Image headImg;
	public Text starNameTxt;
	public GameObject upGo;
	public GameObject downGo;
	public GameObject winnerGo;
	public GameObject selfGo;
	public GameObject fightGo;
	public Button watchBtn;

	Action expandCall;
	Action fightCall;
	RankPetInfo pet;
	StarLocationInfo star;

	public Image StarheadImgA;
	public Image StarheadImgB;

	void Start()
	{
		expandBtn.onClick.AddListener(() =>
		{
			if (expandCall != null) expandCall();
		});

		fightBtn.onClick.AddListener(() =>
		{
			if (fightCall != null) fightCall();
		});

		lookBtn.onClick.AddListener(() =>
		{
			// Uses the pet from the latest SetPlayer call.
			Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "userInfo", pet.user.uid);
		});

		watchBtn.onClick.AddListener(Watch);
	}

	public void SetPlayer(RankPetInfo pet, int rank)
	{
		this.pet = pet;
		playerGo.SetActive(true);
		starGo.SetActive(false);
		loadingGo.SetActive(false);
		// rank is zero-based, so index 0 shows as 1.
		rankTxt.text = (rank + 1).ToString();
		nameTxt.text = pet.user.username;
		starTxt.text = pet.total_star.ToString();

		ResMain.DownloadImage(headImg, pet.user.avatar);
	}

	public void SetStar(StarLocationInfo star,Action expandCall,Action fightCall,bool expand=false)
	{
		this.star = star;
		playerGo.SetActive(false);
		starGo.SetActive(true);
		loadingGo.SetActive(false);
		this.expandCall = expandCall;
		this.fightCall = fightCall;
		// Up arrow when the site is closed, down arrow when it is open.
		upGo.SetActive(!expand);
		downGo.SetActive(expand);
		starNameTxt.text = star.name;
		SetPlayer(winnerGo, star.winner);
		print(star.name + "ssstar" + star.site_name);
		// Status 3 shows the match block with the challenger in place of the fight button.
		if (star.status == 3)
		{
			fightGo.SetActive(true);
			fightBtn.gameObject.SetActive(false);
			SetPlayer(selfGo, star.match.challenger);
			ResMain.DownloadImage(StarheadImgB, star.match.challenger.user.avatar);
		}
		else
		{
			fightGo.SetActive(false);
			fightBtn.gameObject.SetActive(true);
		}

		

        // A site with no holder has no winner or no user; its head shows the placeholder.
        if (star.winner?.user?.avatar !=null)
        {
			print("===" + star.winner.user.avatar);
			ResMain.DownloadImage(StarheadImgA, star.winner.user.avatar);

		}
        else
        {
			print("nut=" + star.winner?.user?.avatar);
		}

		ResMain.DownloadImage(StarheadImgA, star.winner?.user?.avatar);
		StartCoroutine(ReloadHolderAvatar());
	}

	/// <summary>
	/// Reloads the holder's avatar after 0.01 seconds, reading star at that moment, so a row
	/// rebound in between shows the newer site's holder.
	/// </summary>
	System.Collections.IEnumerator ReloadHolderAvatar()
	{
		yield return new WaitForSeconds(0.01f);
		ResMain.DownloadImage(StarheadImgA, star.winner?.user?.avatar);

		print("===" + star.site_name);
	}

	/// <summary>
	/// Fills a holder or challenger block found by child paths under go; the block is hidden when
	/// there is no user, and the star count and head come from the user's first pet.
	/// </summary>
	void SetPlayer(GameObject go, StarLocationUserInfo data)
	{		
		var t = go.transform;
        try
        {
			go.SetActive(data != null && data.user != null);
		}
		catch
        {

        }		
		if (data == null || data.user == null) return;
		t.Find("Name/Text").GetComponent<Text>().text = data.user.username;
		t.Find("Popular/Text").GetComponent<Text>().text = data.pop.ToString();

		t.Find("Star/Text").GetComponent<Text>().text = data.user.pets[0].total_star.ToString();
		ResMain.LoadHead(ConfigMain.Pet[data.user.pets[0].breed].image, t.Find("Mask").GetChild(0).GetComponent<Image>());
	}

	/// <summary>
	/// Loading state: only loadingGo is shown.
	/// </summary>
	public void SetStar()
	{
		playerGo.SetActive(false);
		starGo.SetActive(false);
		loadingGo.SetActive(true);
	}

	void Watch()
	{
		print("ddddd????????ee");
        if (star != null)
        {
			print(star.id);
		}
		print(star.id);
		// star_uid names the site's holder, as the field says.
		ServerMain.Send(new Starloc_WatchRequest{star_id=star.id,star_uid=star.winner.user.uid },(Starloc_WatchResponse response) => {
			UIMain.ShowMessage(TranslateNMain.T("LADDERPANELITEM_01"));
		}, true);
	}
}
