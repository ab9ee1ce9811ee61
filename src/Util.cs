/*
 * Static helpers shared by UI and scene code: finding children by exact object name, clearing a
 * hierarchy, building a quad mesh, formatting numbers, durations, dates and measurement units,
 * hashing, random strings, and a coroutine that counts down to a time on a label. Item names, unit
 * strings and 3D preview models come from the TableManager, ResourceManager, AppController and
 * ConfigManager singletons, so those must exist before these calls. The class keeps no state of
 * its own, and CheckToday keeps its only persistent value in PlayerPrefs. Several date helpers
 * treat server time strings as UTC and add the device's current UTC offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Util
{
	/// <summary>
	/// Searches go and all its descendants, inactive ones included, for a T whose GameObject name
	/// matches goName exactly (ordinal, case-sensitive). It returns the first hit in
	/// GetComponentsInChildren order, or null when go is null or nothing matches.
	/// </summary>
	public static T GetComponentInChildren<T>(GameObject go, string goName) where T : Component
	{
		if (go == null)
		{
			return default(T);
		}
		Component[] components = go.GetComponentsInChildren<T>(true);
		for (int i = 0; i < components.Length; i++)
		{
			if (components[i].gameObject.name.Equals(goName))
			{
				return (T)(object)components[i];
			}
		}
		return default(T);
	}

	/// <summary>
	/// Same search over Transforms, so any object matches by name whatever its components; go
	/// itself is a candidate too.
	/// </summary>
	public static GameObject GetGameObjectInChildren(GameObject go, string goName)
	{
		if (go == null)
		{
			return null;
		}
		Transform[] transforms = go.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < transforms.Length; i++)
		{
			if (transforms[i].gameObject.name.Equals(goName))
			{
				return transforms[i].gameObject;
			}
		}
		return null;
	}

	public static string GetComma(long number)
	{
		// Group separators come from the current culture, e.g. 1234567 gives "1,234,567" under an
		// English culture.
		string result = number.ToString("#,0");
		return result;
	}

	public static string GetCrearDate(long second)
	{
		// Round-trips through text into an int; a count outside int range fails TryParse and
		// leaves result 0, which formats as 1 minute.
		string value = second.ToString();
		int result;
		int.TryParse(value, out result);
		int days = result / 24 / 3600;
		int hours = result % 86400 / 3600;
		int minutes = result % 3600 / 60;
		string result2;
		// Only the largest nonzero unit is shown, raised by 1: 90000 s gives days 1 and shows 2,
		// 3700 s gives hours 1 and shows 2, and 59 s shows 1.
		if (days > 0)
		{
			result2 = string.Format("{0}일", days + 1);
		}
		else if (hours > 0)
		{
			result2 = string.Format("{0}시", hours + 1);
		}
		else
		{
			result2 = string.Format("{0}분", minutes + 1);
		}
		return result2;
	}

	/// <summary>
	/// Builds a 1×1 quad centred on the origin in the XY plane, with UVs covering the whole
	/// texture; triangles (0,1,2) and (2,1,3) share the edge between vertices 1 and 2.
	/// </summary>
	public static Mesh CreateMesh()
	{
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[]
		{
			new Vector3(0.5f, 0.5f, 0f),
			new Vector3(0.5f, -0.5f, 0f),
			new Vector3(-0.5f, 0.5f, 0f),
			new Vector3(-0.5f, -0.5f, 0f)
		};
		Vector2[] uv = new Vector2[]
		{
			new Vector2(1f, 1f),
			new Vector2(1f, 0f),
			new Vector2(0f, 1f),
			new Vector2(0f, 0f)
		};
		int[] triangles = new int[]
		{
			0,
			1,
			2,
			2,
			1,
			3
		};
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		return mesh;
	}

	public static void DestroyChildAll(Transform root)
	{
		// Children are copied into a list first because DestroyImmediate detaches each child at
		// once, which would shift childCount and the GetChild indices during the loop.
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < root.childCount; i++)
		{
			children.Add(root.GetChild(i));
		}
		foreach (Transform child in children)
		{
			UnityEngine.Object.DestroyImmediate(child.gameObject);
		}
	}

	public static void DisplayCurTime(UILabel Hour, UILabel Minute)
	{
		// Both fields are zero-padded to two digits, e.g. 9:05 shows as "09" and "05".
		string hourText = DateTime.Now.Hour.ToString();
		if (DateTime.Now.Hour < 10)
		{
			hourText = "0" + DateTime.Now.Hour.ToString();
		}
		string minuteText = DateTime.Now.Minute.ToString();
		if (DateTime.Now.Minute < 10)
		{
			minuteText = "0" + DateTime.Now.Minute.ToString();
		}
		Hour.text = hourText;
		Minute.text = minuteText;
	}

	/// <summary>
	/// Advances the parsed start by the whole days elapsed, plus 18 hours for each day in
	/// elapsedDays mod 15, minus the whole days contained in that shift. Example: 20 days elapsed
	/// gives cycleDay 5 and +90 hours, and hourShiftDays is 3.75, truncated to 3, so the result is
	/// start + 90 h + 17 days.
	/// </summary>
	public static DateTime GetCurStartTime(string stardTime)
	{
		DateTime now = DateTime.Now;
		TimeSpan elapsed = now - DateTime.Parse(stardTime);
		int elapsedSeconds = Convert.ToInt32(elapsed.TotalSeconds);
		int elapsedDays = elapsedSeconds / 24 / 3600;
		double cycleDay = elapsedDays % 15;
		DateTime result = DateTime.Parse(stardTime);
		result = result.AddHours(cycleDay * 18.0);
		double hourShiftDays = cycleDay * 18.0 / 24.0;
		return result.AddDays(elapsedDays - (int)hourShiftDays);
	}

	/// <summary>
	/// Draws each character independently from the 62 letters and digits. Random.Range's int
	/// overload excludes its upper bound, so the index stays in range. It uses Unity's shared
	/// random state, so results follow any Random.InitState seed.
	/// </summary>
	public static string RandomString(int length)
	{
		string characters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		StringBuilder stringBuilder = new StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			stringBuilder.Append(characters[UnityEngine.Random.Range(0, characters.Length)]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Hashes the UTF-8 bytes of input and returns the 16-byte digest as 32 lowercase hex
	/// characters.
	/// </summary>
	public static string GetMD5Hash(string input)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] bytes = Encoding.UTF8.GetBytes(input);
		bytes = md5.ComputeHash(bytes);
		StringBuilder stringBuilder = new StringBuilder();
		foreach (byte b in bytes)
		{
			stringBuilder.Append(b.ToString("x2").ToLower());
		}
		string result = stringBuilder.ToString();
		return result;
	}

	/// <summary>
	/// Returns rareCount copies of "1", e.g. 3 gives "111"; zero or negative gives an empty string.
	/// </summary>
	public static string GetRare(int rareCount)
	{
		string rare = string.Empty;
		for (int i = 0; i < rareCount; i++)
		{
			rare += "1";
		}
		return rare;
	}

	/// <summary>
	/// Compares itemType against the Global.ItemType names. Rods and reels resolve the enchant row
	/// first, then the base item, and prefix "+level", so a level 3 enchant gives "+3" followed by
	/// the localized name. A null lookup or an unhandled type leaves the empty string.
	/// </summary>
	public static string GetItemName(string itemType, long itemIdx)
	{
		string itemName = string.Empty;
		if (itemType == Global.ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
			if (rodEnchant != null)
			{
				TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
				if (rod != null)
				{
					itemName = "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
				}
			}
		}
		else if (itemType == Global.ItemType.reel.ToString())
		{
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
			if (reelEnchant != null)
			{
				TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
				if (reel != null)
				{
					itemName = "+" + reelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
				}
			}
		}
		else if (itemType == Global.ItemType.fish_line.ToString())
		{
			TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
			if (fishLine != null)
			{
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);
			}
		}
		else if (itemType == Global.ItemType.fish_bait.ToString())
		{
			TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
			if (fishBait != null)
			{
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);
			}
		}
		else if (itemType == Global.ItemType.ground_bait.ToString())
		{
			TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
			if (groundBait != null)
			{
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);
			}
		}
		else if (itemType == Global.ItemType.ticket.ToString())
		{
			TBTicket ticket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
			if (ticket != null)
			{
				// Tickets of Type 6 use the GetString overload that also takes ticket.Value, and
				// other types use the plain name.
				itemName = ((ticket.Type != 6) ? SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode) : SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode, ticket.Value));
			}
		}
		else if (itemType != Global.ItemType.boost.ToString() && itemType == Global.ItemType.currency.ToString())
		{
			TBCurrency currency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIdx);
			if (currency != null)
			{
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(currency.NameCode);
			}
		}
		return itemName;
	}

	/// <summary>
	/// Unloads the previous preview model, loads a rod-and-reel model and attaches it under root3D.
	/// A non-positive index is replaced by the matching equipped tool's ItemIdx, or by 1 when that
	/// tool is not in use, so callers can pass 0 to show the current gear.
	/// </summary>
	public static GameObject GetTackle3D(GameObject root3D, GameObject unLoadObject, long rodItemIdx = 0L, long reelItemIdx = 0L, bool isLayerChange = false)
	{
		if (unLoadObject != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(unLoadObject);
		}
		if (rodItemIdx <= 0)
		{
			EquipTool equipRod = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
			rodItemIdx = equipRod.ItemIdx;
			if (!equipRod.IsUse)
			{
				rodItemIdx = 1L;
			}
		}
		if (reelItemIdx <= 0)
		{
			EquipTool equipReel = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
			reelItemIdx = equipReel.ItemIdx;
			if (!equipReel.IsUse)
			{
				reelItemIdx = 1L;
			}
		}
		GameObject tackle = SingletonMonoBehaviour<ResourceManager>.Instance.LoadUITackle(rodItemIdx, reelItemIdx, isLayerChange);
		if (tackle != null)
		{
			// World rotation, position and scale are copied from root3D before parenting.
			// Assigning Transform.parent keeps the world pose, so the model lines up with the
			// anchor.
			tackle.transform.rotation = root3D.transform.rotation;
			tackle.transform.position = root3D.transform.position;
			tackle.transform.localScale = root3D.transform.localScale;
			tackle.transform.parent = root3D.transform;
			string emissionName = "_EmissionColor";
			MeshRenderer[] meshRenderers = tackle.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				// Renderer.materials returns this renderer's own material instances, so the dim
				// emission colour set below affects only this model.
				Material[] materials = meshRenderer.materials;
				int materialCount = materials.Length;
				if (materialCount <= 0)
				{
					continue;
				}
				for (int j = 0; j < materialCount; j++)
				{
					Material material = materials[j];
					if (material != null)
					{
						materials[j].SetColor(emissionName, new Color(0.1f, 0.1f, 0.1f));
					}
				}
			}
		}
		return tackle;
	}

	/// <summary>
	/// Same unload, load and attach sequence as GetTackle3D, for a fish chosen by grade index and
	/// without touching materials; returns null when loading yields nothing.
	/// </summary>
	public static GameObject GetFish3D(GameObject root3D, GameObject unLoadObject, long tbFishGradeIdx = 1L)
	{
		if (unLoadObject != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(unLoadObject);
		}
		GameObject fish = SingletonMonoBehaviour<ResourceManager>.Instance.LoadUIFish(tbFishGradeIdx);
		if (fish != null)
		{
			fish.transform.rotation = root3D.transform.rotation;
			fish.transform.position = root3D.transform.position;
			fish.transform.localScale = root3D.transform.localScale;
			fish.transform.parent = root3D.transform;
		}
		return fish;
	}

	/// <summary>
	/// The stored value is the next local midnight, as seconds since a fixed reference time. The
	/// check passes when nothing is stored (0) or that moment has been reached. With isSave the key
	/// then moves to the coming midnight, so it passes once per day: a call at 15:00 returns true
	/// and a second call at 23:00 returns false. Without isSave it only reports.
	/// </summary>
	public static bool CheckToday(string stringType, bool isSave = true)
	{
		int storedSeconds = PlayerPrefs.GetInt(stringType);
		bool result = false;
		DateTime now = DateTime.Now;
		DateTime tomorrow = DateTime.Now.AddDays(1.0).Date;
		TimeSpan nowSpan = now - DateTime.Parse("1970-01-01 09:00:00");
		TimeSpan tomorrowSpan = tomorrow - DateTime.Parse("1970-01-01 09:00:00");
		int nowSeconds = Convert.ToInt32(nowSpan.TotalSeconds);
		if (storedSeconds == 0 || storedSeconds <= nowSeconds)
		{
			storedSeconds = Convert.ToInt32(tomorrowSpan.TotalSeconds);
			if (isSave)
			{
				PlayerPrefs.SetInt(stringType, storedSeconds);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Parses timeString and adds the device's current offset from UTC, turning a UTC time into
	/// local time; with flowCompareServerTimeCheck it also adds
	/// ScheduleManager.FlowCompareServerTime seconds. A parse failure is logged and falls back to
	/// DateTime.Now instead of throwing.
	/// </summary>
	public static DateTime GetDateTimeCheck(string timeString, bool flowCompareServerTimeCheck = false)
	{
		DateTime result;
		try
		{
			DateTime utcNow = DateTime.UtcNow;
			DateTime now = DateTime.Now;
			TimeSpan utcOffset = now - utcNow;
			result = ((!flowCompareServerTimeCheck) ? (Convert.ToDateTime(timeString) + utcOffset) : (Convert.ToDateTime(timeString) + utcOffset).AddSeconds(SingletonMonoBehaviour<ScheduleManager>.Instance.FlowCompareServerTime));
		}
		catch (Exception ex)
		{
			result = DateTime.Now;
			Debug.LogError("convert time: " + ex.ToString() + " :" + timeString);
		}
		return result;
	}

	/// <summary>
	/// Formats seconds as HH:mm:ss with hours not capped at 24: 3725 gives "01:02:05" and 90000
	/// gives "25:00:00".
	/// </summary>
	public static string GetFormatTime(int second)
	{
		int hours = second / 60 / 60;
		int minutes = second % 3600 / 60;
		int seconds = second % 3600 % 60;
		return string.Format("{0:d2}", hours) + ":" + string.Format("{0:d2}", minutes) + ":" + string.Format("{0:d2}", seconds);
	}

	/// <summary>
	/// Folds whole hours into the minutes field: 3725 gives hourMinutes 60 plus 2, shown as
	/// "62:05".
	/// </summary>
	public static string GetFormatTimeMin(int second)
	{
		int hourMinutes = second / 60 / 60 * 60;
		int minutes = second % 3600 / 60;
		int seconds = second % 3600 % 60;
		return string.Format("{0:d2}", hourMinutes + minutes) + ":" + string.Format("{0:d2}", seconds);
	}

	/// <summary>
	/// Drops the seconds: 3725 gives "01:02".
	/// </summary>
	public static string GetFormatTimeHour(int second)
	{
		int hours = second / 60 / 60;
		int minutes = second % 3600 / 60;
		return string.Format("{0:d2}", hours) + ":" + string.Format("{0:d2}", minutes);
	}

	/// <summary>
	/// Treats the input as seconds with a fraction and joins the hundredths with a colon: 125.5
	/// gives minutes 2 and seconds 5.5, formatted "05.50", then "02:05:50".
	/// </summary>
	public static string GetFormatTimeMilliseconds(float millisecond)
	{
		int minutes = (int)(millisecond / 60f);
		float seconds = millisecond % 60f;
		string secondsText = seconds.ToString("00.00");
		secondsText = secondsText.Replace(".", ":");
		return minutes.ToString("00") + ":" + secondsText;
	}

	/// <summary>
	/// Parses both times as UTC and shifts them to local time, returning an empty string if either
	/// fails to parse. Day 0 yields a yy/MM/dd date range, and days 1–7 map Sunday to Saturday to
	/// localized names followed by a local HH:mm range. Any other day leaves the name empty, so
	/// only two spaces and the time range remain.
	/// </summary>
	public static string GetDayOfWeek(long day, string startTime, string endTime)
	{
		DateTime utcNow = DateTime.UtcNow;
		DateTime now = DateTime.Now;
		TimeSpan utcOffset = now - utcNow;
		DateTime startDate;
		DateTime endDate;
		try
		{
			startDate = Convert.ToDateTime(startTime) + utcOffset;
			endDate = Convert.ToDateTime(endTime) + utcOffset;
		}
		catch (Exception)
		{
			return string.Empty;
		}
		string result = string.Empty;
		if (day >= 0 && day <= 7)
		{
			switch ((int)day)
			{
			case 0:
				break;
			case 1:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_sun");
				break;
			case 2:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_mon");
				break;
			case 3:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_tue");
				break;
			case 4:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_wed");
				break;
			case 5:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_thu");
				break;
			case 6:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_fri");
				break;
			case 7:
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_sat");
				break;
			}
		}
		if (day == 0)
		{
			result = startDate.ToString("yy/MM/dd") + " ~ " + endDate.ToString("yy/MM/dd");
		}
		else
		{
			string dayName = result;
			result = dayName + "  " + startDate.ToString("HH:mm") + " ~ " + endDate.ToString("HH:mm");
		}
		return result;
	}

	/// <summary>
	/// Shifts a UTC time string to local time and shows only the yy/MM/dd date; an unparsable
	/// string gives an empty string.
	/// </summary>
	public static string GetFormatStringTime(string stringTime)
	{
		DateTime utcNow = DateTime.UtcNow;
		DateTime now = DateTime.Now;
		TimeSpan utcOffset = now - utcNow;
		DateTime localTime;
		try
		{
			localTime = Convert.ToDateTime(stringTime) + utcOffset;
		}
		catch (Exception)
		{
			return string.Empty;
		}
		string result = localTime.ToString("yy/MM/dd");
		return result;
	}

	/// <summary>
	/// go is set directly, while descendants come from GetComponentsInChildren without
	/// includeInactive, so inactive children keep their layer.
	/// </summary>
	public static void ChangeLayerAll(GameObject go, string layerName)
	{
		go.layer = LayerMask.NameToLayer(layerName);
		Transform[] transforms = go.GetComponentsInChildren<Transform>();
		for (int i = 0; i <= transforms.Length - 1; i++)
		{
			transforms[i].gameObject.layer = LayerMask.NameToLayer(layerName);
		}
	}

	/// <summary>
	/// True only on the Android player; every other platform, the editor included, returns false.
	/// </summary>
	public static bool CheckMobileRunTime()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Inclusive range test on System.Version values: client 1.2.0 with preVer 1.1.0 and curVer
	/// 1.3.0 returns true, as do the two bounds. A string that Version cannot parse throws from its
	/// constructor.
	/// </summary>
	public static bool CheckVersion(string client, string preVer, string curVer)
	{
		Version clientVersion = new Version(client);
		Version curVersion = new Version(curVer);
		Version preVersion = new Version(preVer);
		if (clientVersion <= curVersion && clientVersion >= preVersion)
		{
			return true;
		}
		return false;
	}

	public static string Base64Encode(string src, Encoding enc)
	{
		byte[] bytes = enc.GetBytes(src);
		return Convert.ToBase64String(bytes);
	}

	/// <summary>
	/// Reduces the screen size to its aspect ratio with Euclid's algorithm. For 1920×1080, 1080 %
	/// 1920 swaps the two, the remainders run 840, 240, 120, and 240 % 120 is 0, so the GCD is 120
	/// and the result is 16:9.
	/// </summary>
	public static void calcResolutionRadio(out int w_ratio, out int h_ratio)
	{
		int width = Screen.width;
		int height = Screen.height;
		int dividend;
		int divisor;
		if (width < height)
		{
			dividend = width;
			divisor = height;
		}
		else
		{
			dividend = height;
			divisor = width;
		}
		int remainder;
		while (dividend % divisor != 0)
		{
			remainder = dividend % divisor;
			dividend = divisor;
			divisor = remainder;
		}
		int gcd = divisor;
		w_ratio = width / gcd;
		h_ratio = height / gcd;
	}

	/// <summary>
	/// Parses "r|g|b" with 0–255 parts into 0–1 floats, e.g. "255|128|0" gives r 1, g about 0.502
	/// and b 0. The initializer starts from Color's default, so alpha stays 0. Null or empty input
	/// returns opaque white.
	/// </summary>
	public static Color strToColor(string strColor)
	{
		if (string.IsNullOrEmpty(strColor))
		{
			return Color.white;
		}
		string[] parts = strColor.Split('|');
		return new Color
		{
			r = Convert.ToSingle(parts[0]) / 255f,
			g = Convert.ToSingle(parts[1]) / 255f,
			b = Convert.ToSingle(parts[2]) / 255f
		};
	}

	/// <summary>
	/// Coroutine that rewrites timeLabel once a second with the time left until dateTime, parsing
	/// it again on each tick. The label turns red once the remaining time is at or below a positive
	/// warningSecond. callback gets false while time remains and true on the tick that reaches
	/// zero, and after that tick's one-second wait the loop ends. An empty dateTime shows zeros,
	/// reports true at once and stops.
	/// </summary>
	public static IEnumerator coRemainTimeCheck(string dateTime, UILabel timeLabel, int warningSecond, Action<bool> callback, Func<int, int, int, string> format = null)
	{
		if (string.IsNullOrEmpty(dateTime))
		{
			if (format == null)
			{
				timeLabel.text = string.Format("{0:d2}:{1:d2}:{2:d2}", 0, 0, 0);
			}
			else
			{
				timeLabel.text = format(0, 0, 0);
			}
			if (callback != null)
			{
				callback(true);
			}
			yield break;
		}
		bool loop = true;
		while (loop)
		{
			DateTime nextDate = DateTime.Parse(dateTime);
			TimeSpan remaining = nextDate - DateTime.Now;
			int second;
			int min;
			int hour;
			bool isEnd = true;
			// Seconds and Minutes are components while hours use TotalHours, so 1 day 2 h 3 min 4
			// s left shows "26:03:04".
			if (0.0 < remaining.TotalSeconds)
			{
				second = remaining.Seconds;
				min = remaining.Minutes;
				hour = (int)remaining.TotalHours;
				isEnd = false;
			}
			else
			{
				second = 0;
				min = 0;
				hour = 0;
				loop = false;
			}
			Color labelColor = Color.white;
			if (0 < warningSecond && remaining.TotalSeconds <= (double)warningSecond)
			{
				labelColor = Color.red;
			}
			timeLabel.color = labelColor;
			if (format == null)
			{
				timeLabel.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, min, second);
			}
			else
			{
				timeLabel.text = format(hour, min, second);
			}
			if (callback != null)
			{
				callback(isEnd);
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Returns the UTC offset in effect now for a system time-zone id, daylight saving included; a
	/// null or empty id gives the device's local offset. A failed lookup is logged and falls back
	/// to the local offset through the null case.
	/// </summary>
	public static TimeSpan getTimeZoneTimeSpan(string zoneId)
	{
		if (string.IsNullOrEmpty(zoneId))
		{
			return DateTimeOffset.Now.Offset;
		}
		try
		{
			TimeZoneInfo destinationTimeZone = TimeZoneInfo.FindSystemTimeZoneById(zoneId);
			DateTimeOffset dateTimeOffset = TimeZoneInfo.ConvertTime(DateTimeOffset.Now, destinationTimeZone);
			return dateTimeOffset.Offset;
		}
		catch (Exception ex)
		{
			CDebug.error(ex.ToString());
		}
		return getTimeZoneTimeSpan(null);
	}

	/// <summary>
	/// Minutes between that zone's current offset and serverTimeZoneOffset, taken as minutes too: a
	/// +09:00 zone (540) against a server offset of 0 gives 540.
	/// </summary>
	public static int getDiffTimeZoneOffsetWithServer(int serverTimeZoneOffset, string zoneId = null)
	{
		TimeSpan timeZoneTimeSpan = getTimeZoneTimeSpan(zoneId);
		int zoneOffset = (int)timeZoneTimeSpan.TotalMinutes;
		int result = zoneOffset - serverTimeZoneOffset;
		return result;
	}

	/// <summary>
	/// 125 gives "02:05"; hours are not wrapped, so 1500 gives "25:00".
	/// </summary>
	public static string minuteToStr(int minute)
	{
		int hours = minute / 60;
		int minutes = minute % 60;
		return string.Format("{0:00}:{1:00}", hours, minutes);
	}

	/// <summary>
	/// Picks the label key and a scale from the configured unit, then divides by 100 and shows two
	/// decimals. 4550 in meter mode gives "45.50" plus the cm string, and in inch_yard mode 4550 ×
	/// 0.3937 ≈ 1791.3, shown as "17.91". Any other unit leaves size 0 and the key null.
	/// </summary>
	public static string fishSizeToStandardUnit(long fishSize)
	{
		Global.eStandardUnit standardUnit = SingletonMonoBehaviour<ConfigManager>.Instance.StandardUnit;
		string unitKey = null;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			unitKey = "standardunit_cm";
			break;
		case Global.eStandardUnit.inch_yard:
			unitKey = "standardunit_in";
			break;
		}
		float size = 0f;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			size = (float)fishSize;
			break;
		case Global.eStandardUnit.inch_yard:
			size = (float)fishSize * 0.3936996f;
			break;
		}
		return string.Format("{0:0.00} {1}", size / 100f, SingletonMonoBehaviour<TableManager>.Instance.GetString(unitKey));
	}

	/// <summary>
	/// Same pattern with one decimal and no division by 100: 100 shows "100.0" with the m string,
	/// or 109.361, shown as "109.4", in yards.
	/// </summary>
	public static string fishLineToStandardUnit(float meter)
	{
		Global.eStandardUnit standardUnit = SingletonMonoBehaviour<ConfigManager>.Instance.StandardUnit;
		string unitKey = null;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			unitKey = "standardunit_m";
			break;
		case Global.eStandardUnit.inch_yard:
			unitKey = "standardunit_yd";
			break;
		}
		float length = 0f;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			length = meter;
			break;
		case Global.eStandardUnit.inch_yard:
			length = meter * 1.09361f;
			break;
		}
		return string.Format("{0:0.0} {1}", length, SingletonMonoBehaviour<TableManager>.Instance.GetString(unitKey));
	}

	/// <summary>
	/// Single pass over the list; an empty list leaves min at int.MaxValue and max at int.MinValue,
	/// so min ends above max.
	/// </summary>
	public static void getMinMax(List<int> list, out int min, out int max)
	{
		min = int.MaxValue;
		max = int.MinValue;
		foreach (int value in list)
		{
			if (min > value)
			{
				min = value;
			}
			if (max < value)
			{
				max = value;
			}
		}
	}

	public static class EnumUtil<T>
	{
		/// <summary>
		/// Case-sensitive lookup through Enum.Parse, which also accepts numeric strings; an unknown
		/// name or null throws instead of returning a default.
		/// </summary>
		public static T Parse(string s)
		{
			return (T)Enum.Parse(typeof(T), s);
		}
	}
}
