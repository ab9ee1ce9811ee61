/*
 * Two persisted on/off automation toggles, stored in PlayerPrefs as 0 or 1. Repurchase defaults to
 * off and water tank put defaults to on. Each setter writes and saves to disk at once. Awake reads
 * each toggle and writes it back, so a default value becomes explicitly stored.
 */
using UnityEngine;

public class AutoManager : SingletonMonoBehaviour<AutoManager>
{
    #region Variables
    const string m_saveRePurchase = "config_auto_repurchase";
    const string m_saveWaterTankPut = "config_auto_watertankput";
    #endregion

    public bool EnableRePurchase
    {
        get
        {
            int value = PlayerPrefs.GetInt(m_saveRePurchase, 0);
            // Any stored nonzero value reads as true, not only 1.
            if (value == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value == false)
            {
                PlayerPrefs.SetInt(m_saveRePurchase, 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(m_saveRePurchase, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public bool EnableWaterTankPut
    {
        get
        {
            // The default of 1 makes this toggle read as enabled until a 0 is stored, unlike
            // repurchase.
            int value = PlayerPrefs.GetInt(m_saveWaterTankPut, 1);
            if (value == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value == false)
            {
                PlayerPrefs.SetInt(m_saveWaterTankPut, 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(m_saveWaterTankPut, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public void Awake()
    {
        EnableRePurchase = EnableRePurchase;
        EnableWaterTankPut = EnableWaterTankPut;
    }
}
