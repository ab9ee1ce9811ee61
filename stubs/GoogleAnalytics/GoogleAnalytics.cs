// Stands in for the Google Analytics plug-in (namespace GoogleAnalyticsV4): settings keep their values; hits are dropped.
namespace GoogleAnalyticsV4
{
    public class GoogleAnalyticsSettings
    {
        public static GoogleAnalyticsSettings Instance { get; } = new GoogleAnalyticsSettings();

        public string AppVersion { get; set; }
        public bool IsTestingModeEnabled { get; set; }
    }

    public static class GoogleAnalytics
    {
        public static GoogleAnalyticsClient Client { get; } = new GoogleAnalyticsClient();
    }

    public class GoogleAnalyticsClient
    {
        public void SendEventHit(string category, string action, string label, long value, bool nonInteraction) { }
        public void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currencyCode) { }
    }
}
