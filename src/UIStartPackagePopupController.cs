/*
 * Shows a popup that lists the contents of one fixed store entry and lets the player buy it. Start
 * fills the fixed labels and the price for that entry. CreateContents either rebuilds the item
 * grid or, when m_isCheckCreateContents is false, skips one rebuild and rearms the flag.
 * SetStartPackage looks up the store row and its package items, creates one prefab per item and
 * fills in its count, icon, name and rarity by item type, then attaches the store index to the
 * purchase button. The buy handler reads that index back, blocks input during the purchase and
 * closes the popup on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStartPackagePopupController : ViewController 
{
	#region public member
	public UILabel m_title;
	public UILabel m_uiBuyItem;
	public UILabel m_uiClose;
	public UILabel m_uiSalePrice;
	public UILabel m_uiSale;
	public UILabel m_uiPackageInfo;
	public GameObject m_startPackagePrefab;
	public UIScrollView m_uiStartPackagePanel;
	public UIGrid m_uiStartPackageGrid;
	/// <summary>
	/// Full-screen blocker, shown while a purchase is in progress and hidden by CreateContents and
	/// by the purchase callback.
	/// </summary>
	public UISprite m_allBlock;
	public UIButton m_uiPurchaseButton;
	#endregion
	
	#region private member
	private StoreShopData m_storeShopData;
	/// <summary>
	/// A single store index drives the price label, the package lookup and the data attached to the
	/// purchase button, so changing it switches all three together.
	/// </summary>
	private long m_packageStoreIdx = 101;
	/// <summary>
	/// One-shot skip flag: when false, the next CreateContents leaves the grid as it is and sets
	/// the flag back to true.
	/// </summary>
	public bool m_isCheckCreateContents = true;
	#endregion 
	
	void Start () 
	{
		m_title.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("startpackage_item_04");
		m_uiBuyItem.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
		m_uiClose.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
		m_uiSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("startpackage_item_02");
		m_uiPackageInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("startpackage_item_03");
		// The price comes from PurchaseManager rather than the table, keyed by the same store
		// index.
		m_uiSalePrice.text = SingletonMonoBehaviour<PurchaseManager>.Instance.GetPrice(m_packageStoreIdx);
	}
	
	public override void CreateContents()
	{
		m_allBlock.gameObject.SetActive(false);
		
		// An Intent carrying "detail_data" is dropped; any other Intent is kept.
		if (null != Intent && Intent.ContainsKey("detail_data")){
			Intent = null;
		}
		
		if (m_isCheckCreateContents == false){
			m_isCheckCreateContents = true;
			return;
		}
		
		SetStartPackage();
	}
	
	/// <summary>
	/// スタートパッケージ用セット
	/// </summary>
	private void SetStartPackage(){
		// Old rows are removed first so that repeated calls do not stack duplicate items in the
		// grid.
		Util.DestroyChildAll( m_uiStartPackageGrid.transform);
		
		List<TBPackageItem> item_list = new List<TBPackageItem>();
		TBStore tbStore = SingletonMonoBehaviour<TableManager>.Instance.GetStore(m_packageStoreIdx);
		// If the store row is missing, the list stays empty, so no rows are built and this call
		// attaches no store data to the purchase button.
		if (null != tbStore){
			item_list = SingletonMonoBehaviour<TableManager>.Instance.GetPackageItemList(tbStore.PackageIdx);
		}
		
		if (item_list.Count > 0)
		{
			for (int i = 0; i < item_list.Count; ++i) {
				string strItemType = item_list[i].ItemType;
				long itemIndex = item_list[i].ItemIdx;
				long itemCount = item_list[i].ItemCount;
				
				// NGUITools.AddChild instantiates the prefab under the grid; the named children
				// are then looked up inside that copy.
				GameObject item = NGUITools.AddChild(m_uiStartPackageGrid.gameObject, m_startPackagePrefab);
				
				//-------------------------------------------------------
				// アイテムの個数
				//-------------------------------------------------------
				UILabel lblItemCount = Util.GetComponentInChildren<UILabel>(item, "Label(ItemValue)");
				//-------------------------------------------------------
				// アイテムNO
				//-------------------------------------------------------
				UITexture texItemIcon = Util.GetComponentInChildren<UITexture>(item, "Texture(ItemIcon)");
				//-------------------------------------------------------
				// 道具
				//-------------------------------------------------------
				GameObject goTool = Util.GetGameObjectInChildren(item, "Tool");
				//-------------------------------------------------------
				// アイテムのレア
				//-------------------------------------------------------
				UILabel lblToolRare = Util.GetComponentInChildren<UILabel>(item, "Label(ToolRare)");
				//-------------------------------------------------------
				// アイテムの名前
				//-------------------------------------------------------
				UILabel lblToolName = Util.GetComponentInChildren<UILabel>(item, "Label(ToolName)");			
				//-------------------------------------------------------
				// アイテム
				//-------------------------------------------------------
				GameObject goItem            = Util.GetGameObjectInChildren(item, "Item");
				//-------------------------------------------------------
				// アイテムの名前
				//-------------------------------------------------------
				UILabel lblItemName = Util.GetComponentInChildren<UILabel>(item, "Label(ItemName)");

				// Both groups are hidden first and each type branch turns on the one it uses;
				// ground_bait and any unmatched type leave both hidden while the count and icon
				// still show.
				goTool.SetActive(false);
				goItem.SetActive(false);
				//-------------------------------------------------------
				// 表示する文字
				//-------------------------------------------------------
				string lblToolStr = string.Empty;
				// The strings start empty, so an unmatched type or a missing table row leaves the
				// labels blank instead of keeping text from the prefab.
				string lblItemStr = string.Empty;
				string lblRareStr = string.Empty;
				
				//------------------------------------------------------------------------------
				// 個数反映
				//------------------------------------------------------------------------------
				lblItemCount.text = Util.GetComma(itemCount);
				
				//------------------------------------------------------------------------------
				// アイコン反映
				//------------------------------------------------------------------------------
				texItemIcon.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( strItemType, itemIndex);
				
				// The type is compared with the enum member's name, because Enum.ToString returns
				// the name, for example "rod".
				if(strItemType == Global.ItemType.rod.ToString()){
					goTool.SetActive(true);
					
					// For rods, the item index names an enchant row that points to the base rod.
					// The label is the level after a plus sign, followed by the rod name, for
					// example "+3" and then the name when the level is 3.
					TBRodEnchant tbRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant( itemIndex );
					if( tbRodEnchant != null ) {
						TBRod tbRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod( tbRodEnchant.RodIdx );
						if( tbRod != null ) {
							lblToolStr = "+" + tbRodEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString( tbRod.NameCode );
							lblRareStr = Util.GetRare((int)tbRod.Rare);
						}
					}
				}else if(strItemType == Global.ItemType.reel.ToString()){
					goTool.SetActive(true);
					
					// Reels follow the same enchant-then-base lookup as rods and use the same
					// "+level" prefix.
					TBReelEnchant tbReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant( itemIndex );
					if( tbReelEnchant != null ) {
						TBReel tbReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel( tbReelEnchant.ReelIdx );
						if( tbReel != null ) {
							lblToolStr = "+" + tbReelEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString( tbReel.NameCode );
							lblRareStr = Util.GetRare((int)tbReel.Rare);
						}
					}
				}else if(strItemType == Global.ItemType.fish_line.ToString()){
					goTool.SetActive(true);
					
					// Fishing lines are looked up directly by item index and have no enchant
					// level, so their label has no "+" prefix.
					TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine( itemIndex );
					if( tbFishLine != null ) {
						lblToolStr = SingletonMonoBehaviour<TableManager>.Instance.GetString( tbFishLine.NameCode );
						lblRareStr = Util.GetRare(tbFishLine.Rare);
					}
				}else if(strItemType == Global.ItemType.fish_bait.ToString()){
					goItem.SetActive(true);
					
					TBFishBait tbFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIndex);
					if( tbFishBait != null ){
						lblItemStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishBait.NameCode);
					}
					
				}else if(strItemType == Global.ItemType.ground_bait.ToString()){
					TBGroundBait tbGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIndex);
					if( tbGroundBait != null ){
						lblItemStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbGroundBait.NameCode);
					}
				}else if(strItemType == Global.ItemType.ticket.ToString()){
					goItem.SetActive(true);
					
					TBTicket tbTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIndex);
					if( tbTicket != null){
						// Tower-strengthen tickets pass their Value to GetString along with the
						// name code; all other tickets use the name code alone.
						if(tbTicket.Type == (long)Global.TicketType.tower_strengthen){
							lblItemStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode, tbTicket.Value);
						}else{
							lblItemStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode);
						}
					}
				}else if(strItemType == Global.ItemType.boost.ToString()){
					// Boosts show the item group but set no name, so the name label stays empty.
					goItem.SetActive(true);
				}else if(strItemType == Global.ItemType.currency.ToString()){
					goItem.SetActive(true);
					
					TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIndex);
					if( tbCurrency != null ){
						lblItemStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbCurrency.NameCode);
					}
				}				
				
				//------------------------------------------------------------------------------
				// レア反映
				//------------------------------------------------------------------------------
				lblToolRare.text = lblRareStr;
				
				//------------------------------------------------------------------------------
				// 道具名前反映
				//------------------------------------------------------------------------------
				lblToolName.text = lblToolStr;
				
				//------------------------------------------------------------------------------
				// アイテム名前反映
				//------------------------------------------------------------------------------
				lblItemName.text = lblItemStr;
			}
			
			// The store index is stored on the purchase button so that OnBuyStartPackageClick can
			// find it through GetComponentInParent.
			m_uiPurchaseButton.gameObject.AddComponent<StoreShopData>();
			StoreShopData configData = m_uiPurchaseButton.gameObject.GetComponent<StoreShopData>();
			configData.m_storeIdx = m_packageStoreIdx;
			
			// Reposition lays out the newly added children, and ResetPosition moves the scroll
			// view back to its start.
			m_uiStartPackageGrid.Reposition();
			m_uiStartPackagePanel.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	
	public override void DestroyContents()
	{
		Util.CheckToday("today_check_start_package", true);
	}
	
	public void OnCloseStartPackageClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}
	
	public void OnBuyStartPackageClick()
	{
		// UIButton.current is the button NGUI is sending the click for; GetComponentInParent
		// searches it and its ancestors for the StoreShopData added in SetStartPackage.
		StoreShopData startPackageData = UIButton.current.GetComponentInParent<StoreShopData>();
		m_storeShopData = startPackageData;
		
		// If no store data was ever attached, the click does nothing and no purchase starts.
		if (m_storeShopData != null)
		{
			// Input is blocked until CashBuyProductCallBack runs, so the purchase cannot be
			// started twice.
			m_allBlock.gameObject.SetActive(true);
			SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct(m_storeShopData.m_storeIdx, CashBuyProductCallBack);
		}
	}
	
	void CashBuyProductCallBack(bool success, long shopIdx)
	{
		// The blocker is removed on both outcomes; a failed purchase just leaves the popup open
		// with no message.
		m_allBlock.gameObject.SetActive(false);
		
		if(success)
		{
			string strToastMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_ui_buy_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(strToastMessage, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
			// The cash display is refreshed before the popup is removed.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			OnCloseStartPackageClick();
		}
	}
}
