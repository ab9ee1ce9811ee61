/*
 * Moves the game's saved data between PlayerPrefs and a single JSON document. getData reads a
 * fixed set of PlayerPrefs string entries into the nested Data class, and setData writes them back
 * and then calls PlayerPrefs.Save. The key names in those two lists must stay paired with the same
 * fields. The mail path wraps the JSON in AES, using the IV and key from AppSettings, while the
 * cloud path uses plain JSON or its UTF-8 bytes. A restore writes every listed entry from the
 * document, so it replaces local values rather than merging with them.
 */
using UnityEngine;

/// <summary>
/// UserデータをplayerPref <--> json
/// </summary>
public class UserDataParser
{

	public UserDataParser()
	{

	}

	/// <summary>
	/// メールデータ作成
	/// </summary>
	/// <returns>The mail data.</returns>
	public string getMailData()
	{
		// AES.Encode receives the JSON text. setMailData must decode with the same IV and key for
		// the data to round-trip.
		Data data = getData();
		string json = JsonUtility.ToJson(data);

		string cryptedData = AES.Encode(json, 
			AppSettings.Instance.UserDBCryptoIV,
			AppSettings.Instance.UserDBCrypotKey);

		CDebug.logFormat("getMailData : {0}", cryptedData);

		return cryptedData;
	}

	/// <summary>
	/// メールからデータを取得
	/// </summary>
	/// <param name="data">Data.</param>
	public void setMailData(string data)
	{
		CDebug.logFormat("setMailData : {0}", data);
		// A null or empty mail body leaves PlayerPrefs untouched.
		if(string.IsNullOrEmpty(data))
		{
			return;
		}

		string jsonData = AES.Decode(data,
			AppSettings.Instance.UserDBCryptoIV,
			AppSettings.Instance.UserDBCrypotKey);

		CDebug.logFormat("setMailData json : {0}", jsonData);

		setData(jsonData);
	}


	private Data getData()
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, so an entry that was
		// never written still appears, empty, in the JSON.
		return new Data()
		{
			commonDB = getDB("CommonDB"),
			userDB = getDB("UserDB"),
			userGameDB = getDB("UserGameDB"),
			userPlatformDB = getDB("UserPlatformDB"),
			userNotificationDB = getDB("UserNotificationDB"),
			userAquariumDB = getDB("UserAquariumDB"),
			userToolInventoryDB = getDB("UserToolInventoryDB"),
			userItemInventoryDB = getDB("UserItemInventoryDB"),
			userWaterTankDB = getDB("UserWaterTankDB"),
			attendanceEventDB = getDB("AttendanceEventDB"),
			eventTimeEventDB = getDB("EventTimeEventDB"),
			userGiftBoxDB = getDB("UserGiftBoxDB"),
			fishRareProbabilityDB = getDB("FishRareProbabilityDB"),
			fishBookDB = getDB("FishBookDB"),
			userTotalPaymentClassDB = getDB("UserTotalPaymentClassDB"),
			userEvolutionMaterialDB = getDB("UserEvolutionMaterialDB"),
			couponDB = getDB("CouponDB"),

			logUserAttendanceRewardDB = getDB("LogUserAttendanceRewardDB"),
			logUserTutorialFinishRewardDB = getDB("LogUserTutorialFinishRewardDB"),
			logUserCaughtFishDB = getDB("LogUserCaughtFishDB"),
			logUserFishBookRewardDB = getDB("LogUserFishBookRewardDB"),
			logUserAdsRewardDB = getDB("LogUserAdsRewardDB"),
			logUserSNSShareDB = getDB("LogUserSNSShareDB"),
			logUserPaymentDB = getDB("LogUserPaymentDB"),
		};
	}
		
    public byte[] getCloudByteData()
    {
        string json = getCloudStringData();
        // Encoded as UTF-8. setCloudByteData decodes with the same encoding, so bytes produced
        // here round-trip.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
        return bytes;
    }

    public string getCloudStringData()
    {
        Data data = getData();
        return JsonUtility.ToJson(data);
    }

	public void setCloudByteData(byte[] bytes)
	{
		// Null bytes are ignored rather than clearing the saved data.
		if(null == bytes)
		{
			return;
		}

		string json = System.Text.Encoding.UTF8.GetString(bytes);
		setCloudStringData(json);
	}

	public void setCloudStringData(string json)
	{
		if(string.IsNullOrEmpty(json))
		{
			return;
		}

		setData(json);
	}

	private void setData(string json)
	{
		if(string.IsNullOrEmpty(json))
		{
			return;
		}

		// Each field holds a stored PlayerPrefs value as plain text. Whatever structure that text
		// has is not parsed here; it is written back as is.
		Data data = JsonUtility.FromJson<Data>(json);
		setDB("CommonDB", data.commonDB);
		setDB("UserDB", data.userDB);
		setDB("UserGameDB", data.userGameDB);
		setDB("UserPlatformDB", data.userPlatformDB);
		setDB("UserNotificationDB", data.userNotificationDB);
		setDB("UserAquariumDB", data.userAquariumDB);
		setDB("UserToolInventoryDB", data.userToolInventoryDB);
		setDB("UserItemInventoryDB", data.userItemInventoryDB);
		setDB("UserWaterTankDB", data.userWaterTankDB);
		setDB("AttendanceEventDB", data.attendanceEventDB);
		setDB("EventTimeEventDB", data.eventTimeEventDB);
		setDB("UserGiftBoxDB", data.userGiftBoxDB);
        setDB("FishRareProbabilityDB", data.fishRareProbabilityDB);
        setDB("FishBookDB", data.fishBookDB);
        setDB("UserTotalPaymentClassDB", data.userTotalPaymentClassDB);
		setDB("UserEvolutionMaterialDB", data.userEvolutionMaterialDB);
		setDB("CouponDB", data.couponDB);

		setDB("LogUserAttendanceRewardDB", data.logUserAttendanceRewardDB);
		setDB("LogUserTutorialFinishRewardDB", data.logUserTutorialFinishRewardDB);
		setDB("LogUserCaughtFishDB", data.logUserCaughtFishDB);
		setDB("LogUserFishBookRewardDB", data.logUserFishBookRewardDB);
		setDB("LogUserAdsRewardDB", data.logUserAdsRewardDB);
		setDB("LogUserSNSShareDB", data.logUserSNSShareDB);
		setDB("LogUserPaymentDB", data.logUserPaymentDB);

		// Writes the changed entries to disk now. Without this call they are saved only when Unity
		// saves PlayerPrefs on quit.
		PlayerPrefs.Save();
	}

    private string getDB(string key)
    {
        return PlayerPrefs.GetString(key);
    }


	private void setDB(string key, string json)
    {
		PlayerPrefs.SetString(key, json);
    }
	/// <summary>
	/// The field names become the JSON property names, so renaming one stops earlier exports from
	/// restoring that entry. There are 24 fields: 17 entries followed by 7 log entries.
	/// </summary>
	public class Data
	{
		public string commonDB;
		public string userDB;
		public string userGameDB;
		public string userPlatformDB;
		public string userNotificationDB;
		public string userAquariumDB;
		public string userToolInventoryDB;
		public string userItemInventoryDB;
		public string userWaterTankDB;
		public string attendanceEventDB;
		public string eventTimeEventDB;    
		public string userGiftBoxDB;
        public string fishRareProbabilityDB;
        public string fishBookDB;
        public string userTotalPaymentClassDB;
		public string userEvolutionMaterialDB;
		public string couponDB;

		public string logUserAttendanceRewardDB;
		public string logUserTutorialFinishRewardDB;
		public string logUserCaughtFishDB;
		public string logUserFishBookRewardDB;
		public string logUserAdsRewardDB;
		public string logUserSNSShareDB;
		public string logUserPaymentDB;
	}
}
