/*
 * Reports gameplay, purchase, interface and diagnostic events to three analytics backends at once:
 * GameAnalytics, Firebase Analytics and Unity Analytics. Initialize must run first. It spawns the
 * GameAnalytics object from Resources and gives every backend the same device id. It also uses the
 * player configuration held by GameManager to decide whether Firebase collection starts now,
 * starts later through a coroutine, or stays off. Most Send methods then follow one pattern: from
 * the same arguments they build a colon-separated GameAnalytics design-event id, a Firebase
 * Parameter array and a Unity Analytics dictionary. The static string and int fields are button
 * labels and per-screen flow step ids of the kind these methods take.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using Firebase.Analytics;
using DG.Tweening;
using UnityEngine.Analytics;

/*
 *  Mobile analytics: GameAnalytics
 *  CC analytics: Firebase dashboard (analytics)
 */
public class AnalyticsUtils : Singleton<AnalyticsUtils>
{
    /// <summary>
    /// Holds the application version parsed as a float. float.TryParse leaves it at 0 when the
    /// version text is not a single number. With '.' as the culture's decimal separator, "2.1"
    /// gives 2.1, while "2.1.0" gives 0.
    /// </summary>
    private float mVersion;
    // constructor
    protected AnalyticsUtils() { }

    /// <summary>
    /// Reads Singleton&lt;GameManager&gt;.Instance.playerData.configuration, so GameManager must
    /// already hold loaded player data when this runs. It should run before any Send method, so
    /// that the GameAnalytics object exists and each backend already has the user id.
    /// </summary>
    public void Initialize()
    {
        // The bool result of TryParse is ignored. A failed parse only leaves mVersion at 0 and
        // never throws.
        float.TryParse(Application.version, out mVersion);       

        // Loads the asset named "GameAnalytics" from a Resources folder and clones it into the
        // active scene. The GameAnalyticsSDK calls below run after this clone exists.
        Instantiate(Resources.Load("GameAnalytics"));

        // All three backends get the same SystemInfo.deviceUniqueIdentifier, so one device appears
        // under one id in every dashboard.
        GameAnalyticsSDK.GameAnalytics.SetCustomId(SystemInfo.deviceUniqueIdentifier);
        Analytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        // The delay path is taken only when a positive delay is configured and Firebase collection
        // is enabled. For example, a delay of 10 with enabled true turns collection off now and on
        // after 10 seconds. A delay of 10 with enabled false, or a delay of 0 with enabled true,
        // falls to the else branch.
        if (Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabledDelay > 0 &&
            Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabled)
        {
            // Collection is switched off first so that nothing is collected during the wait,
            // whatever state Firebase started in.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
            // The coroutine runs on this component. If its GameObject is deactivated or destroyed
            // before the delay ends, the coroutine stops and the re-enable call never runs.
            StartCoroutine(StartFirebaseAnalyticsDelayed(Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabledDelay));
        }
        else
        {
            // Without a positive delay the flag is applied directly: true turns collection on at
            // once, false keeps it off, and no coroutine starts.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(Singleton<GameManager>.Instance.playerData.configuration.fbAnalyticsEnabled);
        }
    }

    /// <summary>
    /// Waits, then turns Firebase collection on with no further check. Initialize starts it only
    /// from its delay branch, where the configuration has already said collection is enabled.
    /// </summary>
    private IEnumerator StartFirebaseAnalyticsDelayed(float delay)
    {
        // WaitForSeconds counts scaled game time. A Time.timeScale of 0 holds the wait
        // indefinitely, and a timeScale of 2 halves it in real seconds.
        yield return new WaitForSeconds(delay);

        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
    }

    /// <summary>
    /// Reports a Google Play purchase to GameAnalytics only; Firebase and Unity Analytics get
    /// nothing from this method. Any exception from parsing, the node lookup, the amount conversion
    /// or the SDK call is caught and logged, so a bad receipt drops the event without reaching the
    /// caller.
    /// </summary>
    public void SendUserPurchaceEvent(string currencyType, decimal amount, string itemType, string itemId, string receipt)
    {
        try
        {
            // receipt is read as JSON text with a "Payload" field. Parse failures that SimpleJSON
            // reports by throwing land in the catch below.
            SimpleJSON.JSONNode jsonReceipt = SimpleJSON.JSON.Parse(receipt);
            // The text produced by ToString on the whole Payload node becomes the last argument of
            // the business event.
            string signature = jsonReceipt["Payload"].ToString();
            // amount is scaled to hundredths and truncated toward zero by the int cast: 0.99 gives
            // 99, and 1.999 gives 199, not 200. A product outside the int range makes the cast
            // throw OverflowException, which the catch below logs under the same "JSON receipt
            // parse error" text. string.Empty fills the fifth argument.
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currencyType, (int)(amount * 100), itemType, itemId, string.Empty, signature);
        }
        catch (System.Exception e)
        {
            // Only the exception message is logged. Nothing is rethrown and no fallback event is
            // sent.
            Debug.LogError("JSON receipt parse error: " + e.Message);
        }
    }

    /// <summary>
    /// Sends a GameFlow event only when playerData.MarkFlowWithCheck returns true for the pair of
    /// ScreensManager's currentScreen and eventId, and then saves player data. The check uses
    /// currentScreen, not the screenName argument, so screenName only labels the event. A call
    /// naming another screen still checks and marks the current one.
    /// </summary>
    public void SendGameFlowEventWithCheck(string screenName, int eventId, long param = 0)
    {
        // Flow ids restart in every screen; 5, for example, is used by nearly every screen. The
        // currentScreen part of this pair is therefore what keeps equal ids from different screens
        // apart.
        if (Singleton<GameManager>.Instance.playerData.MarkFlowWithCheck(Singleton<ScreensManager>.Instance.currentScreen, eventId))
        {
            Debug.Log("First time with this flow (screen index: " + Singleton<ScreensManager>.Instance.currentScreen + ", eventId: " + eventId + ")");
            // The event goes through the singleton Instance rather than this. param reaches the
            // GameFlow event unchanged and defaults to 0.
            Singleton<AnalyticsUtils>.Instance.SendGameFlow(screenName, eventId, param);
            // SaveData runs only on this branch, after the event is sent. When MarkFlowWithCheck
            // returns false, nothing is sent and nothing is saved.
            Singleton<GameManager>.Instance.SaveData();
        }
    }

    /// <summary>
    /// Button label strings of the kind SendButtonClicked takes as buttonname. They are static but
    /// neither const nor readonly, so any code can reassign them. A label becomes part of the
    /// GameAnalytics id: SendButtonClicked("Menu", BUTTON__PLAY) sends ButtonClick:Menu:play, so
    /// changing a label's text produces a different id from then on.
    /// </summary>
    public static string BUTTON__PLAY = "play";
    public static string BUTTON__CONTINUE = "Continue";
    public static string BUTTON__NEW_GAME = "new game";

    // pop ups
    public static string BUTTON__YES = "Yes";
    public static string BUTTON__NO = "No";
    public static string BUTTON__CONTACT_US = "Contact us";
    public static string BUTTON__RATE_US = "Rate us";
    public static string BUTTON__ASK_LATER = "Ask me later";
    public static string BUTTON__NEVER_AGAIN = "Never show again";
    public static string BUTTON__LICENSE_AGREEMENT = "License agreement";
    public static string BUTTON__AGREE = "Agree";
    public static string BUTTON__PRIVACY_POLICY = "privacy policy";
    public static string BUTTON__MAIN_MENU = "Main Menu";
    public static string BUTTON__BUY = "Buy";
    public static string BUTTON__SEND_EMAIL = "Sending email";
    public static string BUTTON_CAMERA = "Camera";
    public static string BUTTON_B_HINT = "B Hint";
    public static string BUTTON_PIC_HINT = "Pic Hint";
    public static string BUTTON__MORE_GAMES = "MORE_GAMES";
    public static string BUTTON__RESTORE_PURCHASE = "Restore purchase";
    public static string BUTTON__LIKE_US_FB = "Like us FB";
    public static string BUTTON__GOOGLE_PLAY_GAMES = "Google play games";
    public static string BUTTON__GET_MORE_GAMES = "more games";
    public static string BUTTON__ABOUT_US = "about us";
    public static string BUTTON__INVITE_FRIENDS = "invite friends";
    public static string BUTTON__AMAZON_STORE = "Amazon Store";

    /// <summary>
    /// Flow id for the opening screen. It has the same value, 5, as most screens' ENTER ids, so
    /// only the screen it is reported with tells them apart.
    /// </summary>
    public static int OPENING_SCREEN__NEW_GAME = 5;

    /// <summary>
    /// Also 5. Like every flow id, it only has meaning together with the screen name or index it is
    /// reported with.
    /// </summary>
    public static int FLOW__INTRO_MOVIE__SKIP = 5;

    /// <summary>
    /// Per-screen flow step ids of the kind passed as eventId to SendGameFlow and
    /// SendGameFlowEventWithCheck. Numbering restarts in every FLOW__SCREENn group. Within a group
    /// the values never decrease in declaration order and usually leave gaps, so a new step can
    /// take a value between two existing ones without renumbering. Example: SendGameFlow("Screen1",
    /// FLOW__SCREEN1__CLICK_RED_LIGHT) sends GameFlow:Screen1:10:0.
    /// </summary>
    public static int FLOW__SCREEN1__CLICK_FLOWER = 5;
    public static int FLOW__SCREEN1__CLICK_RED_LIGHT = 10;
    public static int FLOW__SCREEN1__TRY_TO_ESCAPE_RIGHT = 15;
    public static int FLOW__SCREEN1__SMILING_AT_WOMAN = 20;

    public static int FLOW__SCREEN2__GO_TO_LIGHT = 5;
    public static int FLOW__SCREEN2__PRESS_RED_LIGHT = 10;
    public static int FLOW__SCREEN2__GO_TO_TABLE = 15;
    public static int FLOW__SCREEN2__TAKE_CUP = 20;
    public static int FLOW__SCREEN2__FILL_WATER = 25;

    public static int FLOW__SCREEN3__KICK_PINIYATA = 5;
    public static int FLOW__SCREEN3__TAKE_BROOM = 10;
    public static int FLOW__SCREEN3__BREAK_PINIYATA = 15;
    public static int FLOW__SCREEN3__SWITCH_HAMMER = 20;
    public static int FLOW__SCREEN3__BREAK_GLASS = 25;
    public static int FLOW__SCREEN3__PUSH_BUTTON = 28;
    public static int FLOW__SCREEN3__HIDE_IN_MACHINE = 32;
    public static int FLOW__SCREEN3__CATCH_BY_BOSS = 33;
    public static int FLOW__SCREEN3__ESCAPE_ROOM = 37;

    public static int FLOW__SCREEN4__ORDER_ELEVATOR = 5;
    public static int FLOW__SCREEN4__PLAY_RIDDLE = 10;
    public static int FLOW__SCREEN4__RIDDLE_ALMOST_SOLVED = 12;
    public static int FLOW__SCREEN4__RIDDLE_SOLVED = 15;

    /// <summary>
    /// Screen 5 begins at 2, so its ENTER id sorts below the first step of most other screens.
    /// </summary>
    public static int FLOW__SCREEN5__ENTER = 2;
    public static int FLOW__SCREEN5__TAKE_LIGHT_BOLB = 5;
    public static int FLOW__SCREEN5__PIC_RIDDLE_OPEN = 8;
    public static int FLOW__SCREEN5__WIN_PIC_GAME = 11;
    public static int FLOW__SCREEN5__PIC_REMOVE = 14;
    public static int FLOW__SCREEN5__SHOW_LOCKER = 17;
    public static int FLOW__SCREEN5__SHOW_PIC_RIDDLE = 20;
    public static int FLOW__SCREEN5__TAKE_PEPER_FROM_SAFE = 22;
    public static int FLOW__SCREEN5__TOOK_PEPPER_FROM_TABLE = 25;
    public static int FLOW__SCREEN5__ENABLE_FIRE_COFFEE = 28;
    public static int FLOW__SCREEN5__MAKE_FIRE_COFFEE = 30;
    public static int FLOW__SCREEN5__ENABLE_LOVE_COFFEE = 31;
    public static int FLOW__SCREEN5__MAKE_LOVE_COFFEE = 32;
    public static int FLOW__SCREEN5__START_FLY_GAME = 35;

    public static int FLOW__SCREEN6__OPEN_BOOK = 3;
    public static int FLOW__SCREEN6__TAKE_WORM = 5;
    public static int FLOW__SCREEN6__SWITCH_PIG_COFFEE_FIRE = 7;
    public static int FLOW__SCREEN6__SWITCH_PIG_COFFEE_LOVE = 9;
    public static int FLOW__SCREEN6__TAKE_BIRD_HEAD = 11;
    public static int FLOW__SCREEN6__OPEN_LIGHT = 13;
    public static int FLOW__SCREEN6__PUT_LIGHT_BOLB = 15;
    public static int FLOW__SCREEN6__FLY_OUT = 17;
    public static int FLOW__SCREEN6__WORM_NEAR_BUNNY = 19;
    public static int FLOW__SCREEN6__TAKE_CANDY = 21;
    public static int FLOW__SCREEN6__TAKE_PEN = 23;
    public static int FLOW__SCREEN6__CARROT_JUMP_DURING_FIRE = 26;
    public static int FLOW__SCREEN6__TOOK_LEAF = 28;
    public static int FLOW__SCREEN6__SWITCH_PINEAPPLE_COFFEE_FIRE = 30;
    public static int FLOW__SCREEN6__SWITCH_PINEAPPLE_COFFEE_LOVE = 32;
    public static int FLOW__SCREEN6__BOARD_SWITCH = 34;

    public static int FLOW__SCREEN7__AFTER_PURCHASE = 2;
    public static int FLOW__SCREEN7__KNOCK_ON_RIGHT_DOOR_NEED_PAPER = 3;
    public static int FLOW__SCREEN7__KNOCK_ON_RIGHT_DOOR = 5;
    public static int FLOW__SCREEN7__OPEN_LEFT_DOOR = 7;
    public static int FLOW__SCREEN7__FLUSH_EMPTY = 10;
    public static int FLOW__SCREEN7__TOOK_SCREWSRIVER = 13;
    public static int FLOW__SCREEN7__START_RIDDLE_GAME = 20;
    public static int FLOW__SCREEN7__WON_RIDDLE_GAME = 25;

    public static int FLOW__SCREEN8__OPEN_WATER = 3;
    public static int FLOW__SCREEN8__HATCH_OPENED = 10;
    public static int FLOW__SCREEN8__GOT_INTO_HATCH = 15;

    /// <summary>
    /// Screens 9, 10 and 12 through 25 each define only an ENTER step, with value 5.
    /// </summary>
    public static int FLOW__SCREEN9__ENTER = 5;

    public static int FLOW__SCREEN10__ENTER = 5;

    public static int FLOW__SCREEN11__ENTER = 5;
    public static int FLOW__SCREEN11__PUT_WHEEL_IN = 10;
    public static int FLOW__SCREEN11__START_WHEEL_GAME = 15;
    public static int FLOW__SCREEN11__WON_WHEEL_GAME = 20;

    public static int FLOW__SCREEN12__ENTER = 5;

    public static int FLOW__SCREEN13__ENTER = 5;

    public static int FLOW__SCREEN14__ENTER = 5;

    public static int FLOW__SCREEN15__ENTER = 5;

    public static int FLOW__SCREEN16__ENTER = 5;

    public static int FLOW__SCREEN17__ENTER = 5;

    public static int FLOW__SCREEN18__ENTER = 5;

    public static int FLOW__SCREEN19__ENTER = 5;

    public static int FLOW__SCREEN20__ENTER = 5;

    public static int FLOW__SCREEN21__ENTER = 5;

    public static int FLOW__SCREEN22__ENTER = 5;

    public static int FLOW__SCREEN23__ENTER = 5;

    public static int FLOW__SCREEN24__ENTER = 5;

    public static int FLOW__SCREEN25__ENTER = 5;

    public static int FLOW__SCREEN26__ENTER = 5;
    public static int FLOW__SCREEN26__TOOK_TOILET_PAPER = 10;

    public static int FLOW__SCREEN27__ENTER = 5;
    public static int FLOW__SCREEN27__PRESS_OWL_REGULAR = 8;
    public static int FLOW__SCREEN27__PRESS_OWL_TURNED = 13;
    public static int FLOW__SCREEN27__TAKE_COIN= 18;

    public static int FLOW__SCREEN28__ENTER = 5;
    public static int FLOW__SCREEN28__TAKE_STRING = 5;
    public static int FLOW__SCREEN28__VODO_PART1 = 10;
    public static int FLOW__SCREEN28__VODO_PART2 = 11;
    public static int FLOW__SCREEN28__VODO_PART3 = 12;
    public static int FLOW__SCREEN28__VODO_PART4 = 13;
    public static int FLOW__SCREEN28__VODO_PART5 = 14;
    public static int FLOW__SCREEN28__VODO_PART6 = 15;
    public static int FLOW__SCREEN28__VODO_PART7 = 16;
    public static int FLOW__SCREEN28__TAKE_SPOON = 24;
    public static int FLOW__SCREEN28__OPEN_TV = 26;

    public static int FLOW__SCREEN29__ENTER = 5;
    public static int FLOW__SCREEN29__GAME_START_LEVEL1 = 10;
    public static int FLOW__SCREEN29__GAME_START_LEVEL2 = 11;
    public static int FLOW__SCREEN29__GAME_START_LEVEL3 = 12;
    public static int FLOW__SCREEN29__GAME_START_LEVEL4 = 13;
    public static int FLOW__SCREEN29__GAME_START_LEVEL5 = 14;
    public static int FLOW__SCREEN29__GAME_START_LEVEL6 = 15;
    public static int FLOW__SCREEN29__GOT_OWL = 20;

    public static int FLOW__SCREEN30__ENTER = 5;
    public static int FLOW__SCREEN30__TOOK_REMOTE = 10;

    public static int FLOW__SCREEN31__ENTER = 5;
    public static int FLOW__SCREEN31__TOOK_COIN1 = 10;
    public static int FLOW__SCREEN31__TOOK_SCISSORS = 12;
    public static int FLOW__SCREEN31__TOOK_COIN2 = 14;

    public static int FLOW__SCREEN32__ENTER = 5;
    public static int FLOW__SCREEN32__START_GAME = 10;
    public static int FLOW__SCREEN32__WIN_GAME = 15;

    public static int FLOW__SCREEN33__ENTER = 5;

    public static int FLOW__SCREEN34__ENTER = 5;
    public static int FLOW__SCREEN34__TAKE_FLOWER = 10;

    public static int FLOW__SCREEN35__ENTER = 5;
    public static int FLOW__SCREEN35__TAKE_CABLE = 7;
    public static int FLOW__SCREEN35__CONNECT_CABLE = 8;
    public static int FLOW__SCREEN35__WIN_TV_GAME = 11;
    public static int FLOW__SCREEN35__TAKE_TV1 = 14;
    public static int FLOW__SCREEN35__TAKE_TV2 = 15;

    public static int FLOW__SCREEN36__ENTER = 5;
    public static int FLOW__SCREEN36__CONNECT_CABLE = 8;
    public static int FLOW__SCREEN36__WON_SIMON_GAME = 9;
    public static int FLOW__SCREEN36__PUT_TAPE = 12;
    public static int FLOW__SCREEN36__SMS_SHARK_KAKA = 15;
    public static int FLOW__SCREEN36__SMS_FEED_FISH = 16;
    public static int FLOW__SCREEN36__SMS_SELFIE = 17;
    public static int FLOW__SCREEN36__TOOK_EYE = 18;
    public static int FLOW__SCREEN36__TAKE_WORM = 20;

    public static int FLOW__SCREEN36__ADD_TV1 = 22;
    public static int FLOW__SCREEN36__ADD_TV2 = 23;
    public static int FLOW__SCREEN36__CURRENT_WORKING = 25;

    public static int FLOW__SCREEN37__ENTER = 5;
    public static int FLOW__SCREEN37__CONENCT_CABLE = 8;
    public static int FLOW__SCREEN37__TRY_PUSH_TV = 10;
    public static int FLOW__SCREEN37__SUCCESS_PUSH_TV = 11;
    public static int FLOW__SCREEN37__TOOK_MASK = 13;
    public static int FLOW__SCREEN37__USE_EYE_IN_HOLE_NO_CURRENT = 15;
    public static int FLOW__SCREEN37__USE_EYE_IN_HOLE_WITH_CURRENT = 17;
    public static int FLOW__SCREEN37__GIVE_GUITAR = 19;

    public static int FLOW__SCREEN38__ENTER = 5;
    public static int FLOW__SCREEN38__TOOK_TAPE = 8;
    public static int FLOW__SCREEN38__START_TV_GAME = 10;
    public static int FLOW__SCREEN38__WON_TV_GAME = 11;
    public static int FLOW__SCREEN38__PUT_WORM = 13;
    public static int FLOW__SCREEN38__PUSH_TV_TO_BUTTON = 15;
    public static int FLOW__SCREEN38__CONNECT_HOOK = 17;
    public static int FLOW__SCREEN38__ENTER_CAVE = 19;

    public static int FLOW__SCREEN39__ENTER = 5;
    public static int FLOW__SCREEN39__USE_CABLE_ON_GUITAR = 10;
    public static int FLOW__SCREEN39__PULL_GUITAR_UP = 12;
    public static int FLOW__SCREEN39__TAKE_GUITAR = 15;

    public static int FLOW__SCREEN43__ENTER = 5;
    public static int FLOW__SCREEN43__AFTER_PURCHASE = 7;
    public static int FLOW__SCREEN43__TAKE_KEY = 10;
    public static int FLOW__SCREEN43__HORSE_CLOSED = 12;
    public static int FLOW__SCREEN43__RODEO = 14;
    public static int FLOW__SCREEN43__ELEPHANT_GOT_HIT = 16;
    public static int FLOW__SCREEN43__OPEN_POLE_DOOR = 18;

    public static int FLOW__SCREEN44__ENTER = 5;
    public static int FLOW__SCREEN44__TAKE_STICK = 7;
    public static int FLOW__SCREEN44__GIRAFFE_DANCE = 9;
    public static int FLOW__SCREEN44__STILL_MONEY = 11;
    public static int FLOW__SCREEN44__START_BIRD_GAME = 15;
    public static int FLOW__SCREEN44__PIPE_OUT = 17;
    public static int FLOW__SCREEN44__PIPE_CONNECTED_TO_ELEPHANE = 19;
    public static int FLOW__SCREEN44__FLOWER_OUT = 21;
    public static int FLOW__SCREEN44__TAKE_BALL = 22;
    public static int FLOW__SCREEN44__READ_PAPER = 23;
    public static int FLOW__SCREEN44__GOT_TO_CASH_MACHINE = 24;
    public static int FLOW__SCREEN44__CASH_MACHINE_CODE_OK = 25;
    public static int FLOW__SCREEN44__PIPE_IN_MOUTH = 26;
    public static int FLOW__SCREEN44__BLOW_BIRD = 27;

    public static int FLOW__SCREEN45__ENTER = 5;
    public static int FLOW__SCREEN45__CACTUS_DANCING_REGULAR = 7;
    public static int FLOW__SCREEN45__PUT_ALCHOHOL = 9;
    public static int FLOW__SCREEN45__CACTUS_DANCING_DRUNK = 11;
    public static int FLOW__SCREEN45__CACTUS_SLEEP = 14;
    public static int FLOW__SCREEN45__TAKE_BALL1 = 15;
    public static int FLOW__SCREEN45__TAKE_HAND = 16;
    public static int FLOW__SCREEN45__TAKE_BALL2 = 18;
    public static int FLOW__SCREEN45__WON_BRAIN_TEST = 20;
    public static int FLOW__SCREEN45__WON_STRENTH_TEST = 21;
    public static int FLOW__SCREEN45__WON_FUNNY_TEST = 22;
    public static int FLOW__SCREEN45__WON_ALL_TESTS = 23;

    public static int FLOW__SCREEN46__ENTER = 5;
    public static int FLOW__SCREEN46__TAKE_BIKE = 10;
    public static int FLOW__SCREEN46__PUT_STICK = 12;
    public static int FLOW__SCREEN46__TAKE_BIRD = 14;
    public static int FLOW__SCREEN46__MOVE_ELEPHANT = 16;

    public static int FLOW__SCREEN47__ENTER = 5;
    public static int FLOW__SCREEN47__TAKE_BALL = 7;
    public static int FLOW__SCREEN47__TAKE_BOTTLE = 9;
    public static int FLOW__SCREEN47__TALK_ARMADILO = 11;
    public static int FLOW__SCREEN47__TALK_GIRAFFE = 13;
    public static int FLOW__SCREEN47__TALK_MONKEY = 15;
    public static int FLOW__SCREEN47__MONKEY_TO_MONKEY = 15;
    public static int FLOW__SCREEN47__GOT_CORC = 17;
    public static int FLOW__SCREEN47__TAKE_BIKE = 18;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_BALLOON = 19;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_PRESENT = 20;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_FEATHER = 21;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_PAPER = 22;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_PAPER_DOG = 23;
    public static int FLOW__SCREEN47__MONKEY_GAME_GOT_BANANA = 24;

    public static int FLOW__SCREEN50__ENTER = 5;
    public static int FLOW__SCREEN50__TAKE_WATER = 10;
    public static int FLOW__SCREEN50__PUT_WATER = 12;
    public static int FLOW__SCREEN50__GO_BUTTON = 14;
    public static int FLOW__SCREEN50__BUTTON_2_0 = 16;
    public static int FLOW__SCREEN50__OPEN_WINDOW = 18;
    public static int FLOW__SCREEN50__GIVE_FLOWER = 20;
    public static int FLOW__SCREEN50__PLAY_GAME = 22;

    public static int FLOW__SCREEN51__ENTER = 5;
    public static int FLOW__SCREEN51__TAKE_COIN1 = 7;
    public static int FLOW__SCREEN51__TAKE_COIN2 = 8;
    public static int FLOW__SCREEN51__TAKE_COIN3 = 9;
    public static int FLOW__SCREEN51__PUT_COINS = 10;
    public static int FLOW__SCREEN51__WON_GAME = 12;
    public static int FLOW__SCREEN51__TOOK_BAR1 = 14;
    public static int FLOW__SCREEN51__TOOK_BAR2 = 16;

    public static int FLOW__SCREEN52__ENTER = 5;
    public static int FLOW__SCREEN52__TAKE_COIN1 = 7;
    public static int FLOW__SCREEN52__TAKE_COIN2 = 8;
    public static int FLOW__SCREEN52__PUT_HANDLE = 10;
    public static int FLOW__SCREEN52__READ_BOOK = 11;
    public static int FLOW__SCREEN52__SET_BREAK_HOUR = 12;
    public static int FLOW__SCREEN52__SET_WORK_HOUR = 14;

    public static int FLOW__SCREEN53__ENTER = 5;
    public static int FLOW__SCREEN53__TAKE_COIN1 = 6;
    public static int FLOW__SCREEN53__TAKE_COIN2 = 7;
    public static int FLOW__SCREEN53__SHOW_PHONE = 10;
    public static int FLOW__SCREEN53__TAKE_ROPE = 12;
    public static int FLOW__SCREEN53__FIX_HOOK = 14;

    public static int FLOW__SCREEN54__ENTER = 5;
    public static int FLOW__SCREEN54__TAKE_COIN1 = 7;
    public static int FLOW__SCREEN54__TAKE_COIN2 = 9;
    public static int FLOW__SCREEN54__TAKE_MANUELA = 11;
    public static int FLOW__SCREEN54__CART_DOCKING = 15;

    public static int FLOW__SCREEN55__ENTER = 5;
    public static int FLOW__SCREEN55__TAKE_FLOWER = 7;

    public static int FLOW__SCREEN56__ENTER = 5;
    public static int FLOW__SCREEN56__WON_FRUIT_GAME = 8;
    public static int FLOW__SCREEN56__TAPE = 10;
    public static int FLOW__SCREEN56__WON_GREPS_GAME = 12;

    public static int FLOW__SCREEN57__ENTER = 5;
    public static int FLOW__SCREEN57__GIVE_FLOWERS = 10;
    public static int FLOW__SCREEN57__WIN_GAME = 14;

    public static int FLOW__SCREEN58__ENTER = 5;

    public static int FLOW__SCREEN59__ENTER = 5;

    public static int FLOW__SCREEN60__ENTER = 5;

    public static int FLOW__SCREEN61__ENTER = 5;

    public static int FLOW__SCREEN62__ENTER = 5;
    /// <summary>
    /// The final step defined; the groups run up to screen 62.
    /// </summary>
    public static int FLOW__SCREEN62__THE_END = 10;


    // GA Analytics
    public void SendScreenEvent(string screenName)
    {
        // GameAnalytics gets the screen name inside the id ScreenStart:<name>. Firebase gets a
        // fixed event, ScreenEvent, with a screenName parameter. Unity Analytics gets ScreenStart
        // with a name key. The three event names differ, so each dashboard has to be queried by
        // its own name.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ScreenStart:" + screenName);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName)
        };

        FirebaseAnalytics.LogEvent("ScreenEvent", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        // Unity uses the key name for the screen where Firebase uses screenName; the same split
        // recurs in the other screen-based reports.
        eventValues.Add("name", screenName);

        // The AnalyticsResult returned by CustomEvent is discarded here, as in every other method
        // of this class.
        Analytics.CustomEvent("ScreenStart", eventValues);
    }

    public void SendScreenTiming(string screenName, long interval)
    {
        // interval is the GameAnalytics value, not part of the id, so all timings of one screen
        // fall under a single ScreenTime:<name> id. The long converts implicitly to float there,
        // which stays exact only up to 16,777,216. Firebase and Unity receive it as a long.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ScreenTime:" + screenName, interval);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName),
            new Parameter("time", interval)
        };

        FirebaseAnalytics.LogEvent("ScreenTime", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("name", screenName);
        eventValues.Add("time", interval);

        Analytics.CustomEvent("ScreenTime", eventValues);
    }

    public void SendDeviceLanguage(string language)
    {
        // The language string sits inside the GameAnalytics id, so each language value makes its
        // own DeviceLanguage:<language> id. Firebase and Unity keep the same value in a language
        // field under one event name.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("DeviceLanguage:" + language);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("language", language)
        };

        FirebaseAnalytics.LogEvent("DeviceLanguage", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("language", language);

        Analytics.CustomEvent("DeviceLanguage", eventValues);
    }

    public void SendGameFlow(string screenName, int eventId, long param = 0)
    {
        // All three parts go into the id. ("Screen3", 25) gives GameFlow:Screen3:25:0, because the
        // default param 0 is still appended. Each distinct param value therefore makes a new
        // GameAnalytics id, while Firebase and Unity keep screenName, eventId and param as
        // separate fields.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GameFlow:" + screenName + ":" + eventId.ToString() + ":" + param);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName),
            new Parameter("eventId", eventId),
            new Parameter("param", param)
        };

        FirebaseAnalytics.LogEvent("GameFlow", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("name", screenName);
        eventValues.Add("eventId", eventId);
        eventValues.Add("param", param);

        Analytics.CustomEvent("GameFlow", eventValues);
    }

    public void SendScreenClicks(string screenName, int clicks)
    {
        // clicks is the GameAnalytics value, converted from int to float, so counts for a screen
        // accumulate under one ScreenClicks:<name> id.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ScreenClicks:" + screenName, clicks);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName),
            new Parameter("clicks", clicks)
        };

        FirebaseAnalytics.LogEvent("ScreenClicks", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("name", screenName);
        eventValues.Add("clicks", clicks);

        Analytics.CustomEvent("ScreenClicks", eventValues);
    }

    public void SendButtonClicked(string screenName, string buttonname)
    {
        // The value is 1f per call, so summing the value of ButtonClick:<screen>:<button> counts
        // clicks. Both Firebase and Unity carry the label under the key button.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ButtonClick:" + screenName + ":" + buttonname, 1f);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName),
            new Parameter("button", buttonname)
        };

        FirebaseAnalytics.LogEvent("ButtonClick", parameters);


        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("name", screenName);
        eventValues.Add("button", buttonname);

        Analytics.CustomEvent("ButtonClick", eventValues);
    }

    public void SendTVMatchGameResult(int numOfSuccess, bool result)
    {
        // A bool concatenates as "True" or "False", so (3, true) yields
        // TVMatchGameProgress:True:3. Firebase receives result as that same ToString text, while
        // the Unity dictionary carries the bool itself.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TVMatchGameProgress:" + result + ":" + numOfSuccess, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("numOfSuccess", numOfSuccess),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("TVMatchGameProgress", parameters);


        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("numOfSuccess", numOfSuccess);
        eventValues.Add("result", result);

        Analytics.CustomEvent("TVMatchGameProgress", eventValues);
    }

    public void SendSimonGameResult(int levelReached, bool result)
    {
        // Same layout as the TV match report, with result before levelReached in the id: (4,
        // false) gives SimonGameProgress:False:4.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SimonGameProgress:" + result + ":" + levelReached, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelReached", levelReached),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("SimonGameProgress", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelReached", levelReached);
        eventValues.Add("result", result);

        Analytics.CustomEvent("SimonGameProgress", eventValues);
    }

    public void SendMemoryGameResult(int levelReached, bool result)
    {
        // Uses the same layout: (6, true) gives MemoryGameProgress:True:6. The constant value 1
        // lets GameAnalytics count how often each level and result pair occurs.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MemoryGameProgress:" + result + ":" + levelReached, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelReached", levelReached),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("MemoryGameProgress", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelReached", levelReached);
        eventValues.Add("result", result);

        Analytics.CustomEvent("MemoryGameProgress", eventValues);
    }

    public void SendNimGameResult(int tryNumber, bool result)
    {
        // tryNumber takes the level's place in the id: (2, true) gives NimGameProgress:True:2.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("NimGameProgress:" + result + ":" + tryNumber, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("tryNumber", tryNumber),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("NimGameProgress", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("tryNumber", tryNumber);
        eventValues.Add("result", result);

        Analytics.CustomEvent("NimGameProgress", eventValues);
    }

    public void SendAnalogGameResult(int stepReached, bool result)
    {
        // stepReached fills the last id segment: (5, false) gives AnalogGameProgress:False:5.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AnalogGameProgress:" + result + ":" + stepReached, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("stepReached", stepReached),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("AnalogGameProgress", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("stepReached", stepReached);
        eventValues.Add("result", result);

        Analytics.CustomEvent("AnalogGameProgress", eventValues);
    }

    public void SendRiddleGameProgress(string levelId, string riddleLevel, bool result)
    {
        // Unlike the other game reports, result comes last here, and both ids are strings: ("L1",
        // "3", true) gives RiddleGameProgress:L1:3:True. A colon inside levelId or riddleLevel
        // adds extra segments to the id.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RiddleGameProgress:" + levelId + ":" + riddleLevel + ":" + result, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelId", levelId),
            new Parameter("riddleLevel", riddleLevel),
            new Parameter("result", result.ToString())
        };

        FirebaseAnalytics.LogEvent("RiddleGameProgress", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelId", levelId);
        eventValues.Add("riddleLevel", riddleLevel);
        eventValues.Add("result", result);

        Analytics.CustomEvent("RiddleGameProgress", eventValues);
    }

    public void SendBirdGameLevelResult(int levelId, bool result, int time)
    {
        // time is part of the id rather than the value, so each distinct time becomes its own id:
        // (2, true, 17) gives BirdGameLevelResult:2:True:17 with value 1. Firebase and Unity keep
        // levelId, result and time as separate fields.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BirdGameLevelResult:" + levelId + ":" + result + ":" + time, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelId", levelId),
            new Parameter("result", result.ToString()),
            new Parameter("time", time)
        };

        FirebaseAnalytics.LogEvent("BirdGameLevelResult", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelId", levelId);
        eventValues.Add("result", result);
        eventValues.Add("time", time);

        Analytics.CustomEvent("BirdGameLevelResult", eventValues);
    }

    public void SendNumberGameLevelWinResult(int levelId, int time)
    {
        // Only wins are reported, so the id has no result segment: (3, 45) gives
        // NumberGameLevelWinResult:3:45.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("NumberGameLevelWinResult:" + levelId + ":" + time, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelId", levelId),
            new Parameter("time", time)
        };

        FirebaseAnalytics.LogEvent("NumberGameLevelWinResult", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelId", levelId);
        eventValues.Add("time", time);

        Analytics.CustomEvent("NumberGameLevelWinResult", eventValues);
    }

    public void SendRiverGameResult(bool result, int time)
    {
        // This id has no level segment: (false, 30) gives RiverGameResult:False:30.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RiverGameResult:" + result + ":" + time, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("result", result.ToString()),
            new Parameter("time", time)
        };

        FirebaseAnalytics.LogEvent("RiverGameResult", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("result", result);
        eventValues.Add("time", time);

        Analytics.CustomEvent("RiverGameResult", eventValues);
    }

    public void SendCoinsGameResult(int numOfMoves)
    {
        // The GameAnalytics id carries no game prefix, only numOfMoves:<n>, for example
        // numOfMoves:12. Firebase and Unity use the event name CoinsGameMoves. Firebase receives
        // the count as text from ToString, and Unity receives it as an int.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("numOfMoves:" + numOfMoves, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("numOfMoves", numOfMoves.ToString())
        };

        FirebaseAnalytics.LogEvent("CoinsGameMoves", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("numOfMoves", numOfMoves);

        Analytics.CustomEvent("CoinsGameMoves", eventValues);
    }

    public void SendLightsGameLevelStart(int levelId)
    {
        // levelId goes into the id with value 1, so LightsGameLevelStart:4 counts the starts of
        // level 4. That count can be set beside the matching LightsGameLevelSuccess count per
        // level.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LightsGameLevelStart:" + levelId, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelId", levelId)
        };

        FirebaseAnalytics.LogEvent("LightsGameLevelStart", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelId", levelId);

        Analytics.CustomEvent("LightsGameLevelStart", eventValues);
    }

    public void SendLightsGameLevelSuccess(int levelId)
    {
        // Mirrors the start report under the name LightsGameLevelSuccess, with the same single
        // levelId field in all three backends.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LightsGameLevelSuccess:" + levelId, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("levelId", levelId)
        };

        FirebaseAnalytics.LogEvent("LightsGameLevelSuccess", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("levelId", levelId);

        Analytics.CustomEvent("LightsGameLevelSuccess", eventValues);
    }

    public void SendUserSentEmail(bool success, float time)
    {
        // GameAnalytics gets only success, as ServerSendEmail:True or ServerSendEmail:False, with
        // no value. time reaches Firebase as a double and Unity Analytics as a float.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ServerSendEmail:" + success);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("success", success.ToString()),
            new Parameter("time", time)
        };

        FirebaseAnalytics.LogEvent("ServerSendEmail", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("success", success);
        eventValues.Add("time", time);

        Analytics.CustomEvent("ServerSendEmail", eventValues);
    }

    public void SendAndroidStonlen(string installerName)
    {
        // installerName goes into the GameAnalytics id and into both other payloads.
        // Application.platform is added only to the Firebase parameters.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AndroidStonlen:" + installerName);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("platform", Application.platform.ToString()),
            new Parameter("installerName", installerName)
        };

        FirebaseAnalytics.LogEvent("AndroidStonlen", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("installerName", installerName);

        Analytics.CustomEvent("AndroidStonlen", eventValues);
    }

    public void SendABTestingInit(int ABUser)
    {
        // ABUser is formatted into the id with no value, so 1 gives ABUser:1. As in
        // SendAndroidStonlen, only Firebase also receives the platform.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ABUser:" + ABUser);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("platform", Application.platform.ToString()),
            new Parameter("ABUser", ABUser)
        };

        FirebaseAnalytics.LogEvent("ABUser", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("ABUser", ABUser);

        Analytics.CustomEvent("ABUser", eventValues);
    }

    public void SendBHIntActivated(string screenName)
    {
        // The GameAnalytics id contains a space and the screen name, as BHint Activated:<screen>,
        // with value 1. Firebase uses BHintActivated and Unity uses "BHint Activated:" with the
        // colon, so the three backends see three different event names.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BHint Activated:" + screenName, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter( "screenName", screenName ),
        };

        FirebaseAnalytics.LogEvent("BHintActivated", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("name", screenName);

        Analytics.CustomEvent("BHint Activated:", eventValues);
    }

    public void SendPicHIntActivated(string screenName, int hintIndex)
    {
        // hintIndex is the last id segment: ("Screen5", 2) gives Pic Hint Activated:Screen5:2.
        // Firebase names the event PicHintActivated, and Unity names it "Pic Hint Activated:".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Pic Hint Activated:" + screenName + ":" + hintIndex, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("screenName", screenName),
            new Parameter("hintIndex", hintIndex),
        };

        FirebaseAnalytics.LogEvent("PicHintActivated", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        // The Unity dictionary stores the screen under the key name, while Firebase uses
        // screenName.
        eventValues.Add("hintIndex", hintIndex);
        eventValues.Add("name", screenName);

        Analytics.CustomEvent("Pic Hint Activated:", eventValues);
    }

    public void SendErrorReport(string errorStr)
    {
        // The whole error text is part of the GameAnalytics id, so each distinct message becomes
        // its own id, and any colon in errorStr adds segments. Firebase and Unity receive the text
        // as an errorStr field.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ErrorReport:" + errorStr, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("errorStr", errorStr),
        };

        FirebaseAnalytics.LogEvent("ErrorReport", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("errorStr", errorStr);

        Analytics.CustomEvent("ErrorReport:", eventValues);
    }

    public void SendBossGameStat(int tryIndex, int level, bool result)
    {
        // The segments are try, then level, then result: (1, 3, false) gives
        // BossGameStat:1:3:False. The explicit ToString calls yield the same text that plain
        // concatenation would.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BossGameStat:" + tryIndex.ToString() + ":" + level.ToString() + ":" + result, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("tryIndex", tryIndex),
            new Parameter("level", level),
            new Parameter("result", result.ToString()),
        };

        FirebaseAnalytics.LogEvent("BossGameStat", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("tryIndex", tryIndex);
        eventValues.Add("level", level);
        eventValues.Add("result", result);

        Analytics.CustomEvent("BossGameStat:", eventValues);
    }

    public void SendFBShareResult(int shareIndex, bool result)
    {
        // shareIndex comes before result: (0, true) gives ShareResult:0:True. Firebase uses the
        // event name ShareResult, and Unity uses "ShareResult:".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ShareResult:" + shareIndex.ToString() + ":" + result, 1);

        // firebase logging
        Parameter[] parameters = {
            new Parameter("shareIndex", shareIndex),
            new Parameter("result", result.ToString()),
        };

        FirebaseAnalytics.LogEvent("ShareResult", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("shareIndex", shareIndex);
        eventValues.Add("result", result);

        Analytics.CustomEvent("ShareResult:", eventValues);
    }

    public void SendFBConnectResult(bool result)
    {
        // The id has two colons before the result, so it reads FBConnectResults::True or
        // FBConnectResults::False. Firebase gets FBConnectResults, and Unity gets
        // "FBConnectResults:".
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("FBConnectResults::" + result, 1);

        // firebase logging
        Parameter[] parameters = {
        new Parameter("result", result.ToString()),
        };

        FirebaseAnalytics.LogEvent("FBConnectResults", parameters);

        // unity event logging
        Dictionary<string, object> eventValues = new Dictionary<string, object>();
        eventValues.Add("result", result);

        Analytics.CustomEvent("FBConnectResults:", eventValues);
    }
}
