/*
 * Player settings kept in PlayerPrefs: three boolean toggles stored as 0 or 1, and a measurement
 * unit stored as the integer value of Global.eStandardUnit. The toggle getters treat any nonzero
 * value as true, and each toggle setter saves to disk immediately. When no unit is stored, it
 * falls back to a default chosen from the system language.
 */
using UnityEngine;

public class ConfigManager : SingletonMonoBehaviour<ConfigManager>
{
    #region Variables
    const string m_saveVibrateEffect    = "config_vibrate_effect";
    const string m_savePushAlram        = "config_push_alram";
    const string m_saveWaterRelection   = "config_water_reflection";
    const string m_standardUnit         = "config_standard_unit";
    #endregion

    public bool EnableVibrateEffect
   {
        get
        {
            // The default of 1 means an unset key reads as enabled; only a stored 0 turns the
            // effect off.
            int value = PlayerPrefs.GetInt(m_saveVibrateEffect, 1);
            if(value == 0) 
            {   
                return false;
            }
            return true;
        }
        set
        {
            if (value == false)
            {
                PlayerPrefs.SetInt(m_saveVibrateEffect, 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(m_saveVibrateEffect, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public bool EnablePushAlram
    {
        get
        {
            int value = PlayerPrefs.GetInt(m_savePushAlram, 1);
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
                PlayerPrefs.SetInt(m_savePushAlram, 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(m_savePushAlram, 1);
                PlayerPrefs.Save();
            }
        }
    }

    public bool EnableWaterReflection
    {
        get
        {
            int value = PlayerPrefs.GetInt(m_saveWaterRelection, 1);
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
                PlayerPrefs.SetInt(m_saveWaterRelection, 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(m_saveWaterRelection, 1);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Korean system language gives meter; every other language gives inch_yard.
    /// </summary>
    Global.eStandardUnit DefaultStandardUnit
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Korean ? Global.eStandardUnit.meter : Global.eStandardUnit.inch_yard;
        }
    }

    public Global.eStandardUnit StandardUnit
    {
        get
        {
            // While the key is unset, the default is recomputed on every read, so a change of
            // system language changes the result; once a unit is stored, that value wins. Example:
            // unset key plus Korean system language gives meter.
            return (Global.eStandardUnit)PlayerPrefs.GetInt(m_standardUnit, (int)DefaultStandardUnit);
        }
        set
        {
            // Unlike the toggles, this setter does not call PlayerPrefs.Save. The value reaches
            // disk only when a save happens elsewhere or when Unity saves PlayerPrefs at
            // application quit.
            PlayerPrefs.SetInt(m_standardUnit, (int)value);
        }
    }
}
