/*
 * Shows one ranking entry from a server record. A record with no ranking yet shows dashes and a
 * hidden flag. Any other record is filled with rank, country flag, user name, fish name, size and
 * capture map, using table lookups. setData is virtual so subclasses can add fields after the base
 * has filled these.
 */
using UnityEngine;

public class UIRankingScrollViewItem : MonoBehaviour {

    [SerializeField]
    private UILabel ranking;

    [SerializeField]
    private UISprite country;

    [SerializeField]
    private UILabel userName;

    [SerializeField]
    private UILabel fishName;

    [SerializeField]
    private UILabel region;
    
    [SerializeField]
    private UILabel fishSize;

    public UIRankingScrollViewItem() {

    }

    public virtual void setData(bool isDaily, int timeZoneOffset, RankingServer.S2CRankingData data) {
        if (data.isYetRanking()) {
            setNotRanking(data.userName, data.countryCode);
        } else {
            setRanking(isDaily, data);
        }
    }

    private void setNotRanking(string _userName, string _countryCode) {
        ranking.text = "-";
        
        // The flag is hidden rather than cleared, and setCountry turns it back on, so a row that
        // is filled again switches back correctly.
        country.gameObject.SetActive(false);

        userName.text = "-";
        fishName.text = "-";
        fishSize.text = "-";
        region.text = "-";
    }

    private void setRanking(bool isDaily, RankingServer.S2CRankingData data) {
        ranking.text = data.ranking.ToString();

        setCountry(data.countryCode);
        
        userName.text = data.userName;
        fishName.text = getFishName(data.fishId);
        fishSize.text = Util.fishSizeToStandardUnit(data.fishSize);
        region.text = getCaptureMapName(data.captureMapId);
    }
    
    private string getFishName(int fishId) {
        TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(fishId);
		// An unknown fish id gives an empty name instead of reading NameCode from a missing entry.
		if (fish == null) return string.Empty;
        return SingletonMonoBehaviour<TableManager>.Instance.GetString(fish.NameCode);
    }

    private void setCountry(string _countryCode) {
        string name = SingletonMonoBehaviour<TableManager>.Instance.getCountryFlagSpriteName(_countryCode);
        // An unknown or empty country code falls back to the sprite name looked up for "world".
        if (string.IsNullOrEmpty(name)) {
            name = SingletonMonoBehaviour<TableManager>.Instance.getCountryFlagSpriteName("world");
        } 

        // The flag is reactivated here because setNotRanking may have hidden it on this same row.
        country.gameObject.SetActive(true);
        country.spriteName = name;
    }

    private string getCaptureMapName(int captureMapId) {
        TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(captureMapId);
		// Same guard as getFishName: an unknown map id leaves the region label empty.
		if (map == null) return string.Empty;
        return SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
    }
}
