/*
 * Runs a treasure-box screen where the player opens "luxury" boxes with keys, with a periodic free
 * open, or after a rewarded ad, and then sees the rewards. CreateContents asks the server for the
 * key count. Its callback builds the reward list once, resets the box visuals and calls
 * checkLuxuryButtonStatus, which loads the shared luckyBox state, picks the button caption and
 * starts a countdown. A single or nine-key open disables both buttons, raises m_allBlock and sends
 * a request. On success an effect coroutine ends in a toast or popup and calls CreateContents
 * again, which refreshes from the server and unblocks input through SetBoxDefault.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UITreasureBoxController : ViewController
{
	public UILabel							m_uiTreasureTitle;

	public UILabel							m_uiInfo01;
	
	public GameObject						m_treasureRewardItemPrefab;

	/// <summary>
	/// Rows built by SetLuxuryReward. Rows are only ever added, so once the list is non-empty the
	/// grid is never rebuilt for this controller.
	/// </summary>
	private List<GameObject>				m_luxuryRewardGameObjectList = new List<GameObject>();
	public UIScrollView						m_uiLuxuryPanel;
	public UIGrid							m_uiLuxuryGrid;	
	public UILabel							m_uiMyLuxuryKeyCount;
	public UIButton							m_uiLuxuryButton;
	public UILabel							m_uiLuxuryNeedKeyCount;
	public UIButton							m_uiContinuousLuxuryButton;
	public UILabel							m_uiContinuousLuxuryBonus;
	public UILabel							m_uiContinuousLuxuryNeedKeyCount;
	/// <summary>
	/// Input blocker, active from the moment a request or ad starts until a failure path or
	/// SetBoxDefault turns it off.
	/// </summary>
	public GameObject						m_allBlock;
	/// <summary>
	/// Backdrop faded in during the open effect. Its material render queue is the base for the
	/// effect's queue.
	/// </summary>
	public UISprite							m_uiEffectBack;
	public UISprite							m_uiLuxuryBoxClose;
	public UISprite							m_uiLuxuryBoxOpen;
	public GameObject						m_RootOpenBoxEffect;
	public GameObject						m_openBoxEffect;
	

	/// <summary>
	/// Set from the server in ChestEnterCallBack and lowered locally by 1 or 9 after successful
	/// opens. It decides which branch OnLuxuryBoxClick and checkLuxuryButtonStatus take.
	/// </summary>
	private long							m_luxuryKeyCount				= 0;

	/// <summary>
	/// Reported as "check_return" by DestroyContents. Nothing in this class changes it from false.
	/// </summary>
	private bool 							m_isCheckIntentReturn 			= false;
	/// <summary>
	/// One-shot skip flag: when a dialog's cancel sets it to false, the next CreateContents call
	/// only resets it and sends no request.
	/// </summary>
	public  bool 							m_isCheckCreateContents 		= true;



	#region Lucky Box(free) sub info
	[SerializeField]
	UILabel 								m_luxuryFreeRemainTime;
	[SerializeField]
	UILabel 								m_luxuryButtonLabel;
	[SerializeField]
	UILabel 								m_luxuryFreeLabel;
	[SerializeField]
	GameObject 								m_luxuryAdsIcon;
	[SerializeField]
	UILabel 								m_luxuryAdsLabel;


	/// <summary>
	/// Handle of the free-open countdown. It is stopped before a new one starts, so two countdowns
	/// never write to the same label.
	/// </summary>
	Coroutine 								m_coLuxuryFreeRemainTime;
	string									m_freeAdsCoolTime;
	/// <summary>
	/// Non-null while the 20-second ad cooldown runs. SetRewardToast reads it to decide whether the
	/// luxury button may be re-enabled.
	/// </summary>
	Coroutine								m_coFreeAdsCoolTime;
	#endregion



	// Use this for initialization
	void Start ()
	{
		// The "x 1" and "x 9" costs match the key checks in openLuxuryBox and
		// OnContinuousLuxuryClick, and the 9 subtracted in ChestContinuousLuxuryCallBack.
		m_uiTreasureTitle.text 					= SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_tresurebox");

		m_uiLuxuryNeedKeyCount.text				= "x 1";

		m_uiInfo01.text 						= SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_07");
		
		m_uiContinuousLuxuryBonus.text 			= "+ 1";
		m_uiContinuousLuxuryNeedKeyCount.text 	= "x 9";

		// With ads removed, setNoAds stretches the reward panel down to its anchor.
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds)
			setNoAds();
	}

	public override void CreateContents()
	{
		// Consumes the skip flag set by a cancelled "no keys" dialog and turns it back on, so only
		// one refresh is skipped.
		if (m_isCheckCreateContents == false)
		{
			m_isCheckCreateContents = true;
			return;
		}

	    long uIdx 		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
	    string admitCode= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
	    // The reply goes to ChestEnterCallBack. This same call runs at the end of each open effect
	    // to re-sync the key count with the server.
	    Packet.ChestEnter(uIdx, admitCode, gameObject, ChestEnterCallBack);
	}

	public override void DestroyContents()
	{
		Dictionary<string, object> viewControllerInfo = new Dictionary<string, object>();
		viewControllerInfo.Add("check_return", m_isCheckIntentReturn);

		IntentReturn = viewControllerInfo;
	}

	/// <summary>
	/// On success this stores the key count first, because both SetToggleStates and
	/// checkLuxuryButtonStatus read m_luxuryKeyCount. Any other result code goes to the default
	/// error handler.
	/// </summary>
	void ChestEnterCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			m_luxuryKeyCount	= (long)json["luxury"];

			SetToggleStates();

			checkLuxuryButtonStatus();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Returns the screen to its idle state: Android back allowed, blocker off, backdrop
	/// transparent, closed-box sprite shown. After an open, this is reached through CreateContents
	/// and ChestEnterCallBack.
	/// </summary>
	void SetBoxDefault()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;

		m_allBlock.SetActive(false);

		m_uiEffectBack.alpha = 0;
		
		m_uiLuxuryBoxClose.gameObject.SetActive(true);
		m_uiLuxuryBoxOpen.gameObject.SetActive(false);
	}

	void SetToggleStates()
	{
		OnLuxuryClick();

		SetBoxDefault();	
	}

	/// <summary>
	/// Public entry that refreshes the key label and makes sure the reward grid exists.
	/// </summary>
	public void OnLuxuryClick()
	{
		m_uiMyLuxuryKeyCount.text = "x " + m_luxuryKeyCount.ToString();

		SetLuxuryReward();
	}

	void SetLuxuryReward()
	{
		// The grid is built only on the first call, so later refreshes keep the existing rows.
		if (m_luxuryRewardGameObjectList.Count > 0 )
		{
			return;
		}

		// Clears any children already under the grid so that only the rows built below remain.
		Util.DestroyChildAll(m_uiLuxuryGrid.transform);		

		// The rows come from the chest table list selected by "l". When the list is empty, nothing
		// is added and the grid is not repositioned.
		List<TBTreasureChest> luxuryRewardTableList = SingletonMonoBehaviour<TableManager>.Instance.GetTreasureChestList("l");
		
		if (luxuryRewardTableList.Count > 0)
		{
			for (int i = 0; i < luxuryRewardTableList.Count; i++)
			{
				string itemType		= luxuryRewardTableList[i].ItemType;
				long itemIdx 		= luxuryRewardTableList[i].ItemIdx;
				long itemCount 		= luxuryRewardTableList[i].ItemCount;
				
				// Each row is a prefab instance under the grid. Its labels and icon are found by
				// child name, so the prefab must keep those names.
				GameObject iconItem =	NGUITools.AddChild(m_uiLuxuryGrid.gameObject, m_treasureRewardItemPrefab);

				UILabel itemName	= Util.GetComponentInChildren<UILabel>(iconItem, "Label(ItemName)");
				UILabel itemCountLabel	= Util.GetComponentInChildren<UILabel>(iconItem, "Label(ItemCount)");
				UILabel itemRare	= Util.GetComponentInChildren<UILabel>(iconItem, "Label(ItemGrade)");
				UITexture icon 			= Util.GetComponentInChildren<UITexture>(iconItem, "Texture(Icon)");
				
				// Both values stay empty for unmatched types or missing table rows, which leaves
				// the row's name and grade blank.
				string name = string.Empty;
				string grade = string.Empty;
								
				itemCountLabel.text = Util.GetComma(itemCount);		
				
				icon.mainTexture= SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx); 
		
				// Rod and reel indexes point at an enchant row that points to the base item. The
				// name is "+", the level, then the localized name, so level 3 gives "+3" and the
				// name. Only rods, reels and fish lines get a grade.
				if ( itemType == Global.ItemType.rod.ToString())
				{
					TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
					if (rodEnchant != null)
					{
						TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
						if (rod != null)
						{
							name = "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
							grade = Util.GetRare((int)rod.Rare);
						}
					}
				}
				else if ( itemType == Global.ItemType.reel.ToString())
				{
					TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
					if (reelEnchant != null)
					{
						TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
						if (reel != null)
						{
							name = "+" + reelEnchant.Level +SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
							grade = Util.GetRare((int)reel.Rare);
						}
					}
				}
				else if ( itemType == Global.ItemType.fish_line.ToString())					
				{
					TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
					if (fishLine != null)
					{
						name = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);
						grade = Util.GetRare(fishLine.Rare);
					}
				}
				else if ( itemType == Global.ItemType.fish_bait.ToString())
				{
					TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
					if (fishBait != null)
					{
						name = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);						
					}					
				}
				else if ( itemType == Global.ItemType.ground_bait.ToString())
				{
					TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
					if (groundBait != null)
					{
						name = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);						
					}					
				}
				else if ( itemType == Global.ItemType.ticket.ToString())
				{
					TBTicket myTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
					if ( myTicket != null)
					{
						// For ticket type 6 the name string is formatted with the ticket's Value.
						// Every other ticket type uses the plain name.
						if (myTicket.Type == 6)
						{
							name = SingletonMonoBehaviour<TableManager>.Instance.GetString(myTicket.NameCode, myTicket.Value);
						}
						else
						{
							name = SingletonMonoBehaviour<TableManager>.Instance.GetString(myTicket.NameCode);
						}
					}
				}
				else if ( itemType == Global.ItemType.boost.ToString()) 
				{
					
				}
				else if ( itemType == Global.ItemType.currency.ToString())
				{
					TBCurrency existingCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIdx);
					if ( existingCurrency != null)
					{
						name = SingletonMonoBehaviour<TableManager>.Instance.GetString(existingCurrency.NameCode);
					}
				}					
							
				itemName.text	= name;
				itemRare.text	= grade;

				// Adding the row here is what makes later calls take the early return.
				m_luxuryRewardGameObjectList.Add(iconItem);
			}
			// Repositions once after all rows exist, then scrolls the panel back to its start.
			m_uiLuxuryGrid.Reposition();
			m_uiLuxuryPanel.GetComponent<UIScrollView>().ResetPosition();
		}		
	}


	/// <summary>
	/// Picks the open route in priority order: free open, then a key, then an ad. When none
	/// applies, openLuxuryBox shows the "no keys" dialog. Example: 0 keys, no free open, ad
	/// available → reqAdsChestLuxuery.
	/// </summary>
	public void OnLuxuryBoxClick()
	{
		LuckyBox lb = SingletonMonoBehaviour<AppController>.Instance.luckyBox;

		if(lb.isFreeOpen)
		{
			reqChestLuxury();
		}
		else if(0 < m_luxuryKeyCount)
		{
			openLuxuryBox();
		}
		else if(lb.isAdsOpen())
		{
			reqAdsChestLuxuery();
		}
		else
		{
			openLuxuryBox();
		}
	}

	void reqAdsChestLuxuery()
	{
		// The cooldown starts before the ad is shown, so the luxury button is already disabled
		// while the ad plays.
		m_coFreeAdsCoolTime = StartCoroutine(coFreeAdsCoolTime());
		
		m_allBlock.SetActive(true);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox = true;

		AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(
			                           AdCom.eAdType.Reward, reqAdsChestLuxueryCallback);
		
		// Exhausted and no-internet results get a message. Any result other than Show then undoes
		// the blocker and the pause-message flag, and cancels the cooldown.
		if(result == AdManager.eResult.Exhausted)
		{
			MessageBoxHelper.ShowAdsExhaustedMessage(gameObject);
		}
		else if(result == AdManager.eResult.InternetNotRechable)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(
				SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("need_connect_internet"));
		}
		
		// With Show, the blocker stays up until reqAdsChestLuxueryCallback runs.
		if(result != AdManager.eResult.Show)
		{
			m_allBlock.SetActive(false);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox = false;

			if(m_coFreeAdsCoolTime != null)
			{
				StopCoroutine(m_coFreeAdsCoolTime);
				m_uiLuxuryButton.isEnabled = true;
				m_coFreeAdsCoolTime = null;
			}
		}
	}

	/// <summary>
	/// Keeps the luxury button disabled for 20 seconds of wall-clock time. Because the time is
	/// checked once a second, the button comes back up to about a second late.
	/// </summary>
	IEnumerator coFreeAdsCoolTime()
	{
		m_uiLuxuryButton.isEnabled = false;
		DateTime coolTime = DateTime.Now.AddSeconds(20);

		while(DateTime.Now < coolTime)
		{
			yield return new WaitForSeconds(1);
		}
		
		m_uiLuxuryButton.isEnabled = true;
		m_coFreeAdsCoolTime = null;
	}

	/// <summary>
	/// A finished ad (Done) requests the free open. Any other result only drops the blocker, and
	/// the luxury button stays off until the cooldown ends.
	/// </summary>
	void reqAdsChestLuxueryCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
	{
		if(result == AdCom.eCallBackResult.Done)
		{
			reqChestLuxury();
		}
		else
		{
			m_allBlock.SetActive(false);
		}
	}

	/// <summary>
	/// Clears any leftover open effect first. With zero or fewer keys it offers the shop; otherwise
	/// it requests the open.
	/// </summary>
	void openLuxuryBox()
	{
		/////////////////// open effect item destroy
		Util.DestroyChildAll(m_RootOpenBoxEffect.transform);

		///////////////////
		if (m_luxuryKeyCount <= 0)
		{
			string		title				= SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_02");
			
			string		itemName			= SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_tiket_treasure_premi_key");
			string		contents			= SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", itemName) + "\n\n" + 
											  SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			

			// OK opens the shop view on the ticket item type and passes shop_create_contents as
			// false.
			UIMessageBoxController.DelegateOk cbk = delegate()
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("item_states", Global.ItemType.ticket);
				dic.Add("shop_create_contents", false);
				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", dic, null);
				

			};

			// Cancel makes the next CreateContents call skip its server request.
			UIMessageBoxController.DelegateCancel delgateCancel = delegate()
			{
				m_isCheckCreateContents = false;
			};

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox( title, contents, gameObject, cbk, delgateCancel);
			
		} 
		else
		{
			reqChestLuxury();
		}
	}

	/// <summary>
	/// Locks Android back, both buttons and all input before sending, so a second open cannot start
	/// until the reply arrives.
	/// </summary>
	void reqChestLuxury()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = true;

		m_uiLuxuryButton.isEnabled 		= false;
		m_uiContinuousLuxuryButton.isEnabled 	= false;
		m_allBlock.SetActive(true);
		
		long uIdx 		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.ChestLuxury(uIdx, admitCode, gameObject, ChestLuxuryCallBack);	
	}

	/// <summary>
	/// The success reply carries the reward type, index and count, plus whether the open was free.
	/// </summary>
	void ChestLuxuryCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			string type						= (string)json["type"];
			long idx 						= (long)json["idx"];
			long count 						= (long)json["count"];
			bool isFree						= (bool)json["isFree"];

			checkLuxuryButtonStatus();

			// Only a paid open spends a local key. For example, 3 keys show "x 2"; a free open
			// leaves the count unchanged.
			if(isFree == false)
			{
				m_luxuryKeyCount--;
				m_uiMyLuxuryKeyCount.text = "x " + m_luxuryKeyCount;
			}

			StartCoroutine(coShowBoxEffect(type, idx, count));

			// In virtual-server mode the reply is also passed to requestAllGifts.
			if (AppSettings.Instance.isVirtualServer == true)
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, null, null);
			}
		}
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
			
			m_uiLuxuryButton.isEnabled 		= true;
			m_uiContinuousLuxuryButton.isEnabled 	= true;
			
			m_allBlock.SetActive(false);

			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Builds the reward name with the same type lookup as SetLuxuryReward, without the grade, and
	/// shows a 2-second reward toast with the item icon.
	/// </summary>
	void SetRewardToast(string itemType, long itemIdx, long itemCount)
	{
		string rewardString	= string.Empty;		
		string name 		= string.Empty;
		Texture2D imageTexture = null;
		
		// rewardTable 의 타입으로 아이콘과 이미지를 찾음
		imageTexture		= SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx); 
		
		if ( itemType == Global.ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
			if (rodEnchant != null)
			{
				TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
				if (rod != null)
				{
					name 	= "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
				}
			}
		}
		else if ( itemType == Global.ItemType.reel.ToString())
		{
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
			if (reelEnchant != null)
			{
				TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
				if (reel != null)
				{
					name	= "+" + reelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
				}
			}
		}
		else if ( itemType == Global.ItemType.fish_line.ToString())					
		{
			TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
			if (fishLine != null)
			{
				name = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);						
			}
		}
		else if ( itemType == Global.ItemType.fish_bait.ToString())
		{
			TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
			if (fishBait != null)
			{
				name = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);						
			}					
		}
		else if ( itemType == Global.ItemType.ground_bait.ToString())
		{
			TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
			if (groundBait != null)
			{
				name = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);						
			}					
		}
		else if ( itemType == Global.ItemType.ticket.ToString())
		{
			TBTicket myTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
			if ( myTicket != null)
			{
				if (myTicket.Type == 6)
				{

					name = SingletonMonoBehaviour<TableManager>.Instance.GetString(myTicket.NameCode, myTicket.Value);
				}
				else
				{
					name = SingletonMonoBehaviour<TableManager>.Instance.GetString(myTicket.NameCode);
				}
			}
		}
		else if ( itemType == Global.ItemType.boost.ToString()) 
		{
			
		}
		else if ( itemType == Global.ItemType.currency.ToString())
		{
			TBCurrency existingCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIdx);
			if ( existingCurrency != null)
			{
				name = SingletonMonoBehaviour<TableManager>.Instance.GetString(existingCurrency.NameCode);
			}
		}
		
		// 현재 보상 획득 토스트를 보여줌
		rewardString	= SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", name, itemCount);

		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(rewardString, Global.ToastType.reward_item, 2.0f, 0.0f, imageTexture);
	
		// The luxury button is re-enabled only when no ad cooldown is running. The continuous
		// button is always re-enabled.
		if(m_coFreeAdsCoolTime == null)
			m_uiLuxuryButton.isEnabled = true;
		
		m_uiContinuousLuxuryButton.isEnabled 	= true;
	}

	/// <summary>
	/// Timeline: spawn the particle effect 50 render-queue steps above the backdrop, wait 0.7s,
	/// fade the backdrop in, play the sound and swap to the open sprite. After 0.5s it hides the
	/// backdrop and shows the toast, then after another 0.5s it refreshes.
	/// </summary>
	IEnumerator coShowBoxEffect(string itemType, long itemIdx, long itemCount)
	{
		Util.DestroyChildAll(m_RootOpenBoxEffect.transform);
		GameObject instance = NGUITools.AddChild(m_RootOpenBoxEffect, m_openBoxEffect);
		instance.AddComponent<SimpleMaterialRenderQueue>();
		SimpleMaterialRenderQueue renderQ = instance.GetComponent<SimpleMaterialRenderQueue>();
		renderQ.renderQueue 	= m_uiEffectBack.material.renderQueue + 50;
		
		yield return new WaitForSeconds(0.7f); // particle wait
		m_uiEffectBack.gameObject.SetActive(true);
		m_uiEffectBack.gameObject.AddComponent<TweenAlpha>();
		TweenAlpha tweenAlphaTemp = m_uiEffectBack.gameObject.GetComponent<TweenAlpha>();
		if(tweenAlphaTemp != null)
		{
			tweenAlphaTemp.from = 0;
			tweenAlphaTemp.to = 1;
			tweenAlphaTemp.duration = 1;
		}
		while(true)
		{
			// The fade is polled every frame. At 0.9 alpha it snaps to 1 and removes the tween, so
			// the next open adds a fresh one.
			if(m_uiEffectBack.alpha >= 0.9f)
			{
				m_uiEffectBack.alpha = 1;
				Destroy(tweenAlphaTemp);
				break;
			}
			yield return null;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("item_get");		
		m_uiLuxuryBoxClose.gameObject.SetActive(false);
		m_uiLuxuryBoxOpen.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f); // particle wait
		m_uiEffectBack.gameObject.SetActive(false);

		SetRewardToast(itemType, itemIdx, itemCount);


		yield return new WaitForSeconds(0.5f);

		// The refresh resets the sprites and blocker through ChestEnterCallBack and SetBoxDefault.
		CreateContents();
		
		yield return null;
	}

	public void OnContinuousLuxuryClick()
	{
		/////////////////// open effect item destroy
		Util.DestroyChildAll(m_RootOpenBoxEffect.transform);

		// Needs at least 9 keys. For example, 8 keys show the same shop dialog as the single open,
		// and 9 or more send the request.
		if (m_luxuryKeyCount < 9) 
		{
			string		title				= SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_02");
			string		itemName			= SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_tiket_treasure_premi_key");
			string		contents			= SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", itemName) + "\n\n" + 
				SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			
			UIMessageBoxController.DelegateOk cbk = delegate()
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic.Add("item_states", Global.ItemType.ticket);
				dic.Add("shop_create_contents", false);
				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", dic, null);
			};					
			
			UIMessageBoxController.DelegateCancel delgateCancel = delegate()
			{
				m_isCheckCreateContents = false;
			};
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox( title, contents, gameObject, cbk, delgateCancel);
			
		} 
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = true;

			m_uiLuxuryButton.isEnabled 			= false;
			m_uiContinuousLuxuryButton.isEnabled	= false;
			
			m_allBlock.SetActive(true);
			
			long uIdx 		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Packet.ChestContinuousLuxury(uIdx, admitCode, gameObject, ChestContinuousLuxuryCallBack);	
		}
	}

	/// <summary>
	/// Always subtracts 9, with no free check. For example, 12 keys become 3.
	/// </summary>
	void ChestContinuousLuxuryCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			m_luxuryKeyCount -= 9;
			m_uiMyLuxuryKeyCount.text = "x " + m_luxuryKeyCount;
			
			StartCoroutine(coShowBoxEffectRepeat(json));

			if (AppSettings.Instance.isVirtualServer == true)
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, null, null);
			}
		}
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;

			m_uiLuxuryButton.isEnabled 		= true;
			m_uiContinuousLuxuryButton.isEnabled 	= true;
			
			m_allBlock.SetActive(false);
			
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	
	/// <summary>
	/// Same effect as coShowBoxEffect with longer pauses: 1.4s before the fade and 1.3s after the
	/// backdrop hides. Then the results popup replaces the toast before the refresh.
	/// </summary>
	IEnumerator coShowBoxEffectRepeat(IDictionary dic)
	{
		Util.DestroyChildAll(m_RootOpenBoxEffect.transform);
		GameObject instance = NGUITools.AddChild(m_RootOpenBoxEffect, m_openBoxEffect);
		instance.AddComponent<SimpleMaterialRenderQueue>();
		SimpleMaterialRenderQueue renderQ = instance.GetComponent<SimpleMaterialRenderQueue>();
		renderQ.renderQueue 	= m_uiEffectBack.material.renderQueue + 50;
		
		yield return new WaitForSeconds(1.4f); // particle wait
		m_uiEffectBack.gameObject.SetActive(true);
		m_uiEffectBack.gameObject.AddComponent<TweenAlpha>();
		TweenAlpha tweenAlphaTemp = m_uiEffectBack.gameObject.GetComponent<TweenAlpha>();
		if(tweenAlphaTemp != null)
		{
			tweenAlphaTemp.from = 0;
			tweenAlphaTemp.to = 1;
			tweenAlphaTemp.duration = 1;
		}
		while(true)
		{
			if(m_uiEffectBack.alpha >= 0.9f)
			{
				m_uiEffectBack.alpha = 1;
				Destroy(tweenAlphaTemp);
				break;
			}
			yield return null;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("item_get");		

		m_uiLuxuryBoxClose.gameObject.SetActive(false);
		m_uiLuxuryBoxOpen.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.5f); // particle wait
		m_uiEffectBack.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.3f);

		ShowContinuousBoxInfo(dic);

		CreateContents();

		yield return null;
	}

	/// <summary>
	/// Re-enables both buttons and opens the info popup with the whole server reply stored under
	/// "result_dic".
	/// </summary>
	void ShowContinuousBoxInfo(IDictionary dic)
	{
		m_uiLuxuryButton.isEnabled 			= true;
		m_uiContinuousLuxuryButton.isEnabled	= true;

		Dictionary<string, object> info = new Dictionary<string, object>();
		info.Add("result_dic", dic);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UITreasureInfoPopup)", info, null);
	}

	void setNoAds()
	{
		// On isIphoneX the panel anchors are left as they are.
		if(SingletonMonoBehaviour<AppController>.Instance.isIphoneX() == true)
			return;

		UIPanel pnl = m_uiLuxuryPanel.GetComponent<UIPanel>();

		// Sets the bottom anchor offsets to zero so the scroll panel reaches its anchor target,
		// then reapplies the anchors.
		pnl.bottomAnchor.Set(0f, 0f);
		pnl.ResetAndUpdateAnchors();		
	}
	#region Lucky Box(free) status
	/// <summary>
	/// Hides all six caption elements before the request, so only the elements chosen by the reply
	/// end up visible.
	/// </summary>
	void checkLuxuryButtonStatus()
	{
		m_luxuryFreeLabel.gameObject.SetActive(false);
		m_luxuryFreeRemainTime.gameObject.SetActive(false);
		m_luxuryButtonLabel.gameObject.SetActive(false);
		m_uiLuxuryNeedKeyCount.gameObject.SetActive(false);
		m_luxuryAdsIcon.SetActive(false);
		m_luxuryAdsLabel.gameObject.SetActive(false);

		long	uIdx		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string	admitCode	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;		

		Packet.LuckyBox(uIdx, admitCode, gameObject, delegate (IDictionary json){
			long code = (long)json["code"];
			if (code == (long)NetTable.ResultInfo.success)
			{
				LuckyBox lb = SingletonMonoBehaviour<AppController>.Instance.luckyBox;
				// The reply is stored in the shared luckyBox, which OnLuxuryBoxClick reads later.
				// The previous countdown is stopped before a new one can start.
				lb.recvData(json);

				stopLuxuryFreeRemainTime();

				if(lb.isFreeOpen)
				{
					m_luxuryFreeLabel.gameObject.SetActive(true);
				}
				else 
				{
					// Uses the same priority as OnLuxuryBoxClick, so the caption matches the
					// action a click takes. Example: 0 keys with ads available shows the ad icon
					// and the remaining ad count.
					if(0 < m_luxuryKeyCount)
					{
						m_luxuryButtonLabel.gameObject.SetActive(true);
						m_uiLuxuryNeedKeyCount.gameObject.SetActive(true);
					}
					else if(lb.isAdsOpen())
					{
						m_luxuryAdsIcon.SetActive(true);
						m_luxuryAdsLabel.gameObject.SetActive(true);
						
						m_luxuryAdsLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(
							"luckybox_ads_open", lb.lastFreeAdsCount);
					}
					else 
					{
						m_luxuryButtonLabel.gameObject.SetActive(true);
						m_uiLuxuryNeedKeyCount.gameObject.SetActive(true);
					}
					
					// The countdown runs only when a free open is not available yet.
					setLuxuryRemainTime();
				}
			}
			else
			{
				SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
			}   
		});
	}

	/// <summary>
	/// Safe to call when no countdown is running; the handle is cleared so a later check sees no
	/// countdown.
	/// </summary>
	void stopLuxuryFreeRemainTime()
	{
		if(m_coLuxuryFreeRemainTime != null)
		{
			StopCoroutine(m_coLuxuryFreeRemainTime);
			m_coLuxuryFreeRemainTime = null;
		}
	}

	void setLuxuryRemainTime()
	{
		m_luxuryFreeRemainTime.gameObject.SetActive(true);

		LuckyBox lb = SingletonMonoBehaviour<AppController>.Instance.luckyBox;

		// The next free-open time is stored as ticks and passed to the countdown helper as a
		// string, together with the label to update.
		DateTime dt = new DateTime(lb.nextFreeOpenDateTick);  
		m_coLuxuryFreeRemainTime = StartCoroutine(Util.coRemainTimeCheck(dt.ToString(), 
			m_luxuryFreeRemainTime, -1, 
			delegate(bool isEnd) {
				// When the countdown ends, the handle is cleared and the status is re-queried,
				// which shows the free caption if the server reports the open is available.
				if(isEnd == true)
				{
					m_coLuxuryFreeRemainTime = null;
					StartCoroutine(coCheckLucuryButtonStatus());
				}
			}, 
			delegate(int hour, int min, int second) {
				// Formats the remaining hours, minutes and seconds with the localized
				// next-free-open text.
				return SingletonMonoBehaviour<TableManager>.Instance.GetString("luckybox_next_free_open", hour, min, second);
			}));
	}

	IEnumerator coCheckLucuryButtonStatus()
	{
		// Waits one second after the countdown ends before asking the server again.
		yield return new WaitForSeconds(1);

		checkLuxuryButtonStatus();
	}
	#endregion
}
