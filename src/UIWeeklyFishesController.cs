/*
 * Shows the weekly fishes list: the first CreateContents requests it from the server, and a
 * successful reply rebuilds the grid with one item per entry, each given its fish index and
 * status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWeeklyFishesController : ViewController
{
	[SerializeField]
	private UIPanel m_scrollViewPanel = null;
	[SerializeField]
	private UIGrid m_scrollViewGrid = null;
	[SerializeField]
	private GameObject m_scrollItemPrefab = null;

	[SerializeField]
	private GameObject m_block = null;

	/// <summary>
	/// Set on the first CreateContents and never cleared here, so the list is requested once per
	/// controller instance.
	/// </summary>
	private bool m_isCheckCreateContents = false;

	public override void CreateContents()
	{
		if (m_isCheckCreateContents)
		{
			return;
		}

		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			reqWeeklyFishes();
			return;
		}
	}

	private void reqWeeklyFishes()
	{
		Zenderex.Network.Packet.WeeklyFishesList(AppController.Instance.UIdx, AppController.Instance.AdmitCode, gameObject, WeeklyFishesListCallback);
	}

	private void WeeklyFishesListCallback(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			StartCoroutine(coSetScrollItems(json));
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Waits one frame, then replaces all grid items. The status value goes through Convert.ToInt32
	/// before the enum cast, so any numeric type in the parsed JSON is accepted.
	/// </summary>
	private IEnumerator coSetScrollItems(IDictionary json)
	{
		yield return null;

		Util.DestroyChildAll(m_scrollViewGrid.gameObject.transform);

		IList weeklyFishes = (IList)json["weeklyFishes"];

		for (int i = 0; i < weeklyFishes.Count; ++i)
		{
			IDictionary item = (IDictionary)weeklyFishes[i];

			long fish_idx = (long)item["fish_idx"];
			int status = Convert.ToInt32(item["status"]);

			GameObject newItem = NGUITools.AddChild(m_scrollViewGrid.gameObject, m_scrollItemPrefab);

			UIWeeklyFishesScrollViewItem fishItem = newItem.GetComponent<UIWeeklyFishesScrollViewItem>();
			fishItem.setData(fish_idx, (Global.eWeeklyFishesStatus)status);
		}

		m_scrollViewGrid.Reposition();
		m_scrollViewPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void onClose()
	{
		ViewControllerManager.Instance.RemoveViewController(this);
	}
}
