/*
 * Shows the player's crafting materials as a scrollable grid of icons with owned counts, and each
 * entry can open a popup listing maps. Counts come from a list passed in through the Intent under
 * "material_datas". If that key is missing, a MaterialsAll server request is sent and its callback
 * fills the same list. SetMaterial then rebuilds the grid from the material table and matches each
 * row to a count by index. Closing the view returns "check_return", which is true only after a
 * successful server load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Global;

public class UIMyBagMaterialController : ViewController 
{
	public UILabel m_uiTitlelLabel;

	public GameObject m_materialPrefab;
	public UIPanel m_uiMaterialPanel;
	public UIGrid m_uiMaterialGrid;

	/// <summary>
	/// Holds the link data of the last clicked row; it is only passed on to the link popup.
	/// </summary>
	MaterialLinkData m_materialLinkData;

	[SerializeField]
	private List<TBFish> m_MaterialList = new List<TBFish>();
	/// <summary>
	/// Raw server or Intent entries, each expected to hold long "material_idx" and "material_count"
	/// values that SetMaterial casts directly.
	/// </summary>
	private List<IDictionary> m_materialDic = new List<IDictionary>();

	private bool m_isCheckIntentReturn = false;
	void Start () 
	{		
		m_uiTitlelLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_material_01");
	}	

	public override void CreateContents() 
	{
		if(Intent != null)
		{
			if(Intent.ContainsKey("material_datas"))
			{
				m_materialDic = (List<IDictionary>)Intent["material_datas"];
				// Clearing Intent means a later CreateContents call asks the server instead of
				// reusing this list.
				this.Intent = null; 
				SetMaterial();
			}
			else
			{
				Zenderex.Network.Packet.MaterialsAll(SingletonMonoBehaviour<AppController>.Instance.UIdx,
				                                    SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
				                                    gameObject, new GameServer.OnRecvCallBack(materialsAllCallBack));
				return;
			}
		}
		else
		{
			Zenderex.Network.Packet.MaterialsAll(SingletonMonoBehaviour<AppController>.Instance.UIdx,
			                                    SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
			                                    gameObject, new GameServer.OnRecvCallBack(materialsAllCallBack));
			return;
		}
	}	

	void materialsAllCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if(code == (long)NetTable.ResultInfo.success)
		{
			IList materialsDatas = (IList)json["materials"];
			// Clearing first makes a repeated request replace the old counts. Appending would
			// leave stale entries ahead of the new ones, and the first-match lookup in SetMaterial
			// would pick the stale ones.
			m_materialDic.Clear();
			for(int i=0; i < materialsDatas.Count; i++)
			{
				IDictionary material = (IDictionary)materialsDatas[i];
				m_materialDic.Add(material);
			}
			SetMaterial();
			m_isCheckIntentReturn = true;
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	public override void DestroyContents() 
	{
		Dictionary<string, object> intent = new Dictionary<string, object>();	
		intent.Add("check_return" ,m_isCheckIntentReturn);
		this.IntentReturn = intent;
	}
	
	void SetMaterial()
	{
		// Old rows are destroyed so a rebuild does not stack a second copy of every item.
		Util.DestroyChildAll(m_uiMaterialGrid.transform);

		m_MaterialList = SingletonMonoBehaviour<TableManager>.Instance.GetMaterialList();
				
		if (m_MaterialList.Count > 0)
		{
			for (int i = 0; i < m_MaterialList.Count; ++i)
			{
				GameObject materialItems = NGUITools.AddChild(m_uiMaterialGrid.gameObject, m_materialPrefab);
				UITexture materialTexture = Util.GetComponentInChildren<UITexture>(materialItems, "Texture(Image)");
				UILabel materialName = Util.GetComponentInChildren<UILabel>(materialItems, "Label(Name)");
				UILabel materialCount = Util.GetComponentInChildren<UILabel>(materialItems, "Label(Count)");
				UIButton materialButton = materialItems.GetComponent<UIButton>();	
				
				materialName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(m_MaterialList[i].NameCode);   						
				materialTexture.mainTexture = Resources.Load("Icon/Fish/" + m_MaterialList[i].UnityFile) as Texture2D;
				// A material with no matching entry keeps "x 0". The search below is linear and
				// stops at the first match. For example, table Idx 12 with an entry {material_idx
				// 12, material_count 3} shows "x 3".
				materialCount.text = "x 0";

				long materialsFishIdx = m_MaterialList[i].Idx;

				if(m_materialDic.Count > 0)
				{
					for(int j=0; j < m_materialDic.Count; j++)
					{
						IDictionary materialInfo = m_materialDic[j];
						long materialIdx = (long)materialInfo["material_idx"];
						// Despite its name, this holds the owned count, not a price.
						long materialTotalPrice = (long)materialInfo["material_count"];  											

						if(materialIdx == materialsFishIdx)
						{
							materialCount.text = "x " + materialTotalPrice.ToString();
							break;
						}
					}
				}

				// The click handler finds the row through UIButton.current, so each row carries
				// its own MaterialLinkData holding the table index.
				EventDelegate.Add(materialButton.onClick, OnMaterialMapLinkClick);
				materialItems.AddComponent<MaterialLinkData>();
				MaterialLinkData materialData = materialItems.GetComponent<MaterialLinkData>();	
				materialData.m_materialIdx = materialsFishIdx;  				
			}
			// Grid layout, scroll reset and panel refresh run only when at least one row was
			// created.
			m_uiMaterialGrid.Reposition();
			m_uiMaterialPanel.GetComponent<UIScrollView>().ResetPosition();
			m_uiMaterialPanel.Refresh();
		}	
	}

	public void OnMaterialCloseClick ()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnMaterialMapLinkClick()
	{
		MaterialLinkData materialData = UIButton.current.GetComponent<MaterialLinkData>();
		m_materialLinkData = materialData;

		if(m_materialLinkData != null)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("material_link_datas", m_materialLinkData);
			ViewController popup = SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBagMaterialLinkPopup)", data, null);
		}
	}	

	public void OnBuyMaterialClick()
	{
		// Opens the shop and calls its OnShopTicketItemClick handler right away.
		UIItemShopController popup = SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", null, null) as UIItemShopController;		
		popup.OnShopTicketItemClick();	
	}
}
