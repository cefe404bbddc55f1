/// <summary>
/// The game's settings. Addresses point at this machine.
/// </summary>
public static class AppConfigurationScript
{
    public static bool SHOW_UI_MARKS = false;
    public static bool DEV_SETTINGS_VISIBLE = false;
    public const float UI_MARKS_ALPHA = 0.5f;
    public const float BINOCULAR_HINT_SHOW_TIME = 5f;
    public const float HINT_ICONS_SHOW_TIME = 1f;
    // A multiple of 5 s: the blink wait runs in 5 s chunks.
    public const float HINTS_NOTICE_BLINK_TIME_SEC = 60f;
    public const float MIN_TIME_FOR_PLAY_FB_EVENT_IN_SEC = 600f;
    public const int NUM_OF_RIDDLES_TO_PASS_IN_SCREEN7 = 4;
    public const string LICENCE_AGREEMENT_URL = "http://localhost/license";
    public const string PRIVACY_POLICY_UTL = "http://localhost/privacy";
    public const string FACEBOOK_LIKE_URL = "http://localhost/like";
    public const string AMAZON_STORE_URL = "http://localhost/store";
    public const string RATE_US_ANDROID_URL = "http://localhost/rate";
    public const string FirebaseFunctionsBaseURL = "http://localhost/functions/";
    public const string SUPPOT_EMAIL = "support@localhost";
}
