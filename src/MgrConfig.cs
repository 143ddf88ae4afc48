/// <summary>
/// The build's settings. The default edition is one whose purchase check is in force.
/// </summary>
public class MgrConfig {

    public ExportType _ExportType = ExportType.ApplePay;
    public AssetType _AssetType = AssetType.Resource;
    // This app's id in the cross-promotion list, so the list skips it.
    public int _AppID = 0;
    public string _RateUrlApplePay = "https://itunes.apple.com/app/id000000000?action=write-review";
    public string _RateUrlGoogleFree = "https://play.google.com/store/apps/details?id=com.example.game.free";
    public string _RateUrlGooglePaid = "https://play.google.com/store/apps/details?id=com.example.game";
    public string _RateUrlAmazonFree = "https://www.amazon.com/gp/mas/dl/android?p=com.example.game.free";
    public string _RateUrlAmazonPaid = "https://www.amazon.com/gp/mas/dl/android?p=com.example.game";
    // Store pages of the paid edition, opened from the free editions' unlock view.
    public string _StoreUrlGoogle = "https://play.google.com/store/apps/details?id=com.example.game";
    public string _StoreUrlAmazon = "https://www.amazon.com/gp/mas/dl/android?p=com.example.game";
}
