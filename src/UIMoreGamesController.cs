using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIMoreGamesController : ViewController
{	
	#region members
	
	[SerializeField] List<MoreGames>	m_moreGames = new List<MoreGames>();
	
	#endregion
	#region methods
	
	public override void CreateContents()
	{
		setDatas();
		requestMoreGamesTimer();
	}
	private void requestMoreGamesTimer()
	{
		long UIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string AdmitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		
		Zenderex.Network.Packet.MoreGamesTimer(UIdx, AdmitCode, gameObject, moreGamesTimerCallBack);
	}
	private void moreGamesTimerCallBack(IDictionary json)
	{
		StopAllCoroutines();
		
		long code = (long)json["code"];
		
		if(code == (long)NetTable.ResultInfo.success)
		{
			IList datas = (IList)json["datas"];
				
			if(datas == null)
				return;
				
			for(int i=0; i<datas.Count; ++i)
			{
				IDictionary data = (IDictionary)datas[i];
				long tableId = (long)data["idx"];
				string nextDate = (string)data["nextDate"];
				MoreGames moreGames = m_moreGames.Where(m => m.tableIdx == tableId).FirstOrDefault();
				
				if(moreGames == null)
					continue;
					
				moreGames.nextDate = nextDate;
				moreGames.isRemainTime = isRemainTime(nextDate);
				
				if(moreGames.isRemainTime)
					StartCoroutine(coRemainTimeCheck(moreGames));
				else
					setEmptyRemainTime(moreGames);
			}
			
			foreach(var m in m_moreGames)
			{
				var t = SingletonMonoBehaviour<TableManager>.Instance.GetMoreGames(m.tableIdx);
				
				if(t.IsReward == 0)
				{
					m.isRemainTime = false;
					setEmptyRemainTime(m);
				}
			}
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json as IDictionary);
		}
	}
	
	public void onClose()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}
	
	public void onClick()
	{
		UIMoreGamesData script = UIButton.current.GetComponentInParent<UIMoreGamesData>();
		
		if(null == script)
			return;
		
		long idx = script.idx;
		var table = SingletonMonoBehaviour<TableManager>.Instance.GetMoreGames(idx);
		
		if(table.IsReward == 0)
		{
			openUrl(idx);
		}
		else
		{
			MoreGames moreGames = m_moreGames.Where(m => m.tableIdx == idx).FirstOrDefault();
			
			if(moreGames == null)
				return;
				
			if(moreGames.isRemainTime)
			{
				openUrl(idx);
			}
			else
			{
				long UIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
				string AdmitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
				
				Zenderex.Network.Packet.MoreGamesReward(UIdx, idx, AdmitCode, gameObject, moreGamesRewardCallBack);
			}
		}
	}
	private void moreGamesRewardCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		
		if(code == (long)NetTable.ResultInfo.success)
		{
			long idx = (long)json["idx"];
			string nextDate = (string)json["nextDate"];
			MoreGames moreGames = m_moreGames.Where(m => m.tableIdx == idx).FirstOrDefault();
			
			if(moreGames == null)
				return;
			
			moreGames.nextDate = nextDate;
			moreGames.isRemainTime = isRemainTime(nextDate);
			
			if(moreGames.isRemainTime)
				StartCoroutine(coRemainTimeCheck(moreGames));
			else
				setEmptyRemainTime(moreGames);
			
			recvReward(json);
			openUrl(idx);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json as IDictionary);
		}
	}
	private void recvReward(IDictionary json)
	{
		long count = (long)json["reward_count"];
		string type = (string)json["reward_type"];
		string key = string.Empty;
		
		if(type.Equals("g"))
		{
			key = "name_item_currency_gold";
		}
		else if(type.Equals("c"))
		{
			key = "name_item_currency_cash";
		}
		else if(type.Equals("h"))
		{
			key = "name_item_currency_hook";
		}
		
		string str1 = SingletonMonoBehaviour<TableManager>.Instance.GetString(key);
		string str2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", str1, Util.GetComma(count));
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, str2, null);
	}
	private void openUrl(long idx)
	{
		var m = SingletonMonoBehaviour<TableManager>.Instance.GetMoreGames(idx);
		string str = null;
		
		#if UNITY_ANDROID
			str = m.GoogleUrl;
		#endif
		
		if(string.IsNullOrEmpty(str))
			return;
			
		Application.OpenURL(str);
	}
	private void setDatas()
	{
		for(int i=0; i<m_moreGames.Count; ++i)
		{
			MoreGames moreGames = m_moreGames[i];
			
			moreGames.isRemainTime = false;
				
			if(null != moreGames.remainTime)
				moreGames.remainTime.text = string.Empty;
			
			UIMoreGamesData script = moreGames.button.gameObject.AddComponent<UIMoreGamesData>();
			script.idx = moreGames.tableIdx;
		}
	}
	private bool isRemainTime(string nextDate)
	{
		DateTime next = DateTime.Parse(nextDate);
		TimeSpan timeSpan = next - DateTime.Now;
		
		if(timeSpan.TotalSeconds > 0)
		{
			return true;
		}
		
		return false;
	}
	private IEnumerator coRemainTimeCheck(MoreGames moreGames)
	{
		while(true)
		{
			DateTime nextDate = DateTime.Parse(moreGames.nextDate);
			TimeSpan timeSpan = nextDate - DateTime.Now;
			int second, min, hour;
			
			if(timeSpan.TotalSeconds > 0)
			{
				second = timeSpan.Seconds;
				min = timeSpan.Minutes;
				hour = (int)timeSpan.TotalHours;
				moreGames.isRemainTime = true;
				moreGames.remainTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, min, second);
			}
			else
			{
				second = 0;
				min = 0;
				hour = 0;
				moreGames.isRemainTime = false;
				setEmptyRemainTime(moreGames);
			}
			
			if(moreGames.isRemainTime == false)
				break;
			
			yield return new WaitForSeconds(1);
		}
	}
	private void setEmptyRemainTime(MoreGames moreGames)
	{
		if(moreGames == null)
			return;
			
		if(null == moreGames.remainTime)
			return;
		
		moreGames.remainTime.text = "00:00:00";
	}
	#endregion
	#region inner classes
	
	[Serializable]
	public class MoreGames
	{
		public int			tableIdx;
		
		public UIButton		button;
		public UILabel		remainTime;
		
		public string		nextDate	{ get; set; }
		public bool			isRemainTime{
										get;
										set; }
	}
	
	#endregion
}
