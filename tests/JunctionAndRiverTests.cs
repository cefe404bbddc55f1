/*
 * Walks the pipe junction out through each of its exits, and plays the river-crossing brain test
 * to a win, a loss and a close. Each test opens its screen with Goto and lets it settle for six
 * seconds. For the junction tests, the entry side is seeded first, then the test checks which
 * screen follows and which entry side that screen is given. The river tests use Cross to ferry a
 * boatload from one bank.
 */
using System;
using System.Linq;
using Xunit;

public class JunctionAndRiverTests : GameTestBase
{
    [Fact]
    public void FromTheBottomTheRightPipeLeadsToScreenThirteen()
    {
        // No seed means the junction starts with its default entry, which the log shows as
        // ReadyOnBottom.
        Goto(11, null, 6);
        Run("click UI_AR10GoRightImage", "wait 5");
        AssertInOrder("to: ShowRedLight", "to: ReadyOnBottom", "to: GoRight", "Screen changed from: 11 to: 13");
        // Leaving right records on screen12State that the next screen is entered from the left.
        Assert.Equal(GameManager.Screen12State.EnterFromEnum.Left, GameManager.Instance.screen12State.EnterFrom);
    }

    [Fact]
    public void FromTheLeftGoingDownLeadsToScreenTen()
    {
        Goto(11, () => GameManager.Instance.screen10State.EnterFrom = GameManager.Screen10State.EnterFromEnum.Left, 6);
        Run("click UI_AD10GoDownImage", "wait 5");
        AssertInOrder("to: WalkInFromLeft", "to: ReadyOnLeft", "Screen changed from: 11 to: 10");
        Assert.Equal(GameManager.Screen9State.EnterFromEnum.Top, GameManager.Instance.screen9State.EnterFrom);
    }

    [Fact]
    public void FromTheRightGoingLeftLeadsToScreenTwelve()
    {
        Goto(11, () => GameManager.Instance.screen10State.EnterFrom = GameManager.Screen10State.EnterFromEnum.Right, 6);
        Run("click UI_AL10GoLeftImage", "wait 5");
        AssertInOrder("to: ReadyOnRight", "Screen changed from: 11 to: 12");
    }

    /// <summary>
    /// Clicks each passenger's image on the named bank, then moves the boat and waits six seconds
    /// for the trip.
    /// </summary>
    void Cross(string bank, params string[] passengers)
    {
        foreach (string passenger in passengers) Run($"click UI_42{bank}{passenger}Image", "wait 1.5");
        Run("call Screen42Manager OnUIMoveBoatButtonPressed", "wait 6");
    }

    [Fact]
    public void EveryoneSafelyAcrossTheRiverSolvesTheBrainTest()
    {
        Goto(43, null, 6);
        // Eleven crossings in all; in each trip no bank is left with the bosses outnumbering the
        // heroes.
        Cross("Right", "Boss1", "Boss2"); Cross("Left", "Boss1"); Cross("Right", "Boss1", "Boss3"); Cross("Left", "Boss1");
        Cross("Right", "Hero1", "Hero2"); Cross("Left", "Hero1", "Boss2"); Cross("Right", "Hero1", "Hero3"); Cross("Left", "Boss3");
        Cross("Right", "Boss1", "Boss3"); Cross("Left", "Boss1"); Cross("Right", "Boss1", "Boss2");
        Run("wait 5");
        AssertInOrder("Won river game!", "Screen changed from: 43 to: 46");
        Assert.True(GameManager.Instance.screen45State.solvedBossBrainTest);
    }

    [Fact]
    public void BossesOutnumberingHeroesLoseTheRoundWhichStartsAgain()
    {
        Goto(43, null, 6);
        Run("click UI_42RightHero1Image", "wait 1.5", "click UI_42RightHero2Image", "wait 1.5", "call Screen42Manager OnUIMoveBoatButtonPressed", "wait 4");
        Assert.Contains("Lost game right side!", Log);
        // Skip(1) drops the first Image found, so this asks for at least one more Image under the
        // lose panel.
        Assert.NotEmpty(Find("GameLosePanel").GetComponentsInChildren<UnityEngine.UI.Image>().Skip(1));
        Run("wait 8");
        // After eight seconds the first hero is back on the right bank, showing that the round has
        // restarted.
        Assert.NotNull(Find("UI_42RightHero1Image"));
        Assert.False(GameManager.Instance.screen45State.solvedBossBrainTest);
    }

    [Fact]
    public void ClosingTheRiverGameReturnsUnsolved()
    {
        Goto(43, null, 6);
        Run("call Screen42Manager OnUICloseButtonPressed", "wait 4");
        Assert.Contains("Screen changed from: 43 to: 46", Log);
        // Closing early still leads to screen 46, but marks the return as coming from the brain
        // test, without solving it.
        Assert.Equal(GameManager.Screen45State.EnterFromEnum.BrainTest, GameManager.Instance.screen45State.enterFrom);
        Assert.False(GameManager.Instance.screen45State.solvedBossBrainTest);
    }
}
