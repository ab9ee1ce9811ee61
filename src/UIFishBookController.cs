/*
 * Lists fishing maps in the fish book grid. Maps the server reports come first with their catch
 * counts. Remaining table maps follow with zero counts, greyed and locked when the user's level is
 * below their limit. Each entry's button carries a UIFishBookMapData that OnFishBookInfoClick
 * passes to the reward popup. That popup's return can clear m_isCheckCreateContents through
 * CheckPopupCallBack, so the next CreateContents skips one reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Zenderex;
using Zenderex.Network;

public class UIFishBookController : ViewController 
{
	public GameObject			m_fishBookPrefab;
	public UIPanel				m_uiFishBookPanel;
	public UIGrid				m_uiFishBookGrid;

	public UILabel				m_uiFishBookTitle;

	/// <summary>
	/// Returned under "check_return" when this view is destroyed. This is the same key
	/// CheckPopupCallBack reads from the popups this view opens.
	/// </summary>
	private bool 				m_isCheckIntentReturn = false;
	
	/// <summary>
	/// Server rows, each with "map_idx" and "fish_count". They are kept between refreshes and
	/// replaced only when a non-empty list arrives.
	/// </summary>
	private List<IDictionary>	m_fishBookListData 	= new List<IDictionary>();

	#region General Custom

	void Start()
	{
		m_uiFishBookTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_fishdoc");
		m_uiFishBookPanel.ResetAndUpdateAnchors();

		// When ads are removed, the panel's bottom anchor is adjusted by setNoAds after the
		// initial anchor update.
		if(SingletonMonoBehaviour<AdManager>.Instance.removeAds == true)
		{
			setNoAds();
		}
	}
	
	/// <summary>
	/// Reads the reward popup's return. A false "check_return" makes the next CreateContents skip
	/// the server request once, while a missing key or null dictionary leaves the flag unchanged.
	/// </summary>
	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		if(dic != null && dic.ContainsKey("check_return"))
		{
			m_isCheckCreateContents = (bool)dic["check_return"];
		}
	}
	
	public bool m_isCheckCreateContents = true;

	public override void CreateContents()
	{	
		// Any "detail_data" intent is dropped without being read, so it cannot affect later
		// refreshes.
		if(Intent != null && Intent.ContainsKey("detail_data"))
		{
			Intent = null;
		}
		// One-shot skip set by CheckPopupCallBack, keeping the current grid as it is after
		// returning from the reward popup.
		if(m_isCheckCreateContents == false)
		{
			m_isCheckCreateContents = true;
			return;
		}
		Packet.FishBook(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, base.gameObject, FishBookCallBack);
	}
	
	public override void DestroyContents()
	{
		// Hands "check_return" back to whichever view opened this one, through IntentReturn.
		Dictionary<string, object> dicArgs = new Dictionary<string, object>();
		
		dicArgs.Add ("check_return", m_isCheckIntentReturn);
		IntentReturn = dicArgs;
	}
	
	private void FishBookCallBack(IDictionary json)
	{
		long result = (long)json["code"];
		if(result == (long)NetTable.ResultInfo.success)
		{
			SetFishBookData(json);
			SetFishBookList();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	
	/// <summary>
	/// An empty "fish_count" list leaves the previous rows in place, so the grid would be rebuilt
	/// from old data.
	/// </summary>
	private void SetFishBookData(IDictionary dic)
	{
		IList listData = (IList)dic["fish_count"];
		if(listData.Count > 0)
		{
			m_fishBookListData.Clear();

			for(int i = 0; i < listData.Count; i++)
			{
				IDictionary data = (IDictionary)listData[i];
				m_fishBookListData.Add(data);
			}
		}
	}

	#endregion

	#region Table Custom

	private void SetFishBookList()
	{	
		// Old children are destroyed first, so each refresh rebuilds the whole grid from
		// m_fishBookListData plus the table maps.
		Util.DestroyChildAll(m_uiFishBookGrid.gameObject.transform);

		if(m_fishBookListData.Count > 0) // 유저 데이터 존재
		{
			for(int i = 0; i < m_fishBookListData.Count; i++)
			{
				GameObject item = NGUITools.AddChild(m_uiFishBookGrid.gameObject, m_fishBookPrefab);
				
				UITexture mTexture 		= Util.GetComponentInChildren<UITexture>(item, "Texture(MapBG)");
				
				UISprite mLine	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(Line)");
				UISprite mLock	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(Lock)");
				UISprite mNew	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(New)");
				
				UILabel mNameLabel 		= Util.GetComponentInChildren<UILabel>(item, "Label(MapName)");
				UILabel mFishString 	= Util.GetComponentInChildren<UILabel>(item, "Label(FishInfo)");
				UILabel mtempCountLabel = Util.GetComponentInChildren<UILabel>(item, "Label(FishCatchCount)");
				UILabel mCountLabel 	= Util.GetComponentInChildren<UILabel>(item, "Label(FishCount)");
				UILabel mBookLabel 		= Util.GetComponentInChildren<UILabel>(item, "Label(FishBookInfo)");
				UIButton mButton 		= Util.GetComponentInChildren<UIButton>(item, "Sprite(FishBookInfoButton)");
				
				mLine .gameObject.SetActive(false);
				mLock .gameObject.SetActive(false);
				mNew.gameObject.SetActive(false);

				mBookLabel.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_02");
				mFishString.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_03");
				
				IDictionary dicData	= m_fishBookListData[i];

				long mapIdx		    = (long)dicData["map_idx"];
                long fishCount = (long)dicData["fish_count"];

				// A map whose index appears in AppController.FishBookList gets the New badge. Only
				// the first match matters.
				List<long> tempFishBookMapList = SingletonMonoBehaviour<AppController>.Instance.FishBookList;
				
				if(tempFishBookMapList.Count > 0)
				{
					for(int j = 0; j < tempFishBookMapList.Count; j++) 
					{
						long tempMapIdx = tempFishBookMapList[j];
						
						if(mapIdx == tempMapIdx)
						{
							mNew.gameObject.SetActive(true);
							break;	
						}
					}	
				}
				
				Texture2D resMapData = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWorldMap(mapIdx);	
				mTexture.mainTexture = resMapData;

				TBMap mapData = SingletonMonoBehaviour<TableManager>.Instance.GetMap(mapIdx);
				// If the map row is missing, the name and count labels keep the prefab text, the
				// line stays hidden and the button keeps its prefab enabled state.
				if(mapData != null)
				{
					mNameLabel.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString(mapData.NameCode);
					mtempCountLabel.text= fishCount.ToString();
					mCountLabel.text 	= "/" + SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(mapData.Idx).ToString();

					mtempCountLabel.color = new Color32 (0, 171, 255, 255);
					mLine.gameObject.SetActive(true);
					mLock.gameObject.SetActive(false);
					mButton.isEnabled = true;
				}
				
				// Each button gets its own UIFishBookMapData with the map index and catch count,
				// which OnFishBookInfoClick reads back when it is pressed.
				EventDelegate.Add(mButton.onClick, OnFishBookInfoClick);
				mButton.gameObject.AddComponent<UIFishBookMapData>();

				UIFishBookMapData resData = mButton.gameObject.GetComponent<UIFishBookMapData>();
				resData.m_mapIdx = mapIdx;
				resData.m_fishCount = fishCount; 
			}
		} 
		// Always runs, so with no server rows every table map is listed as an empty entry.
		SetFishBookListEmpty();
		
		m_uiFishBookGrid.Reposition();
		m_uiFishBookPanel.GetComponent<UIScrollView>().ResetPosition();

	}
	
	/// <summary>
	/// Adds placeholder entries for table maps the server did not report. Example: 10 table maps
	/// and 7 reported rows give emptyCnt 3. The 7 reported indices are removed from the table list
	/// and the rest get entries. If the reported rows are as many as the maps or more, no
	/// placeholders are added.
	/// </summary>
	private void SetFishBookListEmpty()
	{
		int mapCnt = SingletonMonoBehaviour<TableManager>.Instance.GetMapCnt();
		int setLiscCnt = m_fishBookListData.Count;
		int emptyCnt = mapCnt - setLiscCnt;
		
		List<long> mapIdxList = SingletonMonoBehaviour<TableManager>.Instance.GetMapIdxList();
		
		if(emptyCnt > 0) // 테이블 데이터 남아있을 경우
		{
			// FishBookList에 있는 Data 제거
			for(int i = m_fishBookListData.Count - 1; i >= 0; i--) 
			{
				IDictionary dicData  = m_fishBookListData[i];
				long mapIdx		    = (long)dicData["map_idx"];
				
				// Remove takes out the first equal value only. A reported index not in the table
				// list changes nothing, so the remaining count can exceed emptyCnt.
				mapIdxList.Remove((int)mapIdx);
			}
			
			for(int j = 0; j < mapIdxList.Count; j++) 
			{
				GameObject item = NGUITools.AddChild(m_uiFishBookGrid.gameObject, m_fishBookPrefab);
				
				UITexture mTexture 		= Util.GetComponentInChildren<UITexture>(item, "Texture(MapBG)");
				
				UISprite mLine	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(Line)");

				UISprite mLock	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(Lock)");
				UILabel mLevelLockLabel = Util.GetComponentInChildren<UILabel>(item, "Label(LimitLevel)");
				
				UISprite mNew	 		= Util.GetComponentInChildren<UISprite>(item, "Sprite(New)");
				
				UILabel mNameLabel 		= Util.GetComponentInChildren<UILabel>(item, "Label(MapName)");
				UILabel mFishString 	= Util.GetComponentInChildren<UILabel>(item, "Label(FishInfo)");
				UILabel mtempCountLabel = Util.GetComponentInChildren<UILabel>(item, "Label(FishCatchCount)");
				UILabel mCountLabel 	= Util.GetComponentInChildren<UILabel>(item, "Label(FishCount)");
				UILabel mBookLabel 		= Util.GetComponentInChildren<UILabel>(item, "Label(FishBookInfo)");
				UIButton mButton 		= Util.GetComponentInChildren<UIButton>(item, "Sprite(FishBookInfoButton)");
				
				mLine .gameObject.SetActive(false);
				mLock .gameObject.SetActive(false);
				mNew.gameObject.SetActive(false);
				
				mBookLabel.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_02");
				mFishString.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_03");
				
				Texture2D resMapData = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWorldMap(mapIdxList[j]);	
				mTexture.mainTexture = resMapData;
				
				TBMap mapData = SingletonMonoBehaviour<TableManager>.Instance.GetMap(mapIdxList[j]);
				
				if(mapData != null)
				{
					mNameLabel.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString(mapData.NameCode);
					mtempCountLabel.text= "0";
					mCountLabel.text 	= "/ " + SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(mapData.Idx).ToString();
					
					// Starts grey with the button disabled. A user level at or above LimitLevel
					// restores white and enables the button, otherwise the lock shows the required
					// level.
					mTexture.color = Color.gray;
					mLine .gameObject.SetActive(true);
					mButton.isEnabled = false;
					
					// 낚시터 진입 레벨 비교
					if(mapData.LimitLevel <= SingletonMonoBehaviour<AppController>.Instance.Level)
					{
						mLock.gameObject.SetActive(false);
						mTexture.color = Color.white;
						mButton.isEnabled = true;
					}
					else
					{
						mLock.gameObject.SetActive(true);
						mLevelLockLabel.text	= mapData.LimitLevel.ToString();
					}
				}
				
				EventDelegate.Add(mButton.onClick, OnFishBookInfoClick);
				mButton.gameObject.AddComponent<UIFishBookMapData>();
				
				UIFishBookMapData resData 	= mButton.gameObject.GetComponent<UIFishBookMapData>();
				resData.m_mapIdx 	= mapIdxList[j];
				resData.m_fishCount = 0;
			}
		}
	}

	public void OnFishBookInfoClick()
	{
		// 해당 낚시터의 보상 정보 보내기
		UIFishBookMapData uiFishBookMapData = UIButton.current.GetComponentInParent<UIFishBookMapData>();
		if(uiFishBookMapData != null)
		{
			Dictionary<string, object> dicArgs = new Dictionary<string, object>();
			dicArgs.Add("fishbookmap_data", uiFishBookMapData);
			// The reward panel's return goes to CheckPopupCallBack, which decides whether the next
			// CreateContents reloads.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishBookReward)", dicArgs, CheckPopupCallBack);
		}
	}
	#endregion
	
	private void setNoAds()
	{
		// On isIphoneX the anchors are left unchanged. Otherwise the bottom anchor is set to 0, 0
		// and the anchors are reapplied.
		if (SingletonMonoBehaviour<AppController>.Instance.isIphoneX()) {
			return;
		}
		
		m_uiFishBookPanel.bottomAnchor.Set(0.0f, 0.0f);
		m_uiFishBookPanel.ResetAndUpdateAnchors();
	}
	
}
