/*
 * Weekly ranking row that adds a capture date to the base fields. The server's capture date string
 * is turned into a DateTime, shifted by the time-zone difference with the server, and shown as
 * month/day. A record that is not ranked yet shows a dash instead.
 */
using UnityEngine;
using System;

public class UIRankingScrollViewWeeklyItem : UIRankingScrollViewItem {

    [SerializeField]
    private UILabel captureDate;

    public UIRankingScrollViewWeeklyItem() {

    }
    public override void setData(bool isDaily, int timeZoneOffset, RankingServer.S2CRankingData data) {
        base.setData(isDaily, timeZoneOffset, data);
        setCaptureDate(timeZoneOffset, data);
    }

    private void setCaptureDate(int timeZoneOffset, RankingServer.S2CRankingData data) {
        if (data.isYetRanking()) {
            captureDate.text = "-";
        } 
        else {
            // Expects at least four '/'-separated integer parts: year, month, day and hour.
            // Minutes and seconds are set to zero.
            string[] dates = data.captureDate.Split('/');
            int year = Convert.ToInt32(dates[0]);
            int month = Convert.ToInt32(dates[1]);
            int day = Convert.ToInt32(dates[2]);
            int hour = Convert.ToInt32(dates[3]);

            DateTime date = new DateTime(year, month, day, hour, 0, 0);

            int diffZoneOffset = Util.getDiffTimeZoneOffsetWithServer(timeZoneOffset, null);
            // The difference is added in minutes, so it can cross midnight. For example, hour 23
            // shifted by +60 minutes moves to the next day, and the displayed day goes up by one.
            DateTime capDate = date.AddMinutes(diffZoneOffset);

            captureDate.text = capDate.ToString("M/d");
        }
    }
}
