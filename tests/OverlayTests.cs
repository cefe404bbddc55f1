/*
 * Checks the in-game menu and the popups laid over a scene. Pause and Escape stop and restore
 * time, and going back to the main menu clears items and chapter state. It also covers the loading
 * picture, binocular and picture hints with their counts and the hint shop, the hint tutorial and
 * blinking, rate-us and the selfie share. Most tests start in Scene22 and call methods on its
 * cloned menu canvas by name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverlayTests : GameTestBase
{
    /// <summary>
    /// Name of the cloned in-game menu, which most of these tests call methods on.
    /// </summary>
    const string Menu = "GameMenuCanvas(Clone)";

    [Fact]
    public void PauseStopsTimeAndContinueRestoresIt()
    {
        Start("Scene22");
        Run("call " + Menu + " OnPuasePressed");
        // Pausing sets the time scale to zero, so timed steps stop while the pause panel shows.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("PausePanel"));
        Run("call " + Menu + " OnSoundPressed");
        // The sound toggle on the pause panel writes straight to the player data.
        Assert.False(GameManager.Instance.playerData.general.soundsEnabled);
        Run("call " + Menu + " OnContinuePressed");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("PausePanel"));
    }

    [Fact]
    public void EscapePausesOutsideTheMainMenu()
    {
        Start("Scene22");
        // Each Escape press toggles the pause: the first sets time to 0 and the second sets it
        // back to 1.
        Run("key Escape");
        Assert.Equal(0, Time.timeScale);
        Run("key Escape");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackToTheMainMenuDropsTheItems()
    {
        Start("Scene22");
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S50_Funnel);
        // What this game left on chapter 3's screens.
        var game = GameManager.Instance;
        // These values are set by hand, as a player would leave them, so that the return to the
        // menu can be shown to reset each one.
        game.screen41State.currenLevel = 2;
        game.screen41State.numbersGameWon = game.screen41State.baterryIsIn = true;
        game.screen44State.armadilLayer = game.screen44State.giraffelLayer = 3;
        game.screen45State.firstTimeOnScreen = false;
        game.screen45State.cactusBall1OnFloor = true;
        Run("call " + Menu + " OnPuasePressed", "call " + Menu + " OnMenuPressed", "wait 4");
        // Choosing Menu from the pause panel loads Scene1 and starts screen 0.
        AssertInOrder("Loading scene Scene1", "Starting screen: 0");
        Assert.Empty(ItemsManager.Instance.GetAllItems());
        Assert.Equal(0, game.screen41State.currenLevel);
        Assert.False(game.screen41State.numbersGameWon || game.screen41State.baterryIsIn);
        // Both layers were 3, so a sum of 0 shows that both were reset.
        Assert.Equal(0, game.screen44State.armadilLayer + game.screen44State.giraffelLayer);
        Assert.True(game.screen45State.firstTimeOnScreen);
        Assert.False(game.screen45State.cactusBall1OnFloor);
    }

    [Fact]
    public void LoadingAScreenShowsItsLoadingPicture()
    {
        Start();
        // Screen 4 lives in Scene3 and shows the picture named loading_0001 while that scene
        // loads.
        Run("call ScreensManager SetScreen 4", "wait 1");
        Assert.Equal("loading_0001", Find("WaitingImage").GetComponent<Image>().sprite.name);
        Assert.Contains("Loading scene Scene3", Log);
        // The menu and chapter 1's first screens have no loading picture.
        Run("wait 3", "call ScreensManager SetScreen 0");
        // Returning to screen 0 logs a new Scene1 load and leaves no waiting panel.
        Assert.Null(Find("WaitingImagePanel"));
        Assert.Contains("Loading new scene: Scene1", Log);
    }


    [Fact]
    public void ABinocularHintMarksEachHotspotByItsTagUntilItsTimeIsUp()
    {
        Start("Scene22");
        Run("wait 1", "call " + Menu + " OnBinocularHintPressed");
        // Using a binocular hint spends one, which brings the count from 3 to 2.
        Assert.Equal(2, GameManager.Instance.playerData.payment.bHintCount);
        var hints = Object.FindObjectOfType<Screen50Manager>().GetComponentsInChildren<BHintsBase>();
        Assert.NotEmpty(hints);
        // On this screen, every hint marker is a circle.
        Assert.All(hints, h => Assert.IsType<HintCircleScript>(h));
        // The markers last for the configured show time; one extra second lets them be removed.
        Run("wait " + AppConfigurationScript.BINOCULAR_HINT_SHOW_TIME, "wait 1");
        Assert.Empty(Object.FindObjectOfType<Screen50Manager>().GetComponentsInChildren<BHintsBase>());
    }

    [Fact]
    public void AHitRemovesTheBinocularHints()
    {
        Start("Scene22");
        // Clicking a hotspot while the hints show ends them at once, logged as "B Hint show over".
        Run("wait 1", "call " + Menu + " OnBinocularHintPressed", "click UI_50Boss", "wait 1");
        Assert.Contains("B Hint show over", Log);
        Assert.Empty(Object.FindObjectOfType<Screen50Manager>().GetComponentsInChildren<BHintsBase>());
    }

    [Fact]
    public void APictureHintSpendsOneAndShowsTheScreensPicture()
    {
        Start("Scene22");
        Run("wait 1", "call " + Menu + " OnPicHintPressed");
        // Using the picture hint brings the count from 3 to 2, and the picture is chosen by this
        // screen's hint id.
        Assert.Equal(2, GameManager.Instance.playerData.payment.picHintCount);
        Assert.Equal("PicHint" + HintsManager.SCREEN50_BIRD_IN_CAGE, Find("PictureHintCanvas(Clone)").GetComponent<Image>().sprite.name);
        Run("call PictureHintCanvas(Clone) OnUICloseButtonPressed");
        Assert.Null(Find("PictureHintCanvas(Clone)"));
    }

    [Fact]
    public void WithNoHintsLeftTheShopOpensAndAnUnpaidPurchaseGivesNone()
    {
        Start("Scene22");
        // With no picture hints left, pressing the button opens the shop instead of a picture.
        GameManager.Instance.playerData.payment.picHintCount = 0;
        Run("wait 1", "call " + Menu + " OnPicHintPressed");
        Assert.Null(Find("PictureHintCanvas(Clone)"));
        Run("call HintsBuyCanvas(Clone) OnUIBuyButtonPressed");
        // The purchase is logged as unpaid, and the count stays at zero after the shop closes.
        Assert.Contains("Billing purchase hints: unpaid", Log);
        Run("call HintsBuyCanvas(Clone) OnUICloseButtonPressed");
        Assert.Equal(0, GameManager.Instance.playerData.payment.picHintCount);
        Assert.Null(Find("HintsBuyCanvas(Clone)"));
    }

    [Fact]
    public void AHintBoughtAddsOneOfItsKind()
    {
        // The product is marked as paid before the world starts, so the buy button completes at
        // once.
        Billing.BillingStandIn.SetPaidForTest(MyIAPManager.PRODUCT_HINTS);
        Start("Scene22");
        GameManager.Instance.playerData.payment.bHintCount = 0;
        Run("wait 1", "call " + Menu + " OnBinocularHintPressed", "call HintsBuyCanvas(Clone) OnUIBuyButtonPressed");
        Assert.Equal(1, GameManager.Instance.playerData.payment.bHintCount);
    }

    [Fact]
    public void TheHintTutorialEndsWhenThePictureHintIsUsed()
    {
        Start("Scene22");
        bool finished = false;
        // The listener is added before the tutorial starts so it can record the finish event.
        EventManagerScript.Instance.StartListening("event_hintTutorialFinished", o => finished = true);
        Run("wait 1", "call " + Menu + " OnShowHintsTutorial", "wait 1");
        Assert.True(Find("BehideHintsPanel").GetComponent<Image>().enabled);
        Run("call " + Menu + " OnPicHintPressed", "wait 1", "call PictureHintCanvas(Clone) OnUICloseButtonPressed");
        Assert.True(finished);
        // The hint used during the tutorial does not spend one, so the count stays at 3.
        Assert.Equal(3, GameManager.Instance.playerData.payment.picHintCount);
    }

    [Fact]
    public void TheHintButtonsBlinkAfterTheNoticeTime()
    {
        Start("Scene22");
        // One second past the notice time is enough for the menu's animator to start the
        // picture-hint notice animation.
        Run("wait " + (AppConfigurationScript.HINTS_NOTICE_BLINK_TIME_SEC + 1));
        Assert.Contains("Animator " + Menu + ": HintPicNoticeAnimation", Log);
    }

    [Fact]
    public void RateUsGoesThroughItsStepsAndNeverAgainIsSaved()
    {
        Start();
        // The dialog shows the first time it is asked for; No moves it to its second step and
        // saves the do-not-show flag.
        Assert.True(RateUsCanvasScript.ShowRateUsDialogIfNeeded());
        Run("wait 2", "call RateUsCanvas(Clone) OnNoButtonPressed");
        Assert.NotNull(Find("Step2Image"));
        Assert.True(GameManager.Instance.playerData.rateUs.doNotShowAgain);
        Start();
        // After the world is reopened on the same save, the dialog is no longer shown.
        Assert.False(RateUsCanvasScript.ShowRateUsDialogIfNeeded());
    }

    [Fact]
    public void TheSelfieIsSharedThroughFacebook()
    {
        Start("Scene22");
        // Sharing logs a Facebook share line and closes the share canvas.
        Run("call " + Menu + " OnUISelfieImagePressed", "call FBShareCanvas(Clone) OnUIShareButtonPressed");
        Assert.Contains("Facebook share:", Log);
        Assert.Null(Find("FBShareCanvas(Clone)"));
    }
}
