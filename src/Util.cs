using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Static helpers; many read the TableManager, ResourceManager, AppController or ConfigManager
/// singleton instances.
/// </summary>
public class Util
{
	/// <summary>
	/// Includes inactive children and returns the first whose object name matches exactly; a null
	/// go or no match gives null.
	/// </summary>
	public static T GetComponentInChildren<T>(GameObject go, string goName) where T : Component
	{
		if (go == null)
		{
			return default(T);
		}
		Component[] componentsInChildren = go.GetComponentsInChildren<T>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].gameObject.name.Equals(goName))
			{
				return (T)(object)componentsInChildren[i];
			}
		}
		return default(T);
	}

	public static GameObject GetGameObjectInChildren(GameObject go, string goName)
	{
		if (go == null)
		{
			return null;
		}
		Transform[] componentsInChildren = go.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].gameObject.name.Equals(goName))
			{
				return componentsInChildren[i].gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Thousands separators follow the current culture: 1234567 gives "1,234,567" where commas are
	/// used.
	/// </summary>
	public static string GetComma(long number)
	{
		string result = string.Empty;
		result = number.ToString("#,0");
		return result;
	}

	/// <summary>
	/// Shows only the largest nonzero unit, counted one higher: 90 seconds gives 2 minutes, 7800
	/// seconds gives 3 hours. Values beyond int range fail to parse and read as 1 minute.
	/// </summary>
	public static string GetCrearDate(long second)
	{
		string value = second.ToString();
		int result;
		int.TryParse(value, out result);
		int num = result / 24 / 3600;
		int num2 = result % 86400 / 3600;
		int num3 = result % 3600 / 60;
		string result2;
		if (num > 0)
		{
			result2 = string.Format("{0}일", num + 1);
		}
		else if (num2 > 0)
		{
			result2 = string.Format("{0}시", num2 + 1);
		}
		else
		{
			result2 = string.Format("{0}분", num3 + 1);
		}
		return result2;
	}

	/// <summary>
	/// Unit quad centred on the origin in the XY plane, with UVs covering 0..1.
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
		// Children are collected first because destroying by index would shift childCount
		// mid-loop.
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < root.childCount; i++)
		{
			list.Add(root.GetChild(i));
		}
		foreach (Transform item in list)
		{
			UnityEngine.Object.DestroyImmediate(item.gameObject);
		}
	}

	public static void DisplayCurTime(UILabel Hour, UILabel Minute)
	{
		string text = DateTime.Now.Hour.ToString();
		if (DateTime.Now.Hour < 10)
		{
			text = "0" + DateTime.Now.Hour.ToString();
		}
		string text2 = DateTime.Now.Minute.ToString();
		if (DateTime.Now.Minute < 10)
		{
			text2 = "0" + DateTime.Now.Minute.ToString();
		}
		Hour.text = text;
		Minute.text = text2;
	}

	/// <summary>
	/// With d whole days elapsed and r = d mod 15, returns start + 18r hours + (d - floor(18r/24))
	/// days; for d = 3 that is +54 hours and +1 day.
	/// </summary>
	public static DateTime GetCurStartTime(string stardTime)
	{
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = now - DateTime.Parse(stardTime);
		int num = Convert.ToInt32(timeSpan.TotalSeconds);
		int num2 = num / 24 / 3600;
		double num3 = num2 % 15;
		DateTime result = DateTime.Parse(stardTime);
		result = result.AddHours(num3 * 18.0);
		double num4 = num3 * 18.0 / 24.0;
		return result.AddDays(num2 - (int)num4);
	}

	public static string RandomString(int length)
	{
		// Integer Random.Range excludes the max, so all 62 characters can be picked.
		string text = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		StringBuilder stringBuilder = new StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			stringBuilder.Append(text[UnityEngine.Random.Range(0, text.Length)]);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Hashes the UTF-8 bytes and returns 32 lowercase hex characters.
	/// </summary>
	public static string GetMD5Hash(string input)
	{
		MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
		byte[] bytes = Encoding.UTF8.GetBytes(input);
		bytes = mD5CryptoServiceProvider.ComputeHash(bytes);
		StringBuilder stringBuilder = new StringBuilder();
		byte[] array = bytes;
		foreach (byte b in array)
		{
			stringBuilder.Append(b.ToString("x2").ToLower());
		}
		string result = stringBuilder.ToString();
		return result;
	}

	/// <summary>
	/// Zero or negative counts give an empty string; 3 gives "111".
	/// </summary>
	public static string GetRare(int rareCount)
	{
		string text = string.Empty;
		for (int i = 0; i < rareCount; i++)
		{
			text += "1";
		}
		return text;
	}

	/// <summary>
	/// Returns empty when the type is unmatched, is boost, or any table lookup misses.
	/// </summary>
	public static string GetItemName(string itemType, long itemIdx)
	{
		string empty = string.Empty;
		if (itemType == Global.ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
			if (rodEnchant != null)
			{
				TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
				if (rod != null)
				{
					// The enchant level goes in front of the name, e.g. "+3" then the rod name.
					empty = "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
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
					empty = "+" + reelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
				}
			}
		}
		else if (itemType == Global.ItemType.fish_line.ToString())
		{
			TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
			if (fishLine != null)
			{
				empty = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);
			}
		}
		else if (itemType == Global.ItemType.fish_bait.ToString())
		{
			TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
			if (fishBait != null)
			{
				empty = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);
			}
		}
		else if (itemType == Global.ItemType.ground_bait.ToString())
		{
			TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
			if (groundBait != null)
			{
				empty = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);
			}
		}
		else if (itemType == Global.ItemType.ticket.ToString())
		{
			TBTicket ticket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
			if (ticket != null)
			{
				// Type 6 tickets pass ticket.Value into the name string.
				empty = ((ticket.Type != 6) ? SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode) : SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode, ticket.Value));
			}
		}
		else if (itemType != Global.ItemType.boost.ToString() && itemType == Global.ItemType.currency.ToString())
		{
			TBCurrency currency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(itemIdx);
			if (currency != null)
			{
				empty = SingletonMonoBehaviour<TableManager>.Instance.GetString(currency.NameCode);
			}
		}
		return empty;
	}

	public static GameObject GetTackle3D(GameObject root3D, GameObject unLoadObject, long rodItemIdx = 0L, long reelItemIdx = 0L, bool isLayerChange = false)
	{
		if (unLoadObject != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(unLoadObject);
		}
		// An index of zero or less falls back to the equipped item, or to 1 when nothing is in
		// use.
		if (rodItemIdx <= 0)
		{
			EquipTool equipTool = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
			rodItemIdx = equipTool.ItemIdx;
			if (!equipTool.IsUse)
			{
				rodItemIdx = 1L;
			}
		}
		if (reelItemIdx <= 0)
		{
			EquipTool equipTool2 = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
			reelItemIdx = equipTool2.ItemIdx;
			if (!equipTool2.IsUse)
			{
				reelItemIdx = 1L;
			}
		}
		GameObject gameObject = SingletonMonoBehaviour<ResourceManager>.Instance.LoadUITackle(rodItemIdx, reelItemIdx, isLayerChange);
		if (gameObject != null)
		{
			// World pose is copied before parenting, and assigning parent keeps the world
			// position, so the model sits on the root.
			gameObject.transform.rotation = root3D.transform.rotation;
			gameObject.transform.position = root3D.transform.position;
			gameObject.transform.localScale = root3D.transform.localScale;
			gameObject.transform.parent = root3D.transform;
			string name = "_EmissionColor";
			MeshRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<MeshRenderer>();
			MeshRenderer[] array = componentsInChildren;
			foreach (MeshRenderer meshRenderer in array)
			{
				// Reading materials gives this renderer its own instances, so the dark emission
				// leaves shared assets unchanged.
				Material[] materials = meshRenderer.materials;
				int num = materials.Length;
				if (num <= 0)
				{
					continue;
				}
				for (int j = 0; j < num; j++)
				{
					Material material = materials[j];
					if (material != null)
					{
						materials[j].SetColor(name, new Color(0.1f, 0.1f, 0.1f));
					}
				}
			}
		}
		return gameObject;
	}

	/// <summary>
	/// Same placement as GetTackle3D, without the emission change.
	/// </summary>
	public static GameObject GetFish3D(GameObject root3D, GameObject unLoadObject, long tbFishGradeIdx = 1L)
	{
		if (unLoadObject != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(unLoadObject);
		}
		GameObject gameObject = SingletonMonoBehaviour<ResourceManager>.Instance.LoadUIFish(tbFishGradeIdx);
		if (gameObject != null)
		{
			gameObject.transform.rotation = root3D.transform.rotation;
			gameObject.transform.position = root3D.transform.position;
			gameObject.transform.localScale = root3D.transform.localScale;
			gameObject.transform.parent = root3D.transform;
		}
		return gameObject;
	}

	/// <summary>
	/// Returns true at most once per local day per key. The stored value is seconds from a fixed
	/// reference to the next local midnight, and a true result moves it forward. With isSave false,
	/// the check passes without using up the day.
	/// </summary>
	public static bool CheckToday(string stringType, bool isSave = true)
	{
		int @int = PlayerPrefs.GetInt(stringType);
		bool result = false;
		DateTime now = DateTime.Now;
		DateTime dateTime = DateTime.Now.AddDays(1.0).Date;
		TimeSpan timeSpan = now - DateTime.Parse("1970-01-01 09:00:00");
		TimeSpan timeSpan2 = dateTime - DateTime.Parse("1970-01-01 09:00:00");
		int num = Convert.ToInt32(timeSpan.TotalSeconds);
		if (@int == 0 || @int <= num)
		{
			@int = Convert.ToInt32(timeSpan2.TotalSeconds);
			if (isSave)
			{
				PlayerPrefs.SetInt(stringType, @int);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// The string is treated as UTC and shifted by the device's current UTC offset. With the flag
	/// set, FlowCompareServerTime seconds are added. A parse failure is logged and returns the
	/// local time now.
	/// </summary>
	public static DateTime GetDateTimeCheck(string timeString, bool flowCompareServerTimeCheck = false)
	{
		DateTime result;
		try
		{
			DateTime utcNow = DateTime.UtcNow;
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now - utcNow;
			result = ((!flowCompareServerTimeCheck) ? (Convert.ToDateTime(timeString) + timeSpan) : (Convert.ToDateTime(timeString) + timeSpan).AddSeconds(SingletonMonoBehaviour<ScheduleManager>.Instance.FlowCompareServerTime));
		}
		catch (Exception ex)
		{
			result = DateTime.Now;
			Debug.LogError("convert time: " + ex.ToString() + " :" + timeString);
		}
		return result;
	}

	/// <summary>
	/// Hours are not capped: 90000 seconds gives "25:00:00".
	/// </summary>
	public static string GetFormatTime(int second)
	{
		int num = second / 60 / 60;
		int num2 = second % 3600 / 60;
		int num3 = second % 3600 % 60;
		return string.Format("{0:d2}", num) + ":" + string.Format("{0:d2}", num2) + ":" + string.Format("{0:d2}", num3);
	}

	public static string GetFormatTimeMin(int second)
	{
		// Hours are folded into minutes: 3725 seconds gives "62:05".
		int num = second / 60 / 60 * 60;
		int num2 = second % 3600 / 60;
		int num3 = second % 3600 % 60;
		return string.Format("{0:d2}", num + num2) + ":" + string.Format("{0:d2}", num3);
	}

	public static string GetFormatTimeHour(int second)
	{
		int num = second / 60 / 60;
		int num2 = second % 3600 / 60;
		return string.Format("{0:d2}", num) + ":" + string.Format("{0:d2}", num2);
	}

	/// <summary>
	/// The input is split by 60 and the decimal point becomes a colon: 75.5 gives "01:15:50".
	/// </summary>
	public static string GetFormatTimeMilliseconds(float millisecond)
	{
		int num = (int)(millisecond / 60f);
		float num2 = millisecond % 60f;
		string text = num2.ToString("00.00");
		text = text.Replace(".", ":");
		return num.ToString("00") + ":" + text;
	}

	/// <summary>
	/// A day of 0 shows start and end dates. Days 1 to 7 map Sunday to Saturday and add a start to
	/// end time range. Other values give only the time range. Unparsable times give an empty
	/// string.
	/// </summary>
	public static string GetDayOfWeek(long day, string startTime, string endTime)
	{
		DateTime utcNow = DateTime.UtcNow;
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = now - utcNow;
		DateTime dateTime;
		DateTime dateTime2;
		try
		{
			dateTime = Convert.ToDateTime(startTime) + timeSpan;
			dateTime2 = Convert.ToDateTime(endTime) + timeSpan;
		}
		catch (Exception)
		{
			return string.Empty;
		}
		string text = string.Empty;
		if (day >= 0 && day <= 7)
		{
			switch ((int)day)
			{
			case 0:
				break;
			case 1:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_sun");
				break;
			case 2:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_mon");
				break;
			case 3:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_tue");
				break;
			case 4:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_wed");
				break;
			case 5:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_thu");
				break;
			case 6:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_fri");
				break;
			case 7:
				text = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_day_sat");
				break;
			}
		}
		if (day == 0)
		{
			text = dateTime.ToString("yy/MM/dd") + " ~ " + dateTime2.ToString("yy/MM/dd");
		}
		else
		{
			string text2 = text;
			text = text2 + "  " + dateTime.ToString("HH:mm") + " ~ " + dateTime2.ToString("HH:mm");
		}
		return text;
	}

	public static string GetFormatStringTime(string stringTime)
	{
		DateTime utcNow = DateTime.UtcNow;
		DateTime now = DateTime.Now;
		TimeSpan timeSpan = now - utcNow;
		DateTime dateTime;
		try
		{
			dateTime = Convert.ToDateTime(stringTime) + timeSpan;
		}
		catch (Exception)
		{
			return string.Empty;
		}
		string result = string.Empty;
		result = dateTime.ToString("yy/MM/dd");
		return result;
	}

	public static void ChangeLayerAll(GameObject go, string layerName)
	{
		go.layer = LayerMask.NameToLayer(layerName);
		// Inactive children are skipped because includeInactive is not passed.
		Transform[] componentsInChildren = go.GetComponentsInChildren<Transform>();
		for (int i = 0; i <= componentsInChildren.Length - 1; i++)
		{
			componentsInChildren[i].gameObject.layer = LayerMask.NameToLayer(layerName);
		}
	}

	public static bool CheckMobileRunTime()
	{
		// True only on Android.
		if (Application.platform != RuntimePlatform.Android)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Inclusive range, preVer &lt;= client &lt;= curVer; Version throws on a malformed string.
	/// </summary>
	public static bool CheckVersion(string client, string preVer, string curVer)
	{
		Version version = new Version(client);
		Version version2 = new Version(curVer);
		Version version3 = new Version(preVer);
		if (version <= version2 && version >= version3)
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
	/// Runs Euclid's algorithm on the two sides: 1920x1080 has GCD 120, giving 16 and 9.
	/// </summary>
	public static void calcResolutionRadio(out int w_ratio, out int h_ratio)
	{
		int width = Screen.width;
		int height = Screen.height;
		int num;
		int num2;
		if (width < height)
		{
			num = width;
			num2 = height;
		}
		else
		{
			num = height;
			num2 = width;
		}
		int num3;
		while (num % num2 != 0)
		{
			num3 = num % num2;
			num = num2;
			num2 = num3;
		}
		int num4 = num2;
		w_ratio = width / num4;
		h_ratio = height / num4;
	}

	/// <summary>
	/// Expects "r|g|b" with parts from 0 to 255, e.g. "255|128|0". Alpha is never set, so it stays
	/// 0. Fewer than three parts throws.
	/// </summary>
	public static Color strToColor(string strColor)
	{
		if (string.IsNullOrEmpty(strColor))
		{
			return Color.white;
		}
		string[] array = strColor.Split('|');
		return new Color
		{
			r = Convert.ToSingle(array[0]) / 255f,
			g = Convert.ToSingle(array[1]) / 255f,
			b = Convert.ToSingle(array[2]) / 255f
		};
	}

	/// <summary>
	/// Reparses the target every second. The label turns red once remaining seconds reach
	/// warningSecond or below. After showing 00:00:00 it calls back with true and ends; an empty
	/// target does this at once.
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
			TimeSpan timeSpan = nextDate - DateTime.Now;
			int second;
			int min;
			int hour;
			bool isEnd = true;
			if (0.0 < timeSpan.TotalSeconds)
			{
				second = timeSpan.Seconds;
				min = timeSpan.Minutes;
				hour = (int)timeSpan.TotalHours;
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
			if (0 < warningSecond && timeSpan.TotalSeconds <= (double)warningSecond)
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
	/// An empty id, or an unknown one after logging, falls back to the device's own offset.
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
	/// Minutes by which the zone's offset exceeds serverTimeZoneOffset: a zone at +60 against a
	/// server at 0 gives 60.
	/// </summary>
	public static int getDiffTimeZoneOffsetWithServer(int serverTimeZoneOffset, string zoneId = null)
	{
		TimeSpan timeZoneTimeSpan = getTimeZoneTimeSpan(zoneId);
		int num = (int)timeZoneTimeSpan.TotalMinutes;
		int result = num - serverTimeZoneOffset;
		return result;
	}

	public static string minuteToStr(int minute)
	{
		int num = minute / 60;
		int num2 = minute % 60;
		return string.Format("{0:00}:{1:00}", num, num2);
	}

	/// <summary>
	/// fishSize / 100 is shown: 4550 reads "45.50" with the cm label, or about "17.91" with the
	/// inch label. An unlisted unit gives 0 and a null key.
	/// </summary>
	public static string fishSizeToStandardUnit(long fishSize)
	{
		Global.eStandardUnit standardUnit = SingletonMonoBehaviour<ConfigManager>.Instance.StandardUnit;
		string text = null;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			text = "standardunit_cm";
			break;
		case Global.eStandardUnit.inch_yard:
			text = "standardunit_in";
			break;
		}
		float num = 0f;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			num = (float)fishSize;
			break;
		case Global.eStandardUnit.inch_yard:
			num = (float)fishSize * 0.3936996f;
			break;
		}
		return string.Format("{0:0.00} {1}", num / 100f, SingletonMonoBehaviour<TableManager>.Instance.GetString(text));
	}

	/// <summary>
	/// 100 reads "100.0" with the metre label, or "109.4" with the yard label.
	/// </summary>
	public static string fishLineToStandardUnit(float meter)
	{
		Global.eStandardUnit standardUnit = SingletonMonoBehaviour<ConfigManager>.Instance.StandardUnit;
		string text = null;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			text = "standardunit_m";
			break;
		case Global.eStandardUnit.inch_yard:
			text = "standardunit_yd";
			break;
		}
		float num = 0f;
		switch (standardUnit)
		{
		case Global.eStandardUnit.meter:
			num = meter;
			break;
		case Global.eStandardUnit.inch_yard:
			num = meter * 1.09361f;
			break;
		}
		return string.Format("{0:0.0} {1}", num, SingletonMonoBehaviour<TableManager>.Instance.GetString(text));
	}

	/// <summary>
	/// An empty list leaves min at int.MaxValue and max at int.MinValue.
	/// </summary>
	public static void getMinMax(List<int> list, out int min, out int max)
	{
		min = int.MaxValue;
		max = int.MinValue;
		foreach (int item in list)
		{
			if (min > item)
			{
				min = item;
			}
			if (max < item)
			{
				max = item;
			}
		}
	}

	public static class EnumUtil<T>
	{
		/// <summary>
		/// Case-sensitive; throws on a name that is not in T.
		/// </summary>
		public static T Parse(string s)
		{
			return (T)Enum.Parse(typeof(T), s);
		}
	}
}
