/*
 * Builds a scrolling list with one row per weekly ranking reward id from the table manager. The
 * list is rebuilt on every CreateContents call, unless a one-shot skip flag has been cleared
 * beforehand.
 */
using UnityEngine;

public class UIRankingRewardController : ViewController {

    [SerializeField]
    private GameObject m_scrollItemPrefab;

    [SerializeField]
    private UIPanel m_scrollViewPanel;

    [SerializeField]
    private UIGrid m_scrollViewGrid;

    /// <summary>
    /// Public so other code can set it false. The next CreateContents then skips the rebuild once
    /// and resets this back to true.
    /// </summary>
    public bool m_isCheckCreateContents = true;
	
	public UIRankingRewardController()
	{
		
	}

    public override void CreateContents() 
   	{
		// A detail_data intent is discarded before the skip check, so it is dropped even when the
		// rebuild is skipped.
		if (Intent != null && Intent.ContainsKey("detail_data")) Intent = null;
		
        if (m_isCheckCreateContents == false) {
            m_isCheckCreateContents = true;
            return;
        }

        setScrollItems();
	}

    private void setScrollItems() {
        // Old rows are destroyed first so repeated calls never stack duplicates. Reposition and
        // ResetPosition run only after every row is added, so the grid lays out the full set and
        // the scroll view returns to its start.
        Util.DestroyChildAll(m_scrollViewGrid.gameObject.transform);

        long[] idxs = SingletonMonoBehaviour<TableManager>.Instance.GetWeeklyRankingRewardIds();

        for (int i = 0; i < idxs.Length; ++i) {
            GameObject obj = NGUITools.AddChild(m_scrollViewGrid.gameObject, m_scrollItemPrefab);
            UIRankingRewardScrollItem item = obj.GetComponent<UIRankingRewardScrollItem>();

            item.setData(SingletonMonoBehaviour<TableManager>.Instance.GetWeeklyRankingReward(idxs[i]));
        }
        
        m_scrollViewGrid.Reposition();
        m_scrollViewPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    public void onClose() {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
    }
}
