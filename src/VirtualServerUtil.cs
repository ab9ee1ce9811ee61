/*
 * Helpers for the in-process server: mapping a one-letter platform code to a name, getting the
 * current week number, and shuffling lists in place. Each shuffle walks the list once and swaps
 * each position with a random position anywhere in the list.
 */
using UnityEngine;
using System.Collections.Generic;


public class VirtualServerUtil : SA_NonMonoSingleton<VirtualServerUtil>
{
    public VirtualServerUtil()
    {
    }

    public string platformParamToData(string platformParam)
    {
        string _platform;

        // Only lowercase a, g and f are recognized. Anything else, including an empty string or
        // uppercase letters, becomes guest.
        if (platformParam == "a")
            _platform = "apple";
        else if (platformParam == "g")
            _platform = "google";
        else if (platformParam == "f")
            _platform = "facebook";
        else
            _platform = "guest";

        return _platform;
    }

    public int getWeekOfYear()
    {
        System.Globalization.DateTimeFormatInfo _dtfi = System.Globalization.DateTimeFormatInfo.CurrentInfo;
        System.Globalization.Calendar _calendar = _dtfi.Calendar;
        // Uses the device's current culture rules and local time. The same moment can therefore
        // give different week numbers on devices with different cultures.
        int _weekOfYear = _calendar.GetWeekOfYear(System.DateTime.Now, _dtfi.CalendarWeekRule, _dtfi.FirstDayOfWeek);
        return _weekOfYear;
    }

    public void shuffle(List<int> o)
    {
        for (int i = 0; i < o.Count; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so the index falls in 0
            // to Count-1. An empty list skips the loop entirely.
            int _randomIndex = UnityEngine.Random.Range(0, o.Count);

            if (_randomIndex == i)
            {
                continue;
            }

            int _temp = o[i];

            o[i] = o[_randomIndex];
            o[_randomIndex] = _temp;
        }
    }

    public void shuffle(List<string> o)
    {
        for (int i = 0; i < o.Count; i++)
        {
            int _randomIndex = UnityEngine.Random.Range(0, o.Count);

            if (_randomIndex == i)
            {
                continue;
            }

            string _temp = o[i];

            o[i] = o[_randomIndex];
            o[_randomIndex] = _temp;
        }
    }

    /// <summary>
    /// Limited to reference types. Int lists use the int overload, and string lists resolve to the
    /// non-generic string overload, not this one.
    /// </summary>
    public void shuffle<T>(List<T> o) where T : class
    {
        for (int i = 0; i < o.Count; i++)
        {
            int _randomIndex = UnityEngine.Random.Range(0, o.Count);

            if (_randomIndex == i)
            {
                continue;
            }

            T _temp = o[i];

            o[i] = o[_randomIndex];
            o[_randomIndex] = _temp;
        }
    }
}
