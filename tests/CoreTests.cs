/*
 * Checks core services without playing any scene. The save data round-trips through its XML,
 * including the flow marks, and an older save with missing fields keeps the missing fields'
 * defaults. The event manager lets a listener unsubscribe while it is being called, and the
 * language table falls back to English. The inventory holds each item once.
 */
using System.Collections.Generic;
using Xunit;

public class CoreTests : GameTestBase
{
    [Fact]
    public void PlayerDataKeepsEveryPartAndTheMarkedFlowsThroughItsXml()
    {
        var data = new PlayerDataVO();
        data.general.lastScreenPlayed = 44;
        data.general.totalGameTimePlayed = 12.5f;
        data.general.soundsEnabled = false;
        data.payment.picHintCount = 7;
        // The angle brackets and ampersand check that the text is escaped in the XML and restored
        // unchanged on load.
        data.blockUser.blockMessage = "a <message> & more";
        data.savingPointInfo.screen36WonSimonGame = true;
        // MarkFlowWithCheck returns true the first time a pair is marked and false for a repeat;
        // the next block checks that the mark survives the XML round trip.
        Assert.True(data.MarkFlowWithCheck(51, 5));
        Assert.False(data.MarkFlowWithCheck(51, 5));

        var loaded = new PlayerDataVO();
        loaded.LoadFromString(data.ConvertToXMLStr());
        Assert.Equal(44, loaded.general.lastScreenPlayed);
        Assert.Equal(12.5f, loaded.general.totalGameTimePlayed);
        Assert.False(loaded.general.soundsEnabled);
        Assert.Equal(7, loaded.payment.picHintCount);
        Assert.Equal("a <message> & more", loaded.blockUser.blockMessage);
        Assert.True(loaded.savingPointInfo.screen36WonSimonGame);
        Assert.False(loaded.MarkFlowWithCheck(51, 5));
        // Only the exact pair (51, 5) was marked, so (52, 5) is still new after loading.
        Assert.True(loaded.MarkFlowWithCheck(52, 5));
    }

    [Fact]
    public void AFieldMissingFromAnOldSaveKeepsItsDefault()
    {
        var loaded = new PlayerDataVO();
        // Only lastScreenPlayed is present, so every other field must keep the value a fresh
        // object has.
        loaded.LoadFromString("<PlayerData><GeneralVO><lastScreenPlayed>8</lastScreenPlayed></GeneralVO></PlayerData>");
        Assert.Equal(8, loaded.general.lastScreenPlayed);
        Assert.True(loaded.general.soundsEnabled);
        Assert.Equal(3, loaded.payment.bHintCount);
    }

    [Fact]
    public void AListenerMayStopListeningFromInsideItsOwnCall()
    {
        var heard = new List<string>();
        System.Action<object> once = null;
        // The lambda captures its own variable so it can remove itself while the event is still
        // being dispatched.
        once = arg => { heard.Add("once " + arg); EventManagerScript.Instance.StopListening("event_test", once); };
        EventManagerScript.Instance.StartListening("event_test", once);
        EventManagerScript.Instance.StartListening("event_test", arg => heard.Add("always " + arg));
        EventManagerScript.Instance.TriggerEvent("event_test", 1);
        EventManagerScript.Instance.TriggerEvent("event_test", 2);
        // The first trigger reaches both listeners, and the second reaches only the one still
        // subscribed.
        Assert.Equal(new[] { "once 1", "always 1", "always 2" }, heard);
    }

    [Fact]
    public void ALanguageTheTableLacksFallsBackToEnglish()
    {
        LangScript.setLanguage("French");
        Assert.Equal("Continue", LangScript.getString("OPEN_SCREEN__CONTINUE_GAME"));
        // An unknown key comes back unchanged rather than as an empty string or an error.
        Assert.Equal("NO_SUCH_KEY", LangScript.getString("NO_SUCH_KEY"));
    }

    [Fact]
    public void ItemsAreHeldOnceAndCleared()
    {
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S53_Rope);
        // Adding the rope a second time must not make a second entry.
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S53_Rope);
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S53_Hook);
        ItemsManager.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S53_Hook);
        Assert.Equal(new[] { ItemsManager.GAME_ITEMS.S53_Rope }, ItemsManager.Instance.GetAllItems());
        ItemsManager.Instance.ClearItems();
        Assert.False(ItemsManager.Instance.HaveItem(ItemsManager.GAME_ITEMS.S53_Rope));
    }
}
