/// <summary>
/// Groups string constants for app IDs and secret keys, split by Android and iOS, for two
/// third-party SDK integrations; the class has no behavior of its own.
/// </summary>
public class MarketConst
{
    //TapJoy
    public const string TAPJOY_ANDROID_APP_ID = "YOUR_TAPJOY_ANDROID_APP_ID";
    public const string TAPJOY_ANDROID_APP_SECRET_KEY = "YOUR_TAPJOY_ANDROID_APP_SECRET_KEY";

    public const string TAPJOY_IOS_APP_ID = "YOUR_TAPJOY_IOS_APP_ID";
    public const string TAPJOY_IOS_APP_SECRET_KEY = "YOUR_TAPJOY_IOS_APP_SECRET_KEY";

    //Inmobi
    public const string INMOBI_ANDROID_APP_ID = "YOUR_INMOBI_ANDROID_APP_ID";

	public const string INMOBI_IOS_APP_ID = "YOUR_INMOBI_IOS_APP_ID";

}
