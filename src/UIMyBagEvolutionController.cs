/*
 * Drives the evolution screen for a rod or reel from the bag: the opener passes the item's detail
 * data in the intent, CreateContents asks the server for the player's materials, and
 * MaterialsCallBack stores them before SetEvolutionItem draws either the current-to-next
 * comparison with material slots or a maximum-level view. Whether an item can still evolve is
 * decided each time by the same table chain: the enchant row for m_idx, then its
 * evolution-material row, then NextIdx above zero. Pressing OK repeats that check and sends the
 * evolution request. On success the stored detail data is advanced to the next enchant row and
 * re-synced if equipped, and coShowEvolutionEffect plays effects before calling CreateContents
 * again to refetch and redraw. A shared flag, m_isCheckCreateContents, lets popups and message
 * boxes suppress the next refresh once, and the detail data is handed back through IntentReturn
 * when the view is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UIMyBagEvolutionController : ViewController
{
    /// <summary>
    /// The item under evolution. Its m_type string is compared against the rod and reel enum names
    /// to pick the table branch. m_idx is the enchant table key, moved to NextIdx after a
    /// successful evolution, and m_userItemIdx identifies the item in both server requests.
    /// </summary>
    [SerializeField]
    UIMyBagDetailData m_bagDetailData;

    //-----------------------------------------------------------------------------

    public GameObject m_uiBlock;

    /// <summary>
    /// Server 'item' entry from the materials response. SetMaterialItem reads its 'count' as the
    /// player's holding of the item-type material and treats an empty dictionary as zero held.
    /// </summary>
    IDictionary m_materialItemDic;
    /// <summary>
    /// Left panel for the current item and right panel for the next one. Each must contain
    /// Label(Name), Texture(Icon) and Label(Rare) children, which are looked up by name on every
    /// redraw.
    /// </summary>
    public GameObject m_uiRootItemCur;
    public GameObject m_uiRootItemNext;
    /// <summary>
    /// Stat rows by position: slot 0 shows damage, slot 1 durability, and slot i + 2 the i-th
    /// option of the enchant row. The list therefore needs at least two more entries than the
    /// longest option list drawn.
    /// </summary>
    public List<GameObject> m_uiRootStats = new List<GameObject>();
    /// <summary>
    /// Single slot for the non-fish material, whose type, index and count come from the evolution
    /// row's MaterialItemList. Clicking it opens the shop only when that type is ticket.
    /// </summary>
    public GameObject m_uiRootMaterialItem;
    /// <summary>
    /// Fish material slots. SetMaterial fills slot i from MaterialList[i], so the evolution row's
    /// list must hold at least as many entries as this list.
    /// </summary>
    public List<GameObject> m_uiRootMaterials = new List<GameObject>();

    /// <summary>
    /// Both labels get their text once in Start. Only m_uiInfo02 is toggled afterwards:
    /// NotEvolutionUpdateView shows it and EvolutionUpdateView hides it.
    /// </summary>
    public UILabel m_uiInfo01;
    public UILabel m_uiInfo02;
    public UILabel m_uiTitle;
    public UILabel m_uiMaterialBag;
    public UILabel m_uiEvolution;

    /// <summary>
    /// Player's material holdings copied from the server 'materials' list, each entry keyed by
    /// material_idx and material_count. It is rebuilt on every materials response and also passed
    /// to the material bag popup.
    /// </summary>
    List<IDictionary> m_MaterialDatas = new List<IDictionary>();

    /// <summary>
    /// Link component of the slot clicked last, captured from UIButton.current by the two
    /// direct-click handlers.
    /// </summary>
    MaterialLinkData m_materialLinkData;

    /// <summary>
    /// Full-screen cover raised for the length of the evolution effect.
    /// </summary>
    public GameObject m_allBlock;
    public GameObject m_evolutionItemMaterialEffect;
    public GameObject m_evolutionItemSuccessEffect;
    public GameObject m_evolutionMaterialEffectPosition;
    public GameObject m_evolutionSuccessEffectPosition;
    public GameObject m_evolutionSuccessEffectNextPosition;
    /// <summary>
    /// True only while coShowEvolutionEffect runs. It stops CreateContents, which the coroutine
    /// calls midway, from lowering m_allBlock before the effect ends.
    /// </summary>
    bool m_isCheckEffect;

    /// <summary>
    /// Assigned only in DestroyContents, always to true, and sent back under 'check_return'.
    /// </summary>
    bool m_isCheckIntentReturn;

    /// <summary>
    /// One-shot refresh gate. Message box OK handlers set it to false, and the material bag popup's
    /// return can also set it to false. The next CreateContents call then skips the server request
    /// and sets the gate back to true, so one refresh is skipped for each false.
    /// </summary>
    public bool m_isCheckCreateContents = true;
    /// <summary>
    /// Fills the static labels from the string table and hides the max-level notice until
    /// NotEvolutionUpdateView decides to show it.
    /// </summary>
    private void Start()
    {
        m_uiTitle.text = TableManager.Instance.GetString("mybag_item_common_button_03");// "진화";
        m_uiMaterialBag.text = TableManager.Instance.GetString("mybag_evolutionbag_01");// "진화재료가방";
        m_uiEvolution.text = TableManager.Instance.GetString("mybag_item_common_button_03");// "진화";
        m_uiInfo01.text = TableManager.Instance.GetString("mybag_item_evolution_01");// "진화에 필요한 재료가\n부족합니다!"
        m_uiInfo02.text = TableManager.Instance.GetString("mybag_item_popup_05");// "현재 장비는 최대 강화 상태입니다."
        m_uiInfo02.gameObject.SetActive(false);
    }

    /// <summary>
    /// Result handler for the material bag popup opened by OnMaterialBagClick. A null result, or
    /// one without 'check_return', leaves the gate as it was; otherwise the returned bool becomes
    /// the gate value for the next CreateContents call.
    /// </summary>
    private void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        // 데이터 리턴받기
        if (dic != null)
        {
            if (dic.ContainsKey("check_return") == true)
            {
                m_isCheckCreateContents = (bool)dic["check_return"];
            }
        }
    }

    /// <summary>
    /// Rebuilds the view in three steps: reset the blockers, take the detail data from the intent
    /// if one was passed, then, unless the refresh gate is closed, request the player's materials
    /// for this item. Drawing happens later, in MaterialsCallBack.
    /// </summary>
    public override void CreateContents()
    {
        // While the effect coroutine runs it owns m_allBlock, so the cover is lowered here only
        // when no effect is playing.
        if (m_isCheckEffect == false)
        {
            m_allBlock.SetActive(false);
        }
        // Re-enables m_uiBlock, which OnMaterialTicketDirectClick switches off before opening the
        // shop.
        m_uiBlock.SetActive(true);

        if (Intent != null)
        {
            if (Intent.ContainsKey("detail_data") == true)
            {
                m_bagDetailData = (UIMyBagDetailData)Intent["detail_data"];
                // Clearing the intent makes later calls, including the one from
                // coShowEvolutionEffect, keep the m_bagDetailData that ItemEvolutionCallBack has
                // advanced instead of reading the intent entry again.
                Intent = null;
            }   
        }

        // Consumes a closed gate: this one refresh is skipped, and the gate reopens for the next
        // call.
        if (m_isCheckCreateContents == false)
        {
            m_isCheckCreateContents = true;
            return;
        }

        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        long userItemIdx = m_bagDetailData.m_userItemIdx;
        // The response arrives in MaterialsCallBack. m_userItemIdx names the item whose materials
        // are requested.
        Packet.Materials(uIdx, admitCode, userItemIdx, gameObject, MaterialsCallBack);
    }

    /// <summary>
    /// Handles the materials response. On success it keeps the 'item' entry for SetMaterialItem and
    /// replaces m_MaterialDatas with the 'materials' list, clearing it first so an empty list
    /// leaves no stale holdings. It then redraws through SetEvolutionItem. Any other code goes to
    /// the default error handler and nothing is redrawn.
    /// </summary>
    private void MaterialsCallBack(IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            m_materialItemDic = (IDictionary)json["item"];

            IList materials = (IList)json["materials"];
            m_MaterialDatas.Clear();
            for (int i = 0; i < materials.Count; i++)
            {
                IDictionary data = (IDictionary)materials[i];
                m_MaterialDatas.Add(data);
            }

            SetEvolutionItem();
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Chooses the view from the evolution table. A row whose NextIdx is above zero gets the
    /// comparison view, and a row with NextIdx of zero or less gets the max-level view. If the type
    /// is neither rod nor reel, or the enchant or evolution row is missing, neither view is drawn
    /// and the panels keep their previous content.
    /// </summary>
    private void SetEvolutionItem()
    {
        if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
            if (rodEnchant != null)
            {
                // The evolution row is keyed by item type plus the enchant row's own Idx.
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, rodEnchant.Idx);
                if (tBEvolutionMaterial != null)
                {
                    if (tBEvolutionMaterial.NextIdx > 0)
                    {
                        EvolutionUpdateView();
                    }
                    else
                    {
                        NotEvolutionUpdateView();
                    }
                }
            }
        }
        else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
        {
            TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
            if (reelEnchant != null)
            {
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, reelEnchant.Idx);
                if (tBEvolutionMaterial != null)
                {
                    if (tBEvolutionMaterial.NextIdx > 0)
                    {
                        EvolutionUpdateView();
                    }
                    else
                    {
                        NotEvolutionUpdateView();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the detail data back to the opener through IntentReturn under 'evoluton_data',
    /// together with 'check_return' set to true. After an evolution the returned data carries the
    /// new m_idx, level and durability.
    /// </summary>
    public override void DestroyContents()
    {
        m_isCheckIntentReturn = true;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("check_return", m_isCheckIntentReturn);
        dic.Add("evoluton_data", m_bagDetailData);

        IntentReturn = dic;
    }

    //----------------------------------------------------------------------------- Button Event

    public void OnCancelClick()
    {
        ViewControllerManager.Instance.RemoveViewController(this);
    }

    /// <summary>
    /// Re-runs the SetEvolutionItem table check before sending anything, so an item with no next
    /// enchant row never produces an evolution request. A missing row anywhere along the chain also
    /// counts as not evolvable.
    /// </summary>
    public void OnEvolutonOKClick()
    {
        bool isEvolutionMaterial = false;
        if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
            if (rodEnchant != null)
            {
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, rodEnchant.Idx);
                if (tBEvolutionMaterial != null)
                {
                    if (tBEvolutionMaterial.NextIdx > 0)
                    {
                        isEvolutionMaterial = true;
                    }
                }
            }
        }
        else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
        {
            TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
            if (reelEnchant != null)
            {
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, reelEnchant.Idx);
                if (tBEvolutionMaterial != null)
                {
                    if (tBEvolutionMaterial.NextIdx > 0)
                    {
                        isEvolutionMaterial = true;
                    }
                }
            }
        }

        // Evolvable: the server performs the evolution and ItemEvolutionCallBack updates the local
        // data.
        if (isEvolutionMaterial == true)
        {
            long uIdx = AppController.Instance.UIdx;
            string admitCode = AppController.Instance.AdmitCode;
            long userItemIdx = m_bagDetailData.m_userItemIdx;
            Packet.ItemEvolution(uIdx, admitCode, userItemIdx, gameObject, ItemEvolutionCallBack);
        }
        else
        {
            // Not evolvable: show the max-level message, and on OK close the refresh gate so the
            // next CreateContents call does not refetch.
            UIMessageBoxController.DelegateOk onOk = () =>
            {
                m_isCheckCreateContents = false;
            };

            string title = TableManager.Instance.GetString("mybag_item_common_button_03");
            string message = TableManager.Instance.GetString("mybag_item_popup_05");
            ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, onOk);
        }
    }

    /// <summary>
    /// Opens the material bag popup with the current holdings list; the popup's result arrives in
    /// CheckPopupCallBack.
    /// </summary>
    public void OnMaterialBagClick()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("material_datas", m_MaterialDatas);

        ViewControllerManager.Instance.CreateViewController("Panel(UIMyBagMaterial)", dic, new OnIntentCallBack(CheckPopupCallBack));
    }

    public void OnBuyMaterialClick()
    {
        UIItemShopController popup = ViewControllerManager.Instance.CreateViewController("Panel(UIShop)", null) as UIItemShopController;
        popup.OnShopTicketItemClick();
    }

    /// <summary>
    /// Click handler that SetMaterial adds to each fish material slot. UIButton.current is the NGUI
    /// button that fired the click, so the link data comes from that slot. A slot without the
    /// component, or with m_materialIdx of zero, opens nothing.
    /// </summary>
    public void OnMaterialMapLinkDirectClick()
    {
        MaterialLinkData materialLinkData = UIButton.current.GetComponent<MaterialLinkData>();
        m_materialLinkData = materialLinkData;
        if (m_materialLinkData != null)
        {
            if (m_materialLinkData.m_materialIdx != 0)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("material_link_datas", m_materialLinkData);
                ViewControllerManager.Instance.CreateViewController("Panel(UIMyBagMaterialLinkPopup)", dic);
            }
        }
    }

    /// <summary>
    /// Click handler that SetMaterialItem adds to the item material slot. Only a slot whose
    /// m_materialType equals the ticket type name opens the shop, passing ticket as 'item_states'.
    /// Other types and empty types do nothing.
    /// </summary>
    public void OnMaterialTicketDirectClick()
    {
        MaterialLinkData materialLinkData = UIButton.current.GetComponent<MaterialLinkData>();
        m_materialLinkData = materialLinkData;
        if (m_materialLinkData != null)
        {
            if (string.IsNullOrEmpty(m_materialLinkData.m_materialType) == false)
            {
                if (m_materialLinkData.m_materialType == Global.ItemType.ticket.ToString())
                {
                    // m_uiBlock stays hidden while the shop is open; CreateContents turns it back
                    // on.
                    m_uiBlock.SetActive(false);

                    Dictionary<string, object> itemShopStates = new Dictionary<string, object>();
                    itemShopStates.Add("item_states", Global.ItemType.ticket);
                    ViewControllerManager.Instance.CreateViewController("Panel(UIShop)", itemShopStates);
                }
            }
        }
    }

    //-----------------------------------------------------------------------------

    private void ItemEvolutionCallBack(IDictionary json)
    {
        // Handles the evolution response. On success the local detail data is moved to the next
        // enchant row before the effect starts, because the refresh inside coShowEvolutionEffect
        // draws from m_bagDetailData. The two known failure codes show their own message boxes,
        // whose OK closes the refresh gate. Any other code goes to the default handler.
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
            {
                TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
                if (rodEnchant != null)
                {
                    TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, rodEnchant.Idx);
                    if (tBEvolutionMaterial != null)
                    {
                        if (tBEvolutionMaterial.NextIdx > 0)
                        {
                            // Example: if the evolution row for the current enchant has NextIdx
                            // 1042, m_idx becomes 1042 and the following lookups read level and
                            // durability from enchant row 1042.
                            m_bagDetailData.m_idx = tBEvolutionMaterial.NextIdx;

                            // 낚시대 레벨, 내구도 갱신
                            TBRodEnchant afterRodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
                            // If the new enchant row is missing, m_idx still advances but level
                            // and durability keep their old values.
                            if (afterRodEnchant != null)
                            {
                                m_bagDetailData.m_level = (int)afterRodEnchant.Level;
                                // Durability is reset to the new row's Durability value, not
                                // carried over from the old item.
                                m_bagDetailData.m_count = afterRodEnchant.Durability;
                            }

                            // 낚시대 장착되어 있다면 서버에 동기화하고 로컬에 저장
                            if (m_bagDetailData.m_equipped == "y")
                            {
                                // The equip update receives the already advanced index and
                                // durability, so it matches the new row. m_equipped must be the
                                // literal "y" for this branch to run.
                                long userItemIdx = m_bagDetailData.m_userItemIdx;
                                long itemIdx = m_bagDetailData.m_idx;
                                long durability = m_bagDetailData.m_count;
                                string itemType = m_bagDetailData.m_type;
                                AppController.Instance.SetEquipItem(userItemIdx, itemIdx, durability, itemType);
                            }
                        }
                    }
                }
            }
            else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
            {
                // Same steps as the rod branch, using the reel enchant table.
                TBReelEnchant rodEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
                if (rodEnchant != null)
                {
                    TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, rodEnchant.Idx);
                    if (tBEvolutionMaterial != null)
                    {
                        if (tBEvolutionMaterial.NextIdx > 0)
                        {
                            m_bagDetailData.m_idx = tBEvolutionMaterial.NextIdx;

                            // 릴 레벨, 내구도 갱신
                            TBReelEnchant afterReelEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
                            if (afterReelEnchant != null)
                            {
                                m_bagDetailData.m_level = (int)afterReelEnchant.Level;
                                m_bagDetailData.m_count = afterReelEnchant.Durability;
                            }

                            // 릴 장착되어 있다면 서버에 동기화하고 로컬에 저장
                            if (m_bagDetailData.m_equipped == "y")
                            {
                                long userItemIdx = m_bagDetailData.m_userItemIdx;
                                long itemIdx = m_bagDetailData.m_idx;
                                long durability = m_bagDetailData.m_count;
                                string itemType = m_bagDetailData.m_type;
                                AppController.Instance.SetEquipItem(userItemIdx, itemIdx, durability, itemType);
                            }
                        }
                    }
                }
            }
            
            // The effect runs only after the data update, and it also performs the refresh that
            // redraws the view for the new row.
            StartCoroutine(coShowEvolutionEffect());
        }
        else if (code == (long)eServerError.ERR_USER_MATERIAL_NOT_ENOUGH)
        {
            // Not enough materials: the message uses a dedicated panel prefab, and OK closes the
            // refresh gate.
            UIMessageBoxController.DelegateOk onOk = () =>
            {
                m_isCheckCreateContents = false;
            };

            string title = TableManager.Instance.GetString("ingame_ui_ready_05");
            string message = TableManager.Instance.GetString("server_error_2020");
            ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, onOk, null, Global.MessageBoxType.message_default, 0, 0, "Panel(EvolutionMaterialMessageBox)");
        }
        else if (code == (long)eServerError.ERR_CAN_NOT_EVOLVE_ITEM)
        {
            // Server refused the evolution: default message box, with the same gate handling on
            // OK.
            UIMessageBoxController.DelegateOk onOk = () =>
            {
                m_isCheckCreateContents = false;
            };

            string title = TableManager.Instance.GetString("ingame_ui_ready_05");
            string message = TableManager.Instance.GetString("server_error_2074");
            ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, onOk);
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Draws the comparison view. Every stat row is hidden first and only rows that receive data
    /// are shown again, so rows beyond the current option count stay hidden. Material slots are
    /// shown and filled by SetMaterialItem and SetMaterial. Nothing on the panels changes unless
    /// the current and next enchant rows and their rod or reel rows are all found.
    /// </summary>
    private void EvolutionUpdateView()
    {
        m_uiInfo02.gameObject.SetActive(false);

        for (int i = 0; i < m_uiRootStats.Count; ++i)
        {
            m_uiRootStats[i].SetActive(false);
        }

        for (int i = 0; i < m_uiRootMaterials.Count; ++i)
        {
            m_uiRootMaterials[i].SetActive(true);
        }

        m_uiRootMaterialItem.SetActive(true);

        // Child widgets are found by name under each panel, so the prefab's child names must match
        // these strings.
        UILabel nameCur = Util.GetComponentInChildren<UILabel>(m_uiRootItemCur, "Label(Name)");
        UITexture iconCur = Util.GetComponentInChildren<UITexture>(m_uiRootItemCur, "Texture(Icon)");
        UILabel rareCur = Util.GetComponentInChildren<UILabel>(m_uiRootItemCur, "Label(Rare)");

        UILabel nameNext = Util.GetComponentInChildren<UILabel>(m_uiRootItemNext, "Label(Name)");
        UITexture iconNext = Util.GetComponentInChildren<UITexture>(m_uiRootItemNext, "Texture(Icon)");
        UILabel rareNext = Util.GetComponentInChildren<UILabel>(m_uiRootItemNext, "Label(Rare)");

        if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant curRodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
            TBRodEnchant nextRodEnchant = null;

            if(curRodEnchant != null)
            {
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, curRodEnchant.Idx);
                if (tBEvolutionMaterial.NextIdx > 0)
                {
                    // The next enchant row is the one the evolution table points to, which is the
                    // same row ItemEvolutionCallBack moves m_idx to.
                    nextRodEnchant = TableManager.Instance.GetRodEnchant(tBEvolutionMaterial.NextIdx);
                }
            }

            TBRod curRod = TableManager.Instance.GetRod(curRodEnchant.RodIdx);
            TBRod nextRod = null;

            if (nextRodEnchant != null)
            {
                nextRod = TableManager.Instance.GetRod(nextRodEnchant.RodIdx);
            }

            // Shared prefix placed before every current-value stat label.
            string prefix = TableManager.Instance.GetString("mybag_item_popup_09");

            if (curRod != null && nextRod != null && curRodEnchant != null && nextRodEnchant != null)
            {
                // Name format: for enchant level 3 the label reads "+3 " followed by the localized
                // rod name.
                nameCur.text = "+" + curRodEnchant.Level + " " + TableManager.Instance.GetString(curRod.NameCode);
                // Icons are looked up by item type and enchant index: the current m_idx here, and
                // the next row's Idx for the right panel.
                iconCur.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                rareCur.text = Util.GetRare((int)curRod.Rare);

                nameNext.text = "+" + nextRodEnchant.Level + " " + TableManager.Instance.GetString(nextRod.NameCode);
                iconNext.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, nextRodEnchant.Idx);
                rareNext.text = Util.GetRare((int)nextRod.Rare);

                if (m_uiRootStats[0] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[0], "Sprite(Arrow)");

                    // The current side gets the prefix, stat name and value; the next side gets
                    // only the bare next value, with the arrow shown between them.
                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_03") + " : " + curRodEnchant.Damage;
                    nextLabel.text = nextRodEnchant.Damage.ToString();
                    nextSprite.gameObject.SetActive(true);
                    m_uiRootStats[0].SetActive(true);
                }

                if (m_uiRootStats[1] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[1], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_02") + " : " + curRodEnchant.Durability;
                    nextLabel.text = nextRodEnchant.Durability.ToString();
                    nextSprite.gameObject.SetActive(true);
                    m_uiRootStats[1].SetActive(true);
                }

                // Option rows start at stats slot 2. The next side reads the same position in the
                // next row's option list, so the two lists are matched by index and the next list
                // must be at least as long as the current one.
                for (int i = 0; i < curRodEnchant.OptionExplainList.Count; ++i)
                {
                    List<TBRodEnchant.OptionExplain> optionExplainList = curRodEnchant.OptionExplainList;
                    GameObject statsRoot = m_uiRootStats[i + 2];

                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(statsRoot, "Sprite(Arrow)");

                    curLabel.text = prefix + " " + optionExplainList[i].ExplainFullString;
                    nextLabel.text = nextRodEnchant.OptionExplainList[i].percent;
                    nextSprite.gameObject.SetActive(true);
                    statsRoot.SetActive(true);
                }

                // Material slots are filled from the current row's evolution entry, which is the
                // cost of moving to the next row.
                SetMaterialItem(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                SetMaterial(m_bagDetailData.m_type, m_bagDetailData.m_idx);
            }
        }
        else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
        {
            // Mirrors the rod branch, using the reel tables.
            TBReelEnchant curReelEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
            TBReelEnchant nextReelEnchant = null;

            if (curReelEnchant != null)
            {
                TBEvolutionMaterial tBEvolutionMaterial = TableManager.Instance.GetEvolutionMaterial(m_bagDetailData.m_type, curReelEnchant.Idx);
                if (tBEvolutionMaterial.NextIdx > 0)
                {
                    nextReelEnchant = TableManager.Instance.GetReelEnchant(tBEvolutionMaterial.NextIdx);
                }
            }

            TBReel curReel = TableManager.Instance.GetReel(curReelEnchant.ReelIdx);
            TBReel nextReel = null;

            if (nextReelEnchant != null)
            {
                nextReel = TableManager.Instance.GetReel(nextReelEnchant.ReelIdx);
            }

            string prefix = TableManager.Instance.GetString("mybag_item_popup_09");

            if (curReel != null && nextReel != null && curReelEnchant != null && nextReelEnchant != null)
            {
                nameCur.text = "+" + curReelEnchant.Level + " " + TableManager.Instance.GetString(curReel.NameCode);
                iconCur.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                rareCur.text = Util.GetRare((int)curReel.Rare);

                nameNext.text = "+" + nextReelEnchant.Level + " " + TableManager.Instance.GetString(nextReel.NameCode);
                iconNext.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, nextReelEnchant.Idx);
                rareNext.text = Util.GetRare((int)nextReel.Rare);

                if (m_uiRootStats[0] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[0], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_03") + " : " + curReelEnchant.Damage;
                    nextLabel.text = nextReelEnchant.Damage.ToString();
                    nextSprite.gameObject.SetActive(true);
                    m_uiRootStats[0].SetActive(true);
                }

                if (m_uiRootStats[1] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[1], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_02") + " : " + curReelEnchant.Durability;
                    nextLabel.text = nextReelEnchant.Durability.ToString();
                    nextSprite.gameObject.SetActive(true);
                    m_uiRootStats[1].SetActive(true);
                }

                for (int i = 0; i < curReelEnchant.OptionExplainList.Count; ++i)
                {
                    List<TBReelEnchant.OptionExplain> optionExplainList = curReelEnchant.OptionExplainList;
                    GameObject statsRoot = m_uiRootStats[i + 2];

                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(statsRoot, "Sprite(Arrow)");

                    curLabel.text = prefix + " " + optionExplainList[i].ExplainFullString;
                    nextLabel.text = nextReelEnchant.OptionExplainList[i].percent;
                    nextSprite.gameObject.SetActive(true);
                    statsRoot.SetActive(true);
                }

                SetMaterialItem(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                SetMaterial(m_bagDetailData.m_type, m_bagDetailData.m_idx);
            }
        }
    }

    /// <summary>
    /// Draws the max-level view. The notice is shown, the material slots and item material slot are
    /// hidden, and the next panel is blanked. Stat rows show current values only, with empty next
    /// labels and hidden arrows.
    /// </summary>
    private void NotEvolutionUpdateView()
    {
        m_uiInfo02.gameObject.SetActive(true);

        for (int i = 0; i < m_uiRootStats.Count; ++i)
        {
            m_uiRootStats[i].SetActive(false);
        }

        for (int i = 0; i < m_uiRootMaterials.Count; ++i)
        {
            m_uiRootMaterials[i].SetActive(false);
        }

        m_uiRootMaterialItem.SetActive(false);

        UILabel nameCur = Util.GetComponentInChildren<UILabel>(m_uiRootItemCur, "Label(Name)");
        UITexture iconCur = Util.GetComponentInChildren<UITexture>(m_uiRootItemCur, "Texture(Icon)");
        UILabel rareCur = Util.GetComponentInChildren<UILabel>(m_uiRootItemCur, "Label(Rare)");

        UILabel nameNext = Util.GetComponentInChildren<UILabel>(m_uiRootItemNext, "Label(Name)");
        UITexture iconNext = Util.GetComponentInChildren<UITexture>(m_uiRootItemNext, "Texture(Icon)");
        UILabel rareNext = Util.GetComponentInChildren<UILabel>(m_uiRootItemNext, "Label(Rare)");

        // Clearing the next panel removes whatever the comparison view drew there earlier.
        nameNext.text = string.Empty;
        iconNext.mainTexture = null;
        rareNext.text = string.Empty;

        if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(m_bagDetailData.m_idx);
            TBRod rod = TableManager.Instance.GetRod(rodEnchant.RodIdx);
            string prefix = TableManager.Instance.GetString("mybag_item_popup_09");

            // If the rod row is missing, the current panel keeps its previous content while the
            // next panel stays blank.
            if (rod != null && rodEnchant != null)
            {
                nameCur.text = "+" + rodEnchant.Level + " " + TableManager.Instance.GetString(rod.NameCode);
                iconCur.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                rareCur.text = Util.GetRare((int)rod.Rare);

                if (m_uiRootStats[0] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[0], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_03") + " : " + rodEnchant.Damage;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    m_uiRootStats[0].SetActive(true);
                }

                if (m_uiRootStats[1] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[1], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_02") + " : " + rodEnchant.Durability;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    m_uiRootStats[1].SetActive(true);
                }

                // Same slot layout as the comparison view: options go from slot 2 onward.
                for (int i = 0; i < rodEnchant.OptionExplainList.Count; ++i)
                {
                    List<TBRodEnchant.OptionExplain> optionExplainList = rodEnchant.OptionExplainList;
                    GameObject statsRoot = m_uiRootStats[i + 2];

                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(statsRoot, "Sprite(Arrow)");

                    curLabel.text = prefix + " " + optionExplainList[i].ExplainFullString;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    statsRoot.SetActive(true);
                }
            }
        }
        else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
        {
            TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(m_bagDetailData.m_idx);
            TBReel reel = TableManager.Instance.GetReel(reelEnchant.ReelIdx);
            string prefix = TableManager.Instance.GetString("mybag_item_popup_09");

            if (reel != null && reelEnchant != null)
            {
                nameCur.text = "+" + reelEnchant.Level + " " + TableManager.Instance.GetString(reel.NameCode);
                iconCur.mainTexture = ResourceManager.Instance.LoadItemIcon(m_bagDetailData.m_type, m_bagDetailData.m_idx);
                rareCur.text = Util.GetRare((int)reel.Rare);

                if (m_uiRootStats[0] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[0], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_03") + " : " + reelEnchant.Damage;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    m_uiRootStats[0].SetActive(true);
                }

                if (m_uiRootStats[1] != null)
                {
                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(m_uiRootStats[1], "Sprite(Arrow)");

                    curLabel.text = prefix + " " + TableManager.Instance.GetString("mybag_item_common_des_02") + " : " + reelEnchant.Durability;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    m_uiRootStats[1].SetActive(true);
                }

                for (int i = 0; i < reelEnchant.OptionExplainList.Count; ++i)
                {
                    List<TBReelEnchant.OptionExplain> optionExplainList = reelEnchant.OptionExplainList;
                    GameObject statsRoot = m_uiRootStats[i + 2];

                    UILabel curLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Cur)");
                    UILabel nextLabel = Util.GetComponentInChildren<UILabel>(statsRoot, "Label(Next)");
                    UISprite nextSprite = Util.GetComponentInChildren<UISprite>(statsRoot, "Sprite(Arrow)");

                    curLabel.text = prefix + " " + optionExplainList[i].ExplainFullString;
                    nextLabel.text = string.Empty;
                    nextSprite.gameObject.SetActive(false);
                    statsRoot.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the fish material slots from the evolution row for itemType and itemIdx. Each slot
    /// starts disabled and is enabled only when its entry has a positive index and a positive
    /// count; other entries blank the slot. A missing evolution row leaves every slot untouched.
    /// </summary>
    private void SetMaterial(string itemType, long itemIdx)
    {
        TBEvolutionMaterial materialList = TableManager.Instance.GetEvolutionMaterial(itemType, itemIdx);
        if (materialList != null)
        {
            for (int i = 0; i < m_uiRootMaterials.Count; ++i)
            {
                long materialIdx = materialList.MaterialList[i].MaterialIdx;
                long materialCount = materialList.MaterialList[i].MaterialCount;
                long serverMaterialCount = 0;

                UITexture icon = Util.GetComponentInChildren<UITexture>(m_uiRootMaterials[i], "Texture(Image)");
                UILabel name = Util.GetComponentInChildren<UILabel>(m_uiRootMaterials[i], "Label(Name)");
                UILabel count = Util.GetComponentInChildren<UILabel>(m_uiRootMaterials[i], "Label(Count)");
                // Each slot must carry both a UIButton and a MaterialLinkData component.
                UIButton outButton = m_uiRootMaterials[i].GetComponent<UIButton>();
                MaterialLinkData outMaterialLinkData = m_uiRootMaterials[i].GetComponent<MaterialLinkData>();

                outButton.isEnabled = false;

                if (materialIdx > 0 && materialCount > 0)
                {
                    outButton.isEnabled = true;
                    // The material index is stored on the slot so OnMaterialMapLinkDirectClick can
                    // read it back from the clicked button.
                    outMaterialLinkData.m_materialIdx = materialIdx;
                    EventDelegate.Add(outButton.onClick, OnMaterialMapLinkDirectClick);

                    TBFish fish = TableManager.Instance.GetFish(materialIdx);
                    // The material index serves as the fish key for both the icon and the name.
                    Texture2D fishMappingIcon = ResourceManager.Instance.LoadFishUIIcon(materialIdx);
                    icon.mainTexture = fishMappingIcon;
                    // Without a fish row the icon is still set, but the name label keeps its
                    // previous text.
                    if (fish != null)
                    {
                        name.text = TableManager.Instance.GetString(fish.NameCode);
                    }

                    // The held count comes from the server list. A non-matching entry writes a
                    // zero count; a later match overwrites it and stops the scan. Example:
                    // material 9 needs 5, and the list is (7, 3) then (9, 8). The scan first
                    // writes "0 / 5", then "8 / 5" with the enough prefix.
                    if (m_MaterialDatas.Count > 0)
                    {
                        for (int j = 0; j < m_MaterialDatas.Count; ++j)
                        {
                            IDictionary data = m_MaterialDatas[j];
                            long serverItemIdx = (long)data["material_idx"];
                            long serverItemCount = (long)data["material_count"];

                            if (serverItemIdx == materialIdx)
                            {
                                serverMaterialCount = serverItemCount;

                                string countString = serverMaterialCount.ToString() + " / " + materialCount.ToString();

                                // The NGUI color prefix marks the count: one color when the held
                                // amount is below the requirement, another when it is met or
                                // exceeded. For example, 5 held against 5 needed counts as met.
                                if (serverMaterialCount < materialCount)
                                {
                                    countString = "[FF5F5FFF]" + countString;
                                }
                                else
                                {
                                    countString = "[FFFFFFFF]" + countString;
                                }

                                count.text = countString;
                                break;
                            }
                            else
                            {
                                count.text = "[FF5F5FFF]" + 0 + " / " + materialCount.ToString();
                            }
                        }
                    }
                    else
                    {
                        // An empty holdings list shows zero held.
                        count.text = "[FF5F5FFF]" + 0 + " / " + materialCount.ToString();
                    }
                }
                else
                {
                    icon.mainTexture = null;
                    name.text = string.Empty;
                    count.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Fills the single item material slot from the same evolution row. The slot is disabled and
    /// blanked first. A row without a positive index, a positive count and a non-empty type
    /// therefore shows an empty, unclickable slot.
    /// </summary>
    private void SetMaterialItem(string itemType, long itemIdx)
    {
        TBEvolutionMaterial materialList = TableManager.Instance.GetEvolutionMaterial(itemType, itemIdx);
        if (materialList != null)
        {
            string materialItemType = materialList.MaterialItemList.MaterialItemType;
            long materialItemIdx = materialList.MaterialItemList.MaterialItemIdx;
            long materialItemCount = materialList.MaterialItemList.MaterialItemCount;

            UITexture icon = Util.GetComponentInChildren<UITexture>(m_uiRootMaterialItem, "Texture(Image)");
            UILabel name = Util.GetComponentInChildren<UILabel>(m_uiRootMaterialItem, "Label(Name)");
            UILabel count = Util.GetComponentInChildren<UILabel>(m_uiRootMaterialItem, "Label(Count)");
            UIButton outButton = m_uiRootMaterialItem.GetComponent<UIButton>();
            MaterialLinkData outMaterialLinkData = m_uiRootMaterialItem.GetComponent<MaterialLinkData>();

            outButton.isEnabled = false;

            icon.mainTexture = null;
            name.text = string.Empty;
            count.text = string.Empty;

            if (materialItemIdx > 0 && materialItemCount > 0 && !string.IsNullOrEmpty(materialItemType))
            {
                outButton.isEnabled = true;
                outMaterialLinkData.m_materialType = materialItemType;
                EventDelegate.Add(outButton.onClick, OnMaterialTicketDirectClick);

                // The icon and name come from the material's own type and index, not from the item
                // being evolved.
                Texture2D mappingItemTexture = ResourceManager.Instance.LoadItemIcon(materialItemType, materialItemIdx);
                icon.mainTexture = mappingItemTexture;
                name.text = Util.GetItemName(materialItemType, materialItemIdx);

                // The held count is read from the server 'item' entry's 'count', and an empty
                // entry shows zero held. Example: 2 held against 3 needed gives "2 / 3" with the
                // shortfall prefix.
                if (m_materialItemDic.Count > 0)
                {
                    long serverItemCount = (long)m_materialItemDic["count"];

                    string countString = serverItemCount.ToString() + " / " + materialItemCount.ToString();

                    if (serverItemCount < materialItemCount)
                    {
                        countString = "[FF5F5FFF]" + countString;
                    }
                    else
                    {
                        countString = "[FFFFFFFF]" + countString;
                    }

                    count.text = countString;
                }
                else
                {
                    count.text = "[FF5F5FFF]" + 0 + " / " + materialItemCount.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Plays the evolution sequence over about three seconds. At once the back-button flag is set,
    /// the cover is raised and the material effect is spawned. After two seconds a sound plays, the
    /// success effect appears on both item panels and CreateContents refreshes the view. One second
    /// later a toast appears, then the cover and flag are released.
    /// </summary>
    private IEnumerator coShowEvolutionEffect()
    {
        ViewControllerManager.Instance.IsCheckDontAndroidBackButton = true;
        m_allBlock.SetActive(true);
        // Set before the midway CreateContents call so that call keeps the cover up.
        m_isCheckEffect = true;

        if (m_evolutionItemMaterialEffect != null)
        {
            // NGUITools.AddChild instantiates the prefab as a child of the position object.
            NGUITools.AddChild(m_evolutionMaterialEffectPosition, m_evolutionItemMaterialEffect);
        }

        yield return new WaitForSeconds(2.0f);

        SoundManager.Instance.PlayOneShot("evolution_start");

        if (m_evolutionItemSuccessEffect != null)
        {
            NGUITools.AddChild(m_evolutionSuccessEffectPosition, m_evolutionItemSuccessEffect);
        }

        if (m_evolutionItemSuccessEffect != null)
        {
            // The same success prefab is spawned a second time under the next-item position, so
            // both panels get the effect.
            NGUITools.AddChild(m_evolutionSuccessEffectNextPosition, m_evolutionItemSuccessEffect);
        }

        // Refetches and redraws for the advanced m_idx while the cover is still up; the drawing
        // itself waits for the materials response.
        CreateContents();

        yield return new WaitForSeconds(1.0f);

        ViewControllerManager.Instance.ShowToast(TableManager.Instance.GetString("mybag_item_popup_08"));
        // Cleared before the cover is lowered, so later CreateContents calls lower the cover again
        // as usual.
        m_isCheckEffect = false;
        m_allBlock.SetActive(false);
        ViewControllerManager.Instance.IsCheckDontAndroidBackButton = false;
        yield return null;
    }
}
