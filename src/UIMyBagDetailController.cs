/*
 * Shows the detail panel for one bag item and runs the actions that can be taken on it: selling,
 * equipping, repairing, enchanting, evolving, equipping or releasing a booster, and using tickets.
 * CreateContents takes the item record from Intent, and SetMyBagDetail branches on the record's
 * type string to one of seven fill methods. Each fill method looks up the game tables and writes
 * labels, the icon and button visibility into either the tool panel (rod, reel, fish line) or the
 * item panel (baits, tickets, boosts). Most buttons show a confirm box whose OK handler sends a
 * network packet; the packet's callback then updates app state and either redraws this view
 * through SetMyBagDetail or removes it. The enchant, evolution and repair panels report back
 * through CheckPopupCallBack, and DestroyContents hands the item type, plus the record for rods
 * and reels, back through IntentReturn.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using static Global;
using Zenderex;

/// <summary>
/// Overrides the ViewController hooks CreateContents and DestroyContents. Intent carries the item
/// in and IntentReturn carries the result out, so every other method works on the single record
/// held in m_uiMyBagDetailData.
/// </summary>
public class UIMyBagDetailController : ViewController
{
    /// <summary>
    /// The item record that every method reads. CreateContents replaces it from Intent, and
    /// CheckPopupCallBack replaces it with records returned by child panels. The equip, release and
    /// use callbacks change its m_equipped and m_count in place before they redraw. Because it is
    /// serialized, it can also start with a value set in the Inspector.
    /// </summary>
    [SerializeField] private UIMyBagDetailData m_uiMyBagDetailData;

    /// <summary>
    /// Parent panel shared by the rod, reel and fish-line fills. Its child widgets are found by
    /// GameObject name on every fill, so those child names must stay exactly as written in the
    /// lookups.
    /// </summary>
    public GameObject m_myBagToolDetail;        // 낚시대, 릴
    /// <summary>
    /// Scale tween for the enchant button. It is enabled only when the item's enchant row has a
    /// NextIdx above zero. ResetTweenScale rewinds and disables it before every redraw and before
    /// any child panel opens.
    /// </summary>
    public TweenScale m_myBagToolEnchantTweenScale;
    /// <summary>
    /// Same handling as the enchant tween, but driven by the evolution-material row's NextIdx.
    /// </summary>
    public TweenScale m_myBagToolEvolutionTweenScale;
    /// <summary>
    /// Parent panel shared by the fish-bait, ground-bait, ticket and boost fills. Each of these
    /// fills sets the active state of all seven action buttons, so no button is left visible from
    /// the previous item type.
    /// </summary>
    public GameObject m_myBagItemDetail;        // 낚싯줄, 미끼, 티켓
    /// <summary>
    /// The item type chosen by the last SetMyBagDetail call, which DestroyContents reports back. If
    /// the type string matches no branch, the field keeps its previous value. Before any match it
    /// holds the enum's default value.
    /// </summary>
    Global.ItemType m_myBagDetailStates;
    /// <summary>
    /// One-shot request flags read from Intent. SetMyBagDetail clears a flag before opening its
    /// panel, so later redraws after equip or use do not open it again. If both flags are set, only
    /// enchant opens on that pass, and the evolution flag stays set until the next SetMyBagDetail
    /// call.
    /// </summary>
    bool m_isDirectEnchant      = false;
    bool m_isDirectEvolution    = false;

    /// <summary>
    /// Inspector-assigned evolution button, whose enabled state updateEvolutionButtonEnable sets
    /// from the item level. The rod and reel fills also find an evolution button by the name
    /// "Sprite(EvolutionButton)" and may disable it. Because updateEvolutionButtonEnable runs last
    /// in both fills, its value wins whenever the two references point to the same button.
    /// </summary>
    public UIButton m_uiEvolutionButton;
    /// <summary>
    /// Only ever set to true in DestroyContents, where it is sent to the opener under the key
    /// "check_return".
    /// </summary>
    private bool m_isCheckIntentReturn = false;
    /// <summary>
    /// Set to false through a child panel's "check_return" value. The next CreateContents then
    /// resets it to true and returns before SetMyBagDetail, which skips exactly one rebuild.
    /// </summary>
    public bool m_isCheckCreateContents = true;
    /// <summary>
    /// Result callback passed to the enchant, evolution and repair panels. Each recognised key
    /// replaces the whole record, and only the enchant result also refreshes the evolution button,
    /// since enchanting can change the level. The 3D and damage update below runs even when dic is
    /// null, and in that case it uses the record already held.
    /// </summary>
    private void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        if( null != dic )
        {
            if( true == dic.ContainsKey("check_return") )
            {
                // The value is unboxed with a direct cast, so the sender must store a bool here;
                // any other type throws InvalidCastException.
                m_isCheckCreateContents = (bool)dic[ "check_return" ];
            }
            if( true == dic.ContainsKey("enchant_data") )
            {
                m_uiMyBagDetailData = (UIMyBagDetailData)dic[ "enchant_data" ];
                updateEvolutionButtonEnable();
            }
            // The key is matched exactly as spelled here, so the evolution panel must send the
            // same spelling or its record is ignored.
            if( true == dic.ContainsKey("evoluton_data") )
            {
                m_uiMyBagDetailData = (UIMyBagDetailData)dic[ "evoluton_data" ];
            }
            if( true == dic.ContainsKey("repair_data") )
            {
                m_uiMyBagDetailData = (UIMyBagDetailData)dic[ "repair_data" ];
            }
        }

        // This step runs only when the record carries both a 3D root and a damage label. Otherwise
        // a popup result just replaces the data without touching any model or damage text.
        if(null != m_uiMyBagDetailData.m_root3DMyBag && null != m_uiMyBagDetailData.m_uiDamageValue)
        {
            if(m_uiMyBagDetailData.m_type == ItemType.rod.ToString())
            {
                // The item idx goes in the rod position of GetTackle3D, and the returned object
                // replaces the stored model reference so the next call receives the current one.
                m_uiMyBagDetailData.m_Rod3DMyBag = Util.GetTackle3D(
                                                    m_uiMyBagDetailData.m_root3DMyBag,
                                                    m_uiMyBagDetailData.m_Rod3DMyBag,
                                                    m_uiMyBagDetailData.m_idx); // 낚시대 이펙트
                // The rod idx goes in the first argument of GetItemTotalDamage and the other two
                // are zero; the total then passes through Util.GetComma before it becomes the
                // label text.
                m_uiMyBagDetailData.m_uiDamageValue.text =  Util.GetComma(UIHelper.GetItemTotalDamage(m_uiMyBagDetailData.m_idx,0,0));// 낚시대 데미지 총 합
            }
            else if(m_uiMyBagDetailData.m_type == ItemType.reel.ToString())
            {
                // 무지개 릴의 특정한 케이스에 다른 이펙트를 붙여주려고 인덱스를 넘김.
                m_uiMyBagDetailData.m_Rod3DMyBag = Util.GetTackle3D(
                                                    m_uiMyBagDetailData.m_root3DMyBag,
                                                    m_uiMyBagDetailData.m_Rod3DMyBag,
                                                    0,m_uiMyBagDetailData.m_idx); // 릴 이펙트
                // The reel idx goes in the second argument. The reel branch above also stores its
                // model in m_Rod3DMyBag, so rods and reels share that one model field.
                m_uiMyBagDetailData.m_uiDamageValue.text =  Util.GetComma(UIHelper.GetItemTotalDamage(0,m_uiMyBagDetailData.m_idx,0));// 릴 데미지 총 합
            }
        }
    }

    /// <summary>
    /// Reads the optional direct-enchant and direct-evolution flags only when "detail_data" is
    /// present. If Intent lacks that key, the current record and flags are left as they are and
    /// Intent is not cleared.
    /// </summary>
    public override void CreateContents()
    {
        if( null != Intent )
        {
            if( true == Intent.ContainsKey("detail_data") )
            {
                // Direct cast: the opener must put a UIMyBagDetailData under this key, and both
                // flag values below must be bools.
                m_uiMyBagDetailData = (UIMyBagDetailData)Intent[ "detail_data" ];
                if( true == Intent.ContainsKey("detail_data_check_enchant") )
                {
                    m_isDirectEnchant = (bool)Intent[ "detail_data_check_enchant" ];
                }
                if( true == Intent.ContainsKey("detail_data_check_evolution") )
                {
                    m_isDirectEvolution = (bool)Intent[ "detail_data_check_evolution" ];
                }
                // Clearing Intent consumes the request. A later CreateContents therefore keeps the
                // current record, including any updates from CheckPopupCallBack, instead of
                // reloading the record the panel was opened with.
                Intent = null;
            }
        }

        // This is the one-time skip requested by a child panel through "check_return"; the flag is
        // restored so the following call rebuilds normally.
        if( false == m_isCheckCreateContents )
        {
            m_isCheckCreateContents = true;
            return;
        }

        SetMyBagDetail();
    }

    /// <summary>
    /// Packs the result for the opener. Rod and reel records are included so that enchant,
    /// evolution and repair changes made while this panel was open reach the opener; for other
    /// types only the type is sent.
    /// </summary>
    public override void DestroyContents()
    {
        m_isCheckIntentReturn = true;
        // A new dictionary is built on every call and assigned to IntentReturn, replacing any
        // earlier return value.
        Dictionary<string,object> dic = new Dictionary<string, object>();
        dic.Add( "check_return", m_isCheckIntentReturn );
        dic.Add( "mybag_detail_states", m_myBagDetailStates );
        if( ItemType.rod == m_myBagDetailStates || ItemType.reel == m_myBagDetailStates )
        {
            dic.Add( "mybag_detail_data_return", m_uiMyBagDetailData );
        }
        IntentReturn = dic;
    }

    /// <summary>
    /// Central redraw, called from CreateContents and from the equip, release, use-exp and
    /// use-material callbacks. Both panels are hidden first so only the panel for the matched type
    /// becomes visible. If the type string matches none of the seven branches, both panels stay
    /// hidden.
    /// </summary>
    void SetMyBagDetail()
    {
        m_myBagToolDetail.SetActive(false);
        m_myBagItemDetail.SetActive(false);

        // 강화, 진화 버튼
        ResetTweenScale();

        // m_type holds an enum member name; for example "rod" equals ItemType.rod.ToString() and
        // selects the first branch. The comparison is exact and case-sensitive.
        string itemType = m_uiMyBagDetailData.m_type;

        // 낚시대
        if (itemType == ItemType.rod.ToString())
        {
            m_myBagDetailStates = ItemType.rod;
            SetMyBagRodItemDetail();            
        }
        // 릴
        else if (itemType == ItemType.reel.ToString())
        {
            m_myBagDetailStates = ItemType.reel;
            SetMyBagReelItemDetail();
        }
        // 낚싯줄
        else if (itemType == ItemType.fish_line.ToString())
        {
            m_myBagDetailStates = ItemType.fish_line;
            SetMyBagFishLineItemDetail();
        }
        // 일반 낚시 미끼
        else if (itemType == ItemType.fish_bait.ToString())
        {
            m_myBagDetailStates = ItemType.fish_bait;
            SetMyBagFishBaitItemDetail();
        }
        // 넙치 미끼
        else if (itemType == ItemType.ground_bait.ToString())
        {
            m_myBagDetailStates = ItemType.ground_bait;
            SetMyBagGroundBaitItemDetail();
        }
        // 티켓
        else if (itemType == ItemType.ticket.ToString())
        {
            m_myBagDetailStates = ItemType.ticket;
            SetMyBagTicketItemDetail();
        }
        // 버프
        else if (itemType == ItemType.boost.ToString())
        {
            m_myBagDetailStates = ItemType.boost;
            SetMyBagBoostItemDetail();
        }

        // Direct requests run after the fill, so the tween states and labels are already set when
        // the child panel opens. The flag is cleared before the call so a redraw triggered later
        // cannot open the panel a second time.
        if (m_isDirectEnchant)
        {
            m_isDirectEnchant = false;
            OnMyBagStrengthenItemClick();
        }
        else if(m_isDirectEvolution)
        {
            m_isDirectEvolution = false;
            OnMyBagEvolutionItemClick();
        }
    }
    
    // tween scale 리셋
    void ResetTweenScale()
    {
        // PlayReverse followed by ResetToBeginning puts both tweens back at their start pose.
        // Disabling them afterwards holds that pose until a fill method re-enables the tween.
        m_myBagToolEnchantTweenScale.PlayReverse();
        m_myBagToolEvolutionTweenScale.PlayReverse();
        m_myBagToolEnchantTweenScale.ResetToBeginning();
        m_myBagToolEvolutionTweenScale.ResetToBeginning();
        SetEnchantTweenScale(false);
        SetEvolutionTweenScale(false);
    }

    // tween scale 활성 setter - 강화
    void SetEnchantTweenScale(bool isCheckEnabled)
    {
        // Turning the component off stops the tween from updating, which freezes the enchant
        // button's scale at its current value.
        m_myBagToolEnchantTweenScale.enabled = isCheckEnabled;
    }

    // tween scale 활성 setter - 진화
    void SetEvolutionTweenScale(bool isCheckEnabled)
    {
        // Same as the enchant setter, applied to the evolution tween.
        m_myBagToolEvolutionTweenScale.enabled = isCheckEnabled;
    }

    // 낚시대 상세
    public void SetMyBagRodItemDetail()
    {
        // Fills the tool panel for a rod. Text comes from the enchant row found by m_idx, and the
        // name, grade and icon come from the base rod row that the enchant row links to through
        // RodIdx.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagToolDetail.SetActive(true);

        // Every widget is fetched by child name under the tool panel on each call. The reel and
        // fish-line fills use the same names, so one panel layout serves all three types.
        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(ItemName)");           // 이름
        UILabel uiGradeLabel                        = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Grade)");              // 계급
        UILabel uiDurabilityLabel                   = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Durability)");         // 내구도
        UILabel uiDamageLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Damage)");             // 데미지
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiRepairLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Repair)");             // 수리버튼 라벨
        UILabel uiStrengthenLabel                   = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Strengthen)");         // 강화버튼 라벨
        UILabel uiEvolutionLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Evolution)");          // 진화버튼 라벨
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiWearLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Wear)");               // 장착버튼 라벨
        UIButton uiEvolutionButton                  = Util.GetComponentInChildren<UIButton>(m_myBagToolDetail, "Sprite(EvolutionButton)");  // 진화버튼
        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagToolDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagToolDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        // m_idx is the key for the enchant table and the icon, and m_count is shown as the current
        // durability.
        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // 장착 표시 설정
        if (equipped == "y")
        {
            // Only the exact string "y" counts as equipped; any other value, including null, hides
            // the mark. The check label's text is written only in the equipped case.
            uiMyCheckItemSprite.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
        }
        else
        {
            uiMyCheckItemSprite.SetActive(false);
        }

        // 버튼  
        uiRepairLabel.text          = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
        uiStrengthenLabel.text      = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_02");
        uiEvolutionLabel.text       = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_03");
        uiSellLabel.text            = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");
        uiWearLabel.text            = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");

        // These defaults are what the labels show when no enchant row exists: all four labels
        // become blank, while the grade text and icon keep whatever they held before.
        string myBagItemName        = string.Empty;
        string myBagDurability      = string.Empty;
        string myBagItemDamage      = string.Empty;
        string myBagDescription     = string.Empty;

        TBRodEnchant tableRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(userItemIdx);
        if (tableRodEnchant != null)
        {
            // The value is shown as current over maximum. For example, a count of 35 with a
            // Durability of 50 gives the des_02 string, then " : 35/50".
            myBagDurability     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + count.ToString() + "/" + tableRodEnchant.Durability.ToString();
            myBagItemDamage     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tableRodEnchant.Damage.ToString();

            // The name, grade, icon and both tween checks all sit inside this block. An enchant
            // row with an empty OptionExplainList therefore leaves the name blank, keeps the old
            // grade and icon, and leaves both tweens disabled from ResetTweenScale.
            if (tableRodEnchant.OptionExplainList.Count > 0)
            {
                // Joins the entries with a blank line between them. For example, entries A, B and
                // C give "A\n\nB\n\nC", and the i == 0 branch keeps a separator off the front.
                for (int i = 0; i < tableRodEnchant.OptionExplainList.Count; i++)
                {
                    if (i == 0)
                    {
                        myBagDescription += tableRodEnchant.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        myBagDescription = myBagDescription + "\n\n" + tableRodEnchant.OptionExplainList[i].ExplainFullString;
                    }
                }

                TBRod tableRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tableRodEnchant.RodIdx);
                if (tableRod != null)
                {
                    // The evolution button found by name is only ever disabled here, never
                    // re-enabled; updateEvolutionButtonEnable sets the Inspector reference at the
                    // end of the method.
                    if (tableRod.NextIdx == 0)
                    {
                        uiEvolutionButton.isEnabled = false;
                    }

                    // The displayed name is the enchant level with a plus sign, followed by the
                    // localized base name. For example, Level 3 gives "+3" and then the name.
                    myBagItemName   = "+" + tableRodEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tableRod.NameCode);
                    uiGradeLabel.text = Util.GetRare((int)tableRod.Rare);
                    // The icon is loaded by the type name and m_idx, which is the enchant-row key,
                    // so icons can differ for each enchant step.
                    Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.rod.ToString(), userItemIdx);
                    uiIconTexture.mainTexture = itemIconTexture;
                }

                // 강화가능한 지 체크
                if (tableRodEnchant.NextIdx > 0)
                {
                    // A NextIdx above zero means the enchant table holds a further step, so the
                    // enchant button animates; zero or below leaves it frozen.
                    SetEnchantTweenScale(true);
                }
                else
                {
                    SetEnchantTweenScale(false);
                }

                // 진화가능한 지 체크
                TBEvolutionMaterial tableEvolution = SingletonMonoBehaviour<TableManager>.Instance.GetEvolutionMaterial(m_uiMyBagDetailData.m_type, tableRodEnchant.Idx);
                // The evolution row is found by type string and the enchant row's Idx. When no row
                // exists, the evolution tween stays off from ResetTweenScale.
                if (tableEvolution != null)
                {
                    if (tableEvolution.NextIdx > 0)
                    {
                        SetEvolutionTweenScale(true);
                    }
                    else
                    {
                        SetEvolutionTweenScale(false);
                    }
                }
            }
        }

        // The labels are written after all lookups, so missing table rows clear stale text from
        // the previous item instead of leaving it in place.
        uiItemNameLabel.text    = myBagItemName;
        uiDurabilityLabel.text  = myBagDurability;
        uiDamageLabel.text      = myBagItemDamage;
        uiDescriptionLabel.text = myBagDescription;
        // Runs last so the level-based result sets the Inspector evolution button, whatever the
        // base-row check above decided.
        updateEvolutionButtonEnable();
    }

    // 릴
    public void SetMyBagReelItemDetail()
    {
        // Same flow as the rod fill, but it uses the reel enchant table and the base reel linked
        // through ReelIdx. Any change to one of these two methods usually needs the same change in
        // the other.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagToolDetail.SetActive(true);

        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(ItemName)");           // 이름
        UILabel uiGradeLabel                        = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Grade)");              // 계급
        UILabel uiDurabilityLabel                   = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Durability)");         // 내구도
        UILabel uiDamageLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Damage)");             // 데미지
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiRepairLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Repair)");             // 수리버튼 라벨
        UILabel uiStrengthenLabel                   = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Strengthen)");         // 강화버튼 라벨
        UILabel uiEvolutionLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Evolution)");          // 진화버튼 라벨
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiWearLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Wear)");               // 장착버튼 라벨
        UIButton uiEvolutionButton                  = Util.GetComponentInChildren<UIButton>(m_myBagToolDetail, "Sprite(EvolutionButton)");  // 진화버튼
        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagToolDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagToolDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;
        // The same three record fields drive the reel view: m_idx as the table and icon key,
        // m_count as current durability, and m_equipped for the mark.
        string equipped     = m_uiMyBagDetailData.m_equipped;         

        // 장착 표시 설정
        if (equipped == "y")
        {
            uiMyCheckItemSprite.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
        }
        else
        {
            uiMyCheckItemSprite.SetActive(false);
        }

        // 버튼   
        uiRepairLabel.text          = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
        uiStrengthenLabel.text      = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_02");
        uiEvolutionLabel.text       = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_03");
        uiSellLabel.text            = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");
        uiWearLabel.text            = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");

        string myBagItemName        = string.Empty;
        string myBagDurability      = string.Empty;
        string myBagItemDamage      = string.Empty;
        string myBagDescription     = string.Empty;


        // The enchant row is found by m_idx; when none exists, the name, durability, damage and
        // description labels end up blank.
        TBReelEnchant tableReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(userItemIdx);
        if (tableReelEnchant != null)
        {
            // For example, a count of 12 with a Durability of 40 shows " : 12/40" after the des_02
            // string.
            myBagDurability     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + count.ToString() + "/" + tableReelEnchant.Durability.ToString();
            myBagItemDamage     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tableReelEnchant.Damage.ToString();

            // As with rods, the name, grade, icon and both tween states are set only when the row
            // has at least one option explanation.
            if (tableReelEnchant.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tableReelEnchant.OptionExplainList.Count; i++)
                {
                    if (i == 0)
                    {
                        myBagDescription += tableReelEnchant.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        myBagDescription = myBagDescription + "\n\n" + tableReelEnchant.OptionExplainList[i].ExplainFullString;
                    }
                }

                // The base reel row supplies the name code and rarity, and its NextIdx of zero
                // disables the evolution button found by name.
                TBReel tableReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tableReelEnchant.ReelIdx);
                if (tableReel != null)
                {
                    if (tableReel.NextIdx == 0)
                    {
                        uiEvolutionButton.isEnabled = false;
                    }

                    myBagItemName   = "+" + tableReelEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tableReel.NameCode);
                    uiGradeLabel.text = Util.GetRare((int)tableReel.Rare);
                    Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.reel.ToString(), userItemIdx);
                    uiIconTexture.mainTexture = itemIconTexture;
                }

                // 강화가능한 지 체크
                if (tableReelEnchant.NextIdx > 0)
                {
                    SetEnchantTweenScale(true);
                }
                else
                {
                    SetEnchantTweenScale(false);
                }

                // 진화가능한 지 체크
                TBEvolutionMaterial tableEvolution = SingletonMonoBehaviour<TableManager>.Instance.GetEvolutionMaterial(m_uiMyBagDetailData.m_type, tableReelEnchant.Idx);
                // Without an evolution row, the evolution tween stays off.
                if (tableEvolution != null)
                {
                    if (tableEvolution.NextIdx > 0)
                    {
                        SetEvolutionTweenScale(true);
                    }
                    else
                    {
                        SetEvolutionTweenScale(false);
                    }
                }
            }
        }

        uiItemNameLabel.text    = myBagItemName;
        uiDurabilityLabel.text  = myBagDurability;
        uiDamageLabel.text      = myBagItemDamage;
        uiDescriptionLabel.text = myBagDescription;
        // This call sets the Inspector evolution button from the reel's level after the table
        // checks above.
        updateEvolutionButtonEnable();
    }

    // 낚싯줄
    public void SetMyBagFishLineItemDetail()
    {
        // Fish lines use the tool panel but have no repair, enchant or evolution, so those three
        // buttons are hidden here. The description is built from line length and count instead of
        // option explanations.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagToolDetail.SetActive(true);

        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(ItemName)");           // 이름
        UILabel uiGradeLabel                        = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Grade)");              // 계급
        UILabel uiDurabilityLabel                   = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Durability)");         // 내구도
        UILabel uiDamageLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Damage)");             // 데미지
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiRepairLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Repair)");             // 수리버튼 라벨
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiWearLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagToolDetail, "Label(Wear)");               // 장착버튼 라벨
        UIButton uiRepairButton                     = Util.GetComponentInChildren<UIButton>(m_myBagToolDetail, "Sprite(RepairButton)");     // 수리버튼
        UIButton uiEnchantButton                    = Util.GetComponentInChildren<UIButton>(m_myBagToolDetail, "Sprite(StrengthenButton)"); // 강화버튼
        UIButton uiEvolutionButton                  = Util.GetComponentInChildren<UIButton>(m_myBagToolDetail, "Sprite(EvolutionButton)");  // 진화버튼
        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagToolDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagToolDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        // These buttons sit on the tool panel shared with rods and reels, which is why the
        // fish-line view hides them explicitly.
        uiRepairButton.gameObject.SetActive(false);             // 수리버튼
        uiEnchantButton.gameObject.SetActive(false);            // 강화버튼
        uiEvolutionButton.gameObject.SetActive(false);          // 진화버튼

        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // 장착 표시 설정
        if (equipped == "y")
        {
            uiMyCheckItemSprite.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
        }
        else
        {
            uiMyCheckItemSprite.SetActive(false);
        }

        uiRepairLabel.text      = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");        // 수리버튼 라벨
        uiSellLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");        // 판매버튼 라벨
        uiWearLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");        // 장착버튼 라벨

        // 낚싯줄 상세 설명 
        string myBagItemName        = string.Empty;
        string myBagDurability      = string.Empty;
        string myBagItemDamage      = string.Empty;
        string myBagDescription     = string.Empty;
        TBFishLine tableFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(userItemIdx);
        if (tableFishLine != null)
        {
            myBagItemName       = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableFishLine.NameCode);
            // Unlike rods and reels, only the current count is shown here, with no maximum after
            // it.
            myBagDurability     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + count.ToString();
            myBagItemDamage     = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tableFishLine.Damage.ToString();

            // The line length goes through Util.fishLineToStandardUnit before it fills the des_01
            // format. The count then fills des_02 on a second paragraph, separated by a blank
            // line.
            myBagDescription    = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_line_des_01", Util.fishLineToStandardUnit(tableFishLine.Length));
            myBagDescription    = myBagDescription + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_line_des_02", count);

            // Grade and icon are set only when the fish-line row exists; otherwise they keep their
            // previous values.
            uiGradeLabel.text   = Util.GetRare((int)tableFishLine.Rare);
            Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.fish_line.ToString(), userItemIdx);
            uiIconTexture.mainTexture = itemIconTexture;
        }

        uiItemNameLabel.text    = myBagItemName;
        uiDurabilityLabel.text  = myBagDurability;
        uiDamageLabel.text      = myBagItemDamage;
        uiDescriptionLabel.text = myBagDescription;
    }

    // 낚시 미끼
    public void SetMyBagFishBaitItemDetail()
    {
        // Fills the item panel for a regular bait. All seven action buttons are looked up so each
        // one can be set explicitly, leaving only sell and wear visible.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagItemDetail.SetActive(true);

        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemName)");           // 이름
        UILabel uiItemCountLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemCount)");          // 개수
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiWearLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Wear)");               // 장착버튼 라벨

        // 버튼
        UIButton uiSellButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(SellButton)");       // 판매
        UIButton uiWearButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(WearButton)");       // 장착
        UIButton uiUseExpButton                     = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseExpButton)");     // 사용
        UIButton uiReleaseButton                    = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(ReleaseButton)");    // 해제
        UIButton uiBoostButton                      = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(BoostButton)");      // 고급 버프 아이템 사용
        UIButton uiTreasureButton                   = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(TreasureButton)");   // 상자열기
        UIButton uiUseMaterialButton                = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseMaterialButton)");// 재료아이템 사용

        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagItemDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagItemDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        // The item panel is shared with tickets and boosts, and those fills show other buttons, so
        // every button's state is written on each fill.
        uiSellButton.gameObject.SetActive(true);
        uiWearButton.gameObject.SetActive(true);
        uiUseExpButton.gameObject.SetActive(false);
        uiReleaseButton.gameObject.SetActive(false);
        uiBoostButton.gameObject.SetActive(false);
        uiTreasureButton.gameObject.SetActive(false);
        uiUseMaterialButton.gameObject.SetActive(false);

        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // 장착 표시 설정
        if (equipped == "y")
        {
            // Only "y" shows the equipped mark and writes the check label text.
            uiMyCheckItemSprite.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
        }
        else
        {
            uiMyCheckItemSprite.SetActive(false);
        }

        // 버튼
        uiSellLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");        // 판매버튼 라벨
        uiWearLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");        // 장착버튼 라벨


        // The count label is written before the table lookup, so it shows even when the bait row
        // is missing.
        uiItemCountLabel.text   = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + count.ToString();  // 개수

        // 미끼
        TBFishBait tableFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(userItemIdx);
        string myBagItemName    = string.Empty;
        string myBagDescription = string.Empty;
        // When no bait row exists, the name and description become blank and the icon keeps its
        // previous texture.
        if (tableFishBait != null)
        {
            myBagItemName   = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableFishBait.NameCode);

            Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.fish_bait.ToString(), userItemIdx);
            uiIconTexture.mainTexture = itemIconTexture;

            if (tableFishBait.OptionExplainList.Count > 0)
            {
                // Entries are joined with a blank line and no leading separator, the same way as
                // in the rod fill.
                for (int i = 0; i < tableFishBait.OptionExplainList.Count; i++)
                {
                    if (i == 0)
                    {
                        myBagDescription += tableFishBait.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        myBagDescription = myBagDescription + "\n\n" + tableFishBait.OptionExplainList[i].ExplainFullString;
                    }
                }
            }
        }

        uiItemNameLabel.text    = myBagItemName;
        uiDescriptionLabel.text = myBagDescription;
    }

    // 넙치 미끼
    public void SetMyBagGroundBaitItemDetail()
    {
        // Same flow as the regular-bait fill, using the ground-bait table and the ground_bait icon
        // type.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagItemDetail.SetActive(true);

        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemName)");           // 이름
        UILabel uiItemCountLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemCount)");          // 개수
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiWearLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Wear)");               // 장착버튼 라벨

        UIButton uiSellButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(SellButton)");       // 판매
        UIButton uiWearButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(WearButton)");       // 장착
        UIButton uiUseExpButton                     = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseExpButton)");     // 사용
        UIButton uiReleaseButton                    = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(ReleaseButton)");    // 해제
        UIButton uiBoostButton                      = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(BoostButton)");      // 고급 버프 아이템 사용
        UIButton uiTreasureButton                   = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(TreasureButton)");   // 상자열기
        UIButton uiUseMaterialButton                = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseMaterialButton)");// 재료아이템 사용

        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagItemDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagItemDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        // Sell and wear are the only visible actions for ground bait; the other five buttons are
        // hidden.
        uiSellButton.gameObject.SetActive(true);
        uiWearButton.gameObject.SetActive(true);
        uiUseExpButton.gameObject.SetActive(false);
        uiReleaseButton.gameObject.SetActive(false);
        uiBoostButton.gameObject.SetActive(false);
        uiTreasureButton.gameObject.SetActive(false);
        uiUseMaterialButton.gameObject.SetActive(false);

        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // 장착 표시 설정
        if (equipped == "y")
        {
            uiMyCheckItemSprite.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
        }
        else
        {
            uiMyCheckItemSprite.SetActive(false);
        }

        // 버튼
        uiSellLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");        // 판매버튼 라벨
        uiWearLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");        // 장착버튼 라벨

        uiItemCountLabel.text   = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + count.ToString();  // 개수

        // 미끼
        TBGroundBait tableGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(userItemIdx);
        string myBagItemName    = string.Empty;
        string myBagDescription = string.Empty;

        if (tableGroundBait != null)
        {
            myBagItemName   = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableGroundBait.NameCode);

            Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.ground_bait.ToString(), userItemIdx);
            uiIconTexture.mainTexture = itemIconTexture;

            if (tableGroundBait.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tableGroundBait.OptionExplainList.Count; i++)
                {
                    if (i == 0)
                    {
                        myBagDescription += tableGroundBait.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        myBagDescription = myBagDescription + "\n\n" + tableGroundBait.OptionExplainList[i].ExplainFullString;
                    }
                }                
            }
        }

        uiItemNameLabel.text    = myBagItemName;
        uiDescriptionLabel.text = myBagDescription;
    }

    // 티켓
    public void SetMyBagTicketItemDetail()
    {
        // Fills the item panel for a ticket. All buttons and the equipped mark are hidden first;
        // then the ticket's Type decides which single use button, if any, becomes visible. Sell
        // and wear never show for tickets.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagItemDetail.SetActive(true);

        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemName)");           // 이름
        UILabel uiItemCountLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemCount)");          // 개수
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiUseExpLabel                       = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(UseExp)");             // 사용 버튼 라벨
        UILabel uiUseMaterialLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(UseMaterial)");        // 사용 버튼 라벨
        UILabel uiTreasureLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Treasure)");           // 사용 버튼 라벨

        UIButton uiSellButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(SellButton)");       // 판매
        UIButton uiWearButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(WearButton)");       // 장착
        UIButton uiUseExpButton                     = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseExpButton)");     // 사용
        UIButton uiReleaseButton                    = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(ReleaseButton)");    // 해제
        UIButton uiBoostButton                      = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(BoostButton)");      // 고급 버프 아이템 사용
        UIButton uiTreasureButton                   = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(TreasureButton)");   // 상자열기
        UIButton uiUseMaterialButton                = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseMaterialButton)");// 재료아이템 사용

        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagItemDetail, "Sprite(MyCheckItem)");               // 장착
        UITexture uiIconTexture                     = Util.GetComponentInChildren<UITexture>(m_myBagItemDetail, "Texture(Icon)");           // 아이콘 텍스쳐

        // Every button starts hidden, so ticket types other than 3, 5 and 8 show no action button
        // at all.
        uiSellButton.gameObject.SetActive(false);
        uiWearButton.gameObject.SetActive(false);
        uiUseExpButton.gameObject.SetActive(false);
        uiReleaseButton.gameObject.SetActive(false);
        uiBoostButton.gameObject.SetActive(false);
        uiTreasureButton.gameObject.SetActive(false);
        uiUseMaterialButton.gameObject.SetActive(false);

        // 장착되었는 지 표시
        uiMyCheckItemSprite.SetActive(false);

        long userItemIdx    = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;

        // 버튼
        uiUseExpLabel.text      = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used");        // 사용 버튼 라벨
        uiUseMaterialLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used");        // 사용 버튼 라벨
        uiTreasureLabel.text    = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used");        // 사용 버튼 라벨
        
        uiItemCountLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + count.ToString(); // 개수

        TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(userItemIdx);
        string myBagItemName = string.Empty;
        string myBagDescription = string.Empty;
        if (tableTicket != null)
        {
            // For Type 6 the ticket's Value is passed as a format argument to the name string, and
            // no use button is shown.
            if (tableTicket.Type == 6)
            {
                myBagItemName   = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode, tableTicket.Value);
            }
            else
            {
                // 상자열기
                if(3 == tableTicket.Type)
                {
                    // Type 3 shows only the treasure button.
                    uiTreasureButton.gameObject.SetActive(true);
                }
                else if(5 == tableTicket.Type)
                {
                    // 경험치 획득 상자
                    uiUseExpButton.gameObject.SetActive(true);
                }
                else if(8 == tableTicket.Type)
                {
                    // 티켓의 타입 중 8번이면 어류사육 증서 
                    uiUseMaterialButton.gameObject.SetActive(true);
                }
                myBagItemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode);
            }

            // The icon and InfoCode description are set whenever the ticket row exists, whatever
            // its Type.
            Texture2D itemIconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.ticket.ToString(), userItemIdx);
            uiIconTexture.mainTexture = itemIconTexture;
            
            myBagDescription = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.InfoCode);
        }            

        uiItemNameLabel.text    = myBagItemName;
        uiDescriptionLabel.text = myBagDescription;
    }


    // 버프
    public void SetMyBagBoostItemDetail()
    {
        // Boosts have no table lookup here, so the name and description are cleared and the icon
        // is left unchanged. The equipped state picks between the release button and the boost
        // (equip) button, and sell is always shown.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        m_myBagItemDetail.SetActive(true);

        UILabel uiUICheckDescriptionResultLabel     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(CheckItem)");          // 장착 텍스트
        UILabel uiItemNameLabel                     = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemName)");           // 이름
        UILabel uiItemCountLabel                    = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(ItemCount)");          // 개수
        UILabel uiDescriptionLabel                  = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(DetailItemInfo)");     // 설명
        UILabel uiSellLabel                         = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Sell)");               // 판매버튼 라벨
        UILabel uiBoostLabel                        = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Boost)");              // 버프버튼 라벨
        UILabel uiReleaseLabel                      = Util.GetComponentInChildren<UILabel>(m_myBagItemDetail, "Label(Release)");            // 해제 버튼 라벨

        UIButton uiSellButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(SellButton)");       // 판매
        UIButton uiWearButton                       = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(WearButton)");       // 장착
        UIButton uiUseExpButton                     = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseExpButton)");     // 사용
        UIButton uiReleaseButton                    = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(ReleaseButton)");    // 해제
        UIButton uiBoostButton                      = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(BoostButton)");      // 고급 버프 아이템 사용
        UIButton uiTreasureButton                   = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(TreasureButton)");   // 상자열기
        UIButton uiUseMaterialButton                = Util.GetComponentInChildren<UIButton>(m_myBagItemDetail, "Sprite(UseMaterialButton)");// 재료아이템 사용

        GameObject uiMyCheckItemSprite              = Util.GetGameObjectInChildren(m_myBagItemDetail, "Sprite(MyCheckItem)");               // 장착

        // Wear is hidden for boosts; equipping a boost goes through the separate boost button,
        // which the unequipped branch below shows.
        uiSellButton.gameObject.SetActive(true);
        uiWearButton.gameObject.SetActive(false);
        uiUseExpButton.gameObject.SetActive(false);
        uiReleaseButton.gameObject.SetActive(false);
        uiBoostButton.gameObject.SetActive(false);
        uiTreasureButton.gameObject.SetActive(false);
        uiUseMaterialButton.gameObject.SetActive(false);

        long count          = m_uiMyBagDetailData.m_count;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // 장착 표시 설정
        if (equipped == "y")
        {
            // When equipped, the mark and the release button are shown, and the release button
            // gets the mybag_button_12 label.
            uiMyCheckItemSprite.SetActive(true);
            uiReleaseButton.gameObject.SetActive(true);
            uiUICheckDescriptionResultLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
            uiReleaseLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_12");
        }
        else
        {
            // When not equipped, the boost button is shown with the same label the other fills use
            // for their wear button.
            uiMyCheckItemSprite.SetActive(false);
            uiBoostButton.gameObject.SetActive(true);
            uiBoostLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");
        }

        // 버튼
        uiSellLabel.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");        // 판매버튼 라벨

        uiItemCountLabel.text   = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + count.ToString();  // 개수

        // Both strings stay empty, so the name and description labels are cleared for every boost.
        string myBagItemName    = string.Empty;
        string myBagDescription = string.Empty;

        uiItemNameLabel.text    = myBagItemName;
        uiDescriptionLabel.text = myBagDescription;
    }

    // 강화 팝업 생성 - 낚시대, 릴
    public void OnMyBagStrengthenItemClick()
    {
        // Opens the enchant panel only for rods and reels, passing the current record. Its result
        // comes back through CheckPopupCallBack under "enchant_data". SetMyBagDetail also calls
        // this for a direct-enchant request.
        if (m_uiMyBagDetailData != null)
        {
            // The tweens are reset before the panel opens, so the buttons stop animating while it
            // is shown.
            ResetTweenScale();

            string itemType = m_uiMyBagDetailData.m_type;

            // 낚시대 또는 릴
            if (itemType == ItemType.rod.ToString() || itemType == ItemType.reel.ToString())
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("detail_data",          m_uiMyBagDetailData);
                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(MyBagEnchant)", dic, CheckPopupCallBack);
            }
        }
    }

    // 진화 팝업 생성 - 낚시대, 릴
    public void OnMyBagEvolutionItemClick()
    {
        // Unlike the enchant handler, this one has no type check, so any item type with a record
        // opens the evolution panel. The result returns under "evoluton_data".
        if (m_uiMyBagDetailData != null)
        {
            ResetTweenScale();

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("detail_data", m_uiMyBagDetailData);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(MyBagEvolution)", dic, CheckPopupCallBack);
        }
    }

    
    ///////////// 판매 버튼 : start //////////////
    public void OnMyBagSellItemClick()
    {
        // Sale uses two identifiers: m_userItemIdx is sent to the server, while m_idx is the key
        // for the price lookup in the tables.
        if( null == m_uiMyBagDetailData )
        {
            return;
        }

        long userItemIdx    = m_uiMyBagDetailData.m_userItemIdx;
        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        string itemType     = m_uiMyBagDetailData.m_type;
        string equipped     = m_uiMyBagDetailData.m_equipped;

        // The gold box type and the price are used only in the confirm dialog of the unequipped
        // branch.
        MessageBoxType msgType  = MessageBoxType.message_gold;
        string messageContext   = string.Empty;
        // Price stays 0 when no table row is found. It is set to 0 for tickets and is never looked
        // up for boosts.
        long price              = 0;
        

        if (itemType == ItemType.rod.ToString())
        {
            // 낚시대 판매가격
            TBRodEnchant userTableRodEnchant = SingletonMonoBehaviour< TableManager >.Instance.GetRodEnchant(nonUserItemIdx);
            if (userTableRodEnchant != null)
            {
                price = userTableRodEnchant.SellPrice;
            }
        }
        else if (itemType == ItemType.reel.ToString())
        {
            // 릴 판매가격
            TBReelEnchant userTableReelEnchant = SingletonMonoBehaviour< TableManager >.Instance.GetReelEnchant(nonUserItemIdx);
            if (userTableReelEnchant != null)
            {
                price = userTableReelEnchant.SellPrice;
            }
        }
        else if (itemType == ItemType.fish_line.ToString())
        {
            // 낚싯줄 판매가격
            TBFishLine tableFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(nonUserItemIdx);
            if (tableFishLine != null)
            {
                price = tableFishLine.SellPrice;
            }
        }
        else if (itemType == ItemType.fish_bait.ToString())
        {
            // 낚시 미끼 판매가격
            TBFishBait tableFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(nonUserItemIdx);
            if (tableFishBait != null)
            {
                price = tableFishBait.SellPrice;
            }
        }
        else if (itemType == ItemType.ground_bait.ToString())
        {
            // 넙치 미끼 판매가격
            TBGroundBait tableGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(nonUserItemIdx);
            if (tableGroundBait != null)
            {
                price = tableGroundBait.SellPrice;
            }
        }
        else if (itemType == ItemType.ticket.ToString())
        {
            // 티켓 판매가격
            TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(nonUserItemIdx);
            if (tableTicket != null)
            {
                price = 0;
            }
        }
        else if (itemType == ItemType.boost.ToString())
        {
            // 버프 판매가격
        }


        // An equipped item only gets an information box whose OK does nothing, and no sale packet
        // is sent.
        if (equipped == "y")
        {
            // 장착 아이템은 판매 불가
            messageContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_01");
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04"), 
                                                                                    messageContext, this.gameObject, okHandler, null, MessageBoxType.message_default);                                                            
        }
        else
        {
            string itemNames = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_04");
            messageContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_07");
            // 확인
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                // The lambda captures userItemIdx and itemType, so the packet uses the values read
                // when the button was clicked, even if the record changes before OK is pressed.
                Zenderex.Network.Packet.ItemSell(SingletonMonoBehaviour<AppController>.Instance.UIdx,
                                          SingletonMonoBehaviour<AppController>.Instance.AdmitCode, 
                                          userItemIdx, itemType, 
                                          this.gameObject, ItemSellCallBack);
            };

            // 취소
            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
                return;
            };

            // Confirm box with the sell title and price; cancel does nothing.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(itemNames,
                                                                                    messageContext, this.gameObject, okHandler, cancelHandler, msgType, price);
        }
    }

    // 판매 아이템에 대한 처리
    private void ItemSellCallBack(IDictionary json)
    {
        // The result code is unboxed directly, so the response must hold a boxed long under
        // "code"; any other type throws.
        long resultCode     = (long)json["code"];

        // On success the sale is applied to app state, currency displays are refreshed, and this
        // view is removed because the item no longer exists. On failure the shared error handler
        // runs and the view stays open.
        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvItemSell(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }
    ///////////// 판매 버튼 : end ////////////////

    // 장착
    public void OnMyBagWearItemClick()
    {
        // Builds an item name for the confirm text, then either shows an "already equipped" box or
        // asks for confirmation and sends ItemEquip.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        long userItemIdx    = m_uiMyBagDetailData.m_userItemIdx;
        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        // The level for rods and reels comes from the record's m_level, not from the enchant row's
        // Level used in the detail fill, so the two can differ if the record is stale.
        long level          = m_uiMyBagDetailData.m_level;
        string itemType     = m_uiMyBagDetailData.m_type;    
        string equipped     = m_uiMyBagDetailData.m_equipped;

        ////////////////// 비교코드 : start ////////////////////
        string itemName         = string.Empty;
        string messageContext   = string.Empty;

        if (itemType == ItemType.rod.ToString())
        {
            TBRodEnchant tableRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(nonUserItemIdx);
            if (tableRodEnchant != null)
            {
                TBRod tableRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tableRodEnchant.RodIdx);
                if (tableRod != null) 
                {
                    // For example, an m_level of 5 gives "+5" and then the localized rod name.
                    itemName = "+" + level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tableRod.NameCode);
                }
            } 
        }
        else if (itemType == ItemType.reel.ToString())
        {
            TBReelEnchant tableReelEnchant = SingletonMonoBehaviour< TableManager >.Instance.GetReelEnchant(nonUserItemIdx);
            if (tableReelEnchant != null)
            {
                TBReel tableReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tableReelEnchant.ReelIdx);
                if (tableReel != null) 
                {
                    itemName = "+" + level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tableReel.NameCode);
                }
            } 
        }
        else if (itemType == ItemType.fish_line.ToString())
        {
            TBFishLine tableFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(nonUserItemIdx);
            if(tableFishLine != null) 
            {
                itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableFishLine.NameCode);
            }
        }
        else if (itemType == ItemType.fish_bait.ToString())
        {
            TBFishBait tableFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(nonUserItemIdx);
            if (tableFishBait != null)
            {
                itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableFishBait.NameCode);
            }
        }
        else if (itemType == ItemType.ground_bait.ToString())
        {
            TBGroundBait tableGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(nonUserItemIdx);
            if (tableGroundBait != null)
            {
                itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableGroundBait.NameCode);
            }
        }
        else if (itemType == ItemType.ticket.ToString())
        {
            TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(nonUserItemIdx);
            if (tableTicket != null)
            {
                // For Type 6 tickets the name uses Value as a format argument, matching the ticket
                // detail fill.
                if (tableTicket.Type == 6)
                {
                    itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode, tableTicket.Value);
                }
                else
                {
                    itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode);
                }
            }
        }
        else if (itemType == ItemType.boost.ToString())
        {
        }

        // Only "y" blocks equipping; the box's OK does nothing.
        if (equipped == "y")
        {
            // 이미 장착된 아이템
            messageContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_01");
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05"), 
                                                                                    messageContext, this.gameObject, okHandler, null, MessageBoxType.message_default);
        }
        else
        {
            // 장착 가능
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("bag_button_equip_item");
            // The name sits above the popup_02 text with a blank line between them. If no table
            // row was found, the name is empty and the message starts with the two newlines.
            messageContext = itemName + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_02");
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                // The captured userItemIdx and itemType are sent, and ItemEquippedChangeCallBack
                // handles the reply.
                Zenderex.Network.Packet.ItemEquip(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
                                           userItemIdx, itemType, this.gameObject, ItemEquippedChangeCallBack);
            };

            // 취소
            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
                return;
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05"), 
                                                                                    messageContext, this.gameObject, okHandler, cancelHandler, MessageBoxType.message_default);
        }
        ////////////////// 비교코드 : end ////////////////////
    }

    /// <summary>
    /// On success, app state is updated, the local record is marked "y", and SetMyBagDetail redraws
    /// the view so the equipped mark appears without reopening it. The confirmation sound plays
    /// last.
    /// </summary>
    private void ItemEquippedChangeCallBack(IDictionary json)
    {
        long resultCode     = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvItemEquippedChange(json);
            m_uiMyBagDetailData.m_equipped = "y";
            SetMyBagDetail();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("bag_button_equip_item_ok");
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    // 장착  버프아이템
    public void OnItemEquipBoosterClick()
    {
        // Blocks equipping when the last booster slot is in use; otherwise it shows a confirm box
        // whose OK sends ItemEquipBooster.
        if( null == m_uiMyBagDetailData )
        {
            return;
        }

        long userItemIdx = m_uiMyBagDetailData.m_userItemIdx;

        string messageContext   = string.Empty;
        string titleContext     = string.Empty;
        string messageContext2  = string.Empty;

        //boost 마지막 슬롯이 사용중이면 장착불가
        bool isBoosterSlotEmpty = true;
        // The loop visits every index, but only the last one, where i + 1 equals the count,
        // changes the result. For example, with 3 boosters only GetEquipBooster(2) is checked, and
        // its IsUse decides. With a count of 0 the loop is skipped and the slot counts as empty.
        if(SingletonMonoBehaviour<AppController>.Instance.UserItemBoosterCount>0)
        {
            for(int i=0;i<SingletonMonoBehaviour<AppController>.Instance.UserItemBoosterCount;i++)
            {
                if(SingletonMonoBehaviour<AppController>.Instance.UserItemBoosterCount == i+1)
                {
                    EquipItem boosterItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipBooster(i);

                    if(boosterItem.IsUse)
                    {
                        isBoosterSlotEmpty = false;
                    }
                    else
                    {
                        isBoosterSlotEmpty = true;
                    }
                }
            }
        }

        // A used last slot shows an information box whose OK does nothing.
        if(false == isBoosterSlotEmpty )
        {
            UIMessageBoxController.DelegateOk okHandler1 = () =>
            {
                return;
            };
            titleContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");    // 알림
            messageContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_10");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
                messageContext, this.gameObject, okHandler1, null, MessageBoxType.message_default);
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("bag_button_equip_item");

            // 장착 가능
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                Zenderex.Network.Packet.ItemEquipBooster(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
                    userItemIdx, this.gameObject, ItemEquipBoosterCallBack);
            };

            // 취소
            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
                return;
            };

            titleContext    = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_05");
            // messageContext is still empty at this point, so the message is the two newlines
            // followed by the popup_02 text.
            messageContext  = messageContext
                + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_02");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
                messageContext, this.gameObject, okHandler, cancelHandler, MessageBoxType.message_default);
        }
    }

    /// <summary>
    /// Mirrors the equip callback: on success it updates app state, sets "y", redraws and plays the
    /// confirmation sound.
    /// </summary>
    private void ItemEquipBoosterCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            // The response is applied through AppController before the local record changes, so
            // the redraw afterwards starts from updated app state.
            SingletonMonoBehaviour<AppController>.Instance.RecvItemEquipBooster(json);
            m_uiMyBagDetailData.m_equipped = "y";
            SetMyBagDetail();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("bag_button_equip_item_ok");
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    // 수리 팝업
    public void OnMyBagRepairPopupClick()
    {
        // m_count is treated as current durability and compared with the enchant row's maximum.
        // For other item types, or when no row exists, the maximum stays 0, so any non-negative
        // count shows the "already full" box.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        long count          = m_uiMyBagDetailData.m_count;  // 내구도
        string itemType     = m_uiMyBagDetailData.m_type;

        long maxDurability  = 0;
        string messageContext = string.Empty;

        if (itemType == ItemType.rod.ToString())
        {
            TBRodEnchant tableRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(nonUserItemIdx);
            if (tableRodEnchant != null)
            {
                maxDurability = tableRodEnchant.Durability;
            }
        }
        else if (itemType == ItemType.reel.ToString())
        {
            TBReelEnchant tableReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(nonUserItemIdx);
            if (tableReelEnchant != null)
            {
                maxDurability = tableReelEnchant.Durability;
            }
        }

        // For example, a count of 50 against a Durability of 50 shows the full box, while a count
        // of 30 opens the repair panel, whose result returns under "repair_data".
        if (maxDurability <= count)
        {
            messageContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_03");
            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05"), 
                                                                                messageContext, this.gameObject, okHandler, null, MessageBoxType.message_default);
        }
        else
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("detail_data", m_uiMyBagDetailData);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(MyBagRepairPopup)", dic, CheckPopupCallBack);
        }        
    } 

    // 버프아이템 해제
    public void OnItemReleaseBoosterClick()
    {
        // Asks for confirmation, then sends ItemReleaseBooster with m_userItemIdx.
        if( null == m_uiMyBagDetailData )
        {
            return;
        }

        long userItemIdx        = m_uiMyBagDetailData.m_userItemIdx;
        string messageContext   = string.Empty;
        string titleContext     = string.Empty;
        string messageContext2  = string.Empty;
        titleContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_12");
        messageContext2 = string.Empty;
        // messageContext2 is empty, so the message is only the mybag_item_usedout_text_01 string.
        messageContext = messageContext2 + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_usedout_text_01");

        UIMessageBoxController.DelegateOk okHander = () =>
        {
            Zenderex.Network.Packet.ItemReleaseBooster(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
                userItemIdx, this.gameObject, ItemReleaseBoosterCallBack);
        };

        UIMessageBoxController.DelegateCancel cancelHandler = () =>
        {
            return;
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
                messageContext, this.gameObject, okHander, cancelHandler, MessageBoxType.message_default);
    }

    /// <summary>
    /// On success the record is marked "n" and redrawn. In the boost fill that hides the release
    /// button and shows the boost button again.
    /// </summary>
    private void ItemReleaseBoosterCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvItemReleaseBooster(json);
            m_uiMyBagDetailData.m_equipped = "n";
            SetMyBagDetail();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    //////////////// 사용 버튼에 대한 처리 : start /////////////
    // 상자 등을 사용하여 경험치 획득
    public void OnItemUseExpClick()
    {
        // CDebug trace messages mark each step of the use-exp flow, from this click through the
        // callback.
        CDebug.logFormat("Missing Test, {0}", "OnItemUseExpClick");

        if( null == m_uiMyBagDetailData )
        {
            return;
        }

        long userItemIdx    = m_uiMyBagDetailData.m_userItemIdx;
        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        string itemName     = string.Empty;

        string messageContext   = string.Empty;
        string titleContext     = string.Empty;
        string messageContext2  = string.Empty;

        // The ticket row gives only the name for the confirm text; when the row is missing, the
        // name is empty and the message starts with the two newlines.
        TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(nonUserItemIdx);
        if (tableTicket != null)
        {
            itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode);
        }

        titleContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_08");
        messageContext2 = itemName + "\n\n";
        messageContext = messageContext2 + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used_text_01");

        UIMessageBoxController.DelegateOk okHander = () =>
        {
            // Unity's overloaded == reports a destroyed GameObject as null, so this stops the
            // packet if the view was destroyed between opening the box and pressing OK.
            if( null == this.gameObject )
            {
                CDebug.logFormat( "Missing Test, {0}", "Packet.ItemUseExp, gameobject is null" );
                return;
            }

            CDebug.logFormat( "Missing Test, {0}", "Packet.ItemUseExp" );
            Zenderex.Network.Packet.ItemUseExp(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
                userItemIdx, this.gameObject, ItemUseExpCallBack);
        };

        UIMessageBoxController.DelegateCancel cancelHandler = () =>
        {
            return;
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
            messageContext, this.gameObject, okHander, cancelHandler, MessageBoxType.message_default);
    }

    // 상자 아이템을 사용하여 경험치 획득 완료로 팝업 변경
    private void ItemUseExpCallBack(IDictionary json)
    {
        CDebug.logFormat( "Missing Test, {0}", "ItemUseExpCallBack" );

        long resultCode = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvItemUseExp(json);

            //레벨 gauge update
            UISprite uiLevelGauge           = m_uiMyBagDetailData.m_uiLevelGauge;
            UILabel uiLevel                 = m_uiMyBagDetailData.m_uiLevel;
            UILabel uiLevelGaugePercent     = m_uiMyBagDetailData.m_uiLevelGaugePercent;
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
            // The gauge refresh targets the UISprite and labels taken from the record, and the
            // three extra widget arguments are passed as null.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateLevelGauage( uiLevel, uiLevelGauge, uiLevelGaugePercent, null, null, null, false );

            // The count is decremented locally rather than reread. For example, a count of 4
            // becomes 3 and the view redraws; a count of 1 becomes 0 and the view is removed.
            m_uiMyBagDetailData.m_count--;
            if (m_uiMyBagDetailData.m_count > 0)
            {
                CDebug.logFormat( "Missing Test, {0}", "SetMyBagDetail" );
                SetMyBagDetail();
            }
            else
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
            }

            // Only when AppSettings reports a virtual server, requestAllGifts is called with the
            // response and the reward_04 string.
            if (AppSettings.Instance.isVirtualServer)
                SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_04"), null);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    // 사용(티켓 아이템을 사용하여 어종 물고기 획득)
    public void OnItemUseMaterialClick()
    {
        // Same confirm flow as use-exp, but the packet is ItemUseMaterial, and its callback
        // reports the fish received instead of refreshing the level.
        if (m_uiMyBagDetailData == null)
        {
            return;
        }

        long userItemIdx    = m_uiMyBagDetailData.m_userItemIdx;
        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        string itemName     = string.Empty;

        string messageContext   = string.Empty;
        string titleContext     = string.Empty;
        string messageContext2  = string.Empty;

        TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(nonUserItemIdx);
        if (tableTicket != null)
        {
            itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode);
        }

        titleContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_08");
        messageContext2 = itemName + "\n\n";
        messageContext = messageContext2 + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used_text_01");

        UIMessageBoxController.DelegateOk okHander = () =>
        {
            Zenderex.Network.Packet.ItemUseMaterial(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
                userItemIdx, this.gameObject, ItemUseMaterialCallBack);
        };

        UIMessageBoxController.DelegateCancel cancelHandler = () =>
        {
            return;
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
            messageContext, this.gameObject, okHander, cancelHandler, MessageBoxType.message_default);
    }

    /// <summary>
    /// Unlike the use-exp callback, this one makes no AppController call. It decrements the local
    /// count, shows a toast and then redraws or closes the view.
    /// </summary>
    private void ItemUseMaterialCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == resultCode)
        {
            m_uiMyBagDetailData.m_count--;

            string itemName = string.Empty;

            TBTicket tableTicket = SingletonMonoBehaviour <TableManager>.Instance.GetTicket(m_uiMyBagDetailData.m_idx);
            if (tableTicket != null)
            {
                // Here the ticket's Value is the key into the fish table, while Type 6 tickets use
                // Value as a name format argument; what Value means depends on the ticket Type.
                TBFish tableFish = SingletonMonoBehaviour < TableManager >.Instance.GetFish(tableTicket.Value);
                if ( null != tableFish )
                {
                    itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableFish.NameCode);
                }
            }
            // The fish name and the amount 1 fill the bomulbox_ui_text_05 format. If no ticket or
            // fish row is found, the name argument is empty.
            string resultString = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", itemName, 1);

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(resultString, Global.ToastType.toast_default, 1f);

            // A count that reaches zero closes the view, because nothing is left to show.
            if (m_uiMyBagDetailData.m_count > 0)
            {
                SetMyBagDetail();
            }
            else
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
            }
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    // 보물 상자 사용 
    public void OnUseKeyClick()
    {
        // Chooses the treasure-box kind from the ticket's Value and, on OK, opens the treasure-box
        // panel with it. The count is not changed here, and no callback returns to this view.
        if( null == m_uiMyBagDetailData )
        {
            return;
        }

        long nonUserItemIdx = m_uiMyBagDetailData.m_idx;
        string itemName     = string.Empty;

        string messageContext   = string.Empty;
        string titleContext     = string.Empty;
        string messageContext2  = string.Empty;
        string treasureType     = "normal"; // "normal", "luxury"

        TBTicket tableTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(nonUserItemIdx);
        if (tableTicket != null)
        {
            itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableTicket.NameCode);
        }

        // Value 1 gives "normal" and 2 gives "luxury". Any other value, or a missing ticket row,
        // keeps the default "normal".
        if (tableTicket != null && tableTicket.Value == 1)
        {
            treasureType = "normal";
        }
        else if (tableTicket != null && tableTicket.Value == 2)
        {
            treasureType = "luxury";
        }

        titleContext = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_08");
        messageContext2 = itemName + "\n\n";
        messageContext = messageContext2 + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_used_text_01");

        UIMessageBoxController.DelegateOk okHander = () =>
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("treasure_data",          treasureType);
            // The treasure_data key carries the chosen string, and the null callback means no
            // result comes back to this controller.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UITreasureBox)", dic, null);
        };

        UIMessageBoxController.DelegateCancel cancelHandler = () =>
        {
            return;
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleContext,
            messageContext, this.gameObject, okHander, cancelHandler, MessageBoxType.message_default);
    }
    //////////////// 사용 버튼에 대한 처리 : end //////////////

    public void OnMyBagCloseDetailClick()
    {
        // Asks the view manager to remove this controller.
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
    }
    /// <summary>
    /// Sets the Inspector evolution button from the level-based check in
    /// UIHelper.isEnablItemEvolution. It does nothing when there is no record. Called at the end of
    /// the rod and reel fills and after an enchant result.
    /// </summary>
    private void updateEvolutionButtonEnable()
    {
        if (null == m_uiMyBagDetailData)
        {
            return;
        }
        m_uiEvolutionButton.isEnabled = UIHelper.isEnablItemEvolution(m_uiMyBagDetailData.m_level);
    }
}
