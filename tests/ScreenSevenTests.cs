/*
 * Plays chapter two's riddles and other screen seven events through the game host and checks the
 * log and saved state. Answer works out which riddle is showing from the big image's sprite and
 * the first option's image, then looks its answer up in one of two tables. Other tests cover the
 * water flush and the chapter two purchase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenSevenTests : GameTestBase
{
    // The riddles' answers by folder, as the riddle pictures show them.
    static readonly int[] ForthSolutions = { 1, 2, 3, 1, 1, 3, 1, 4, 1, 3, 1, 3, 4, 2 };
    static readonly int[] CouplesSolutions = { 2, 3, 3, 2, 3, 1, 3, 2, 3, 2, 2, 1, 2, 1, 3, 2 };

    static int Answer()
    {
        // The folder is the number after the first underscore in the sprite name, counted from 1:
        // a sprite named a_3 gives index 2.
        int folder = int.Parse(Find("RiddleBigImage").GetComponent<Image>().sprite.name.Split('_')[1]);
        // An enabled Riddle1Image1 selects ForthSolutions; otherwise CouplesSolutions is used.
        return Find("Riddle1Image1").GetComponent<Image>().enabled ? ForthSolutions[folder - 1] : CouplesSolutions[folder - 1];
    }

    // Chapter 2 from the menu, the toilet paper in hand, up to the first riddle.
    void StartTheRiddles()
    {
        Start();
        // Seeds Unity's shared Random, so later draws from it repeat run to run.
        Random.InitState(5);
        Run("click PlayButton", "wait 2", "click Chapter2Button", "wait 10");
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S7_ToiletPaper);
        Run("click UIDoorRightImage", "wait 3", "click UIDoorRightImage", "wait 4", "click UIDoorRightImage", "wait 10");
        AssertInOrder("to: ThrowToiletPaper", "Item removed: S7_ToiletPaper", "to: WaitForRiddle", "to: StartRiddle");
    }

    [Fact]
    public void FourRiddlesInARowWinTheWheel()
    {
        StartTheRiddles();
        // A second tap before the check mark ends counts once.
        string first = "click RiddleOption" + Answer() + "Image";
        Run(first);
        GameHost.Run(first);
        Run("wait 10");
        // Current game: 1 shows the double tap moved the count on only once.
        Assert.Contains("Current game: 1", Log);
        for (int round = 1; round < 4; round++) Run("click RiddleOption" + Answer() + "Image", "wait 10");
        AssertInOrder("Won riddle", "Won riddle", "Won riddle", "Won riddle", "Won all riddle games", "Item added: S7_Wheel");
        Assert.True(GameManager.Instance.screen7State.GotWheel);
        Run("wait 3", "click UI_ALExitLeftImage", "wait 6");
        Assert.Contains("Starting screen: 9", Log);
    }

    [Fact]
    public void AWrongAnswerStartsTheRiddlesOver()
    {
        StartTheRiddles();
        Run("click RiddleOption" + Answer() + "Image", "wait 10");
        // Answer() % 4 + 1 shifts the right option by one, wrapping 4 to 1, so this click is
        // always wrong.
        Run("click RiddleOption" + (Answer() % 4 + 1) + "Image", "wait 6");
        AssertInOrder("Won riddle", "Lose riddle", "to: ReadyNearRightDoor");
        Run("click UIDoorRightImage", "wait 4", "click UIDoorRightImage", "wait 10");
        // Searches only after the last loss, so an earlier Current game: 0 cannot satisfy the
        // check.
        Assert.Contains("Current game: 0", Log.Substring(Log.LastIndexOf("Lose riddle")));
    }

    [Fact]
    public void TheFiftyFiftyHintTakesTwoWrongAnswersAway()
    {
        StartTheRiddles();
        Run("call GameMenuCanvas(Clone) OnPicHintPressed");
        // Options whose image still takes raycasts are the ones left clickable.
        var open = Enumerable.Range(1, 4).Where(i => Find("RiddleOption" + i + "Image").GetComponent<Image>().raycastTarget).ToArray();
        Assert.Equal(2, open.Length);
        Assert.Contains(Answer(), open);
    }

    [Fact]
    public void TheFlushWithWaterGivesTheScrewdriver()
    {
        Start();
        Run("click PlayButton", "wait 2", "click Chapter2Button", "wait 10");
        // Sets screen eight's water flag directly instead of opening the water in play.
        GameManager.Instance.screen8State.WaterIsOpen = true;
        Run("click UIDoorLeftImage", "wait 3", "click UIDoorLeftImage", "wait 3", "click UIDoorLeftImage", "wait 0.5", "click UIScrewDriverImage", "wait 4");
        AssertInOrder("to: OpenLeftDoor", "to: FlushWater", "to: TakeScrewDriver", "Item added: S7_ScrewDriver");
        Assert.True(GameManager.Instance.screen7State.IsLeftDoorOpen);
    }

    [Fact]
    public void ChapterTwoStaysClosedUntilItIsPaidFor()
    {
        Start("Scene5");
        Run("wait 8", "call BuyMoreContentCanvas(Clone) OnUIBuyButtonPressed", "wait 1");
        AssertInOrder("to: WaitingForPayment", "Billing purchase chapter2: unpaid");
        Assert.False(GameManager.Instance.playerData.payment.part2Open);
        // SetPaidForTest marks chapter two paid, so the second press opens part two.
        Billing.BillingStandIn.SetPaidForTest(MyIAPManager.PRODUCT_CHAPTER2);
        Run("call BuyMoreContentCanvas(Clone) OnUIBuyButtonPressed", "wait 1");
        Assert.True(GameManager.Instance.playerData.payment.part2Open);
        // ReadyOnScreen must come after the wait for payment, not before it.
        Assert.Contains("to: ReadyOnScreen", Log.Substring(Log.IndexOf("to: WaitingForPayment")));
    }
}
