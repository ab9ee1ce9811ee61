/*
 * Fills one row of the package item list from an item index, a type string and a count. setData
 * picks a per-type setter: reel, rod and fish_line write the name, grade and damage, while bait,
 * ticket and currency hide grade and damage and move the name to y = 0. Count and icon are set for
 * every type, including unknown ones, which keep the prefab's name, grade and damage labels.
 */
using System;
using UnityEngine;

public class UIPurchasePackageScrollItem : MonoBehaviour
{
    /// <summary>
    /// 아이콘
    /// </summary>
    [SerializeField]
    private UITexture m_icon;

    /// <summary>
    /// 이름
    /// </summary>
    [SerializeField]
    private UILabel m_name;

    /// <summary>
    /// 등급
    /// </summary>
    [SerializeField]
    private UILabel m_grade;

    /// <summary>
    /// 데미지
    /// </summary>
    [SerializeField]
    private UILabel m_damage;

    /// <summary>
    /// 개수
    /// </summary>
    [SerializeField]
    private UILabel m_count;

    /// <summary>
    /// Type strings are matched exactly and case-sensitively.
    /// </summary>
    public void setData(long itemIdx, string itemType, long itemCount)
    {
        switch (itemType)
        {
            case "reel":        setReel(itemIdx);       break;
            case "rod":         setRod(itemIdx);        break;
            case "fish_line":   setFishLine(itemIdx);   break;
            case "fish_bait":   setFishBait(itemIdx);   break;
            case "ticket":      setTicket(itemIdx);     break;
            case "currency":    setCurrency(itemIdx);   break;
            default:
                break;
        }

        setCount(itemCount);
        setIcon(itemIdx, itemType);
    }

    private void setReel(long itemIdx)
    {
        // Reels are given by enchant index; the enchant row leads to the base reel for the name
        // and grade. A missing row at either step leaves all three labels unchanged.
        TBReelEnchant tbReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
        if (null == tbReelEnchant)
        {
            return;
        }

        TBReel tbReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tbReelEnchant.ReelIdx);
        if (null == tbReel)
        {
            return;
        }

        // Example: Level 3 with a name string "Reel" gives "+3Reel", with no space between them.
        m_name.text = "+" + tbReelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbReel.NameCode);
        setGrade(tbReel.Rare);
        setDamage(tbReelEnchant.Damage);
    }

    private void setRod(long itemIdx)
    {
        // Same two-step lookup as setReel: enchant row first, then the base rod.
        TBRodEnchant tbRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
        if (null == tbRodEnchant)
        {
            return;
        }

        TBRod tbRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tbRodEnchant.RodIdx);
        if (null == tbRod)
        {
            return;
        }

        m_name.text = "+" + tbRodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbRod.NameCode);
        setGrade(tbRod.Rare);
        setDamage(tbRodEnchant.Damage);
    }

    private void setFishLine(long itemIdx)
    {
        TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
        if (null == tbFishLine)
        {
            return;
        }

        m_name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishLine.NameCode);
        setGrade(tbFishLine.Rare);
        setDamage(tbFishLine.Damage);
    }

    private void setFishBait(long itemIdx)
    {
        TBFishBait tbFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
        if (null == tbFishBait)
        {
            return;
        }

        m_name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishBait.NameCode);
        m_grade.gameObject.SetActive(false);
        m_damage.gameObject.SetActive(false);
        nameMoveToCenterY();
    }

    private void setTicket(long itemIdx)
    {
        TBTicket tbTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
        if (null == tbTicket)
        {
            return;
        }

        // Type 6 tickets pass Value as a format argument to the name string; every other type uses
        // the plain string.
        if (6 == tbTicket.Type)
        {
            m_name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode, tbTicket.Value);
        }
        else
        {
            m_name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode);
        }

        m_grade.gameObject.SetActive(false);
        m_damage.gameObject.SetActive(false);
        nameMoveToCenterY();
    }

    private void setCurrency(long itemIdx)
    {
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIdx);
        // A missing currency row leaves the name unchanged, but grade and damage are still hidden.
        if(null != tbCurrency)
        {
            m_name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbCurrency.NameCode);
        }

        m_grade.gameObject.SetActive(false);
        m_damage.gameObject.SetActive(false);
        nameMoveToCenterY();
    }

    private void setDamage(long damage)
    {
        // Reads as the localized label, then " : ", then Util.GetComma of the damage value.
        m_damage.text =  SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + Util.GetComma(damage);
    }

    private void setGrade(long rare)
    {
        // rare is narrowed to int for Util.GetRare.
        m_grade.text = Util.GetRare((int)rare);
    }

    private void setCount(long count)
    {
        // Example: a count of 10 gives "10 " followed by the localized name_item_ui_common_01
        // string.
        m_count.text = string.Format("{0} {1}", count, SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01"));
    }
    
    /// <summary>
    /// Keeps x and z and sets local y to 0; used when the name is the only label left visible.
    /// </summary>
    private void nameMoveToCenterY()
    {
        Vector3 position = m_name.transform.localPosition;
        position.y = 0.0f;
        m_name.transform.localPosition = position;
    }

    private void setIcon(long itemIdx, string itemType){
        // The icon is loaded by type and index, after the type setter has run.
        m_icon.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx);
    }
}
