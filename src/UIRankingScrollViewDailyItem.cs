/*
 * Daily ranking row that keeps the base row's display as it is and adds nothing.
 */
using UnityEngine;

public class UIRankingScrollViewDailyItem : UIRankingScrollViewItem {

    public UIRankingScrollViewDailyItem() {
        
    }
}
