/*
 * Plays the last chapter's screens, from the flower gate through the balloons and the final walk
 * to the credits, and checks the credits leave to the main menu both on a click and by themselves.
 * Each test opens its screen with Goto and lets it settle for four seconds.
 */
using Xunit;

public class LastChapterTests : GameTestBase
{
    [Fact]
    public void TheThreeFlowersOpenTheGateWhichSavesAndLeads()
    {
        Goto(60, null, 4);
        // GameHost.Run is called directly because the helper Run fails on any answer; the gate is
        // not yet an active object.
        Assert.Equal("no active object 'UI_59Gate'", GameHost.Run("click UI_59Gate"));
        // The gate is clicked twice after the flowers, and the log shows HandleGate for each
        // click.
        Run("click UI_59Flower1", "wait 2", "click UI_59Flower2", "wait 2", "click UI_59Flower3", "wait 2", "click UI_59Gate", "wait 2", "click UI_59Gate", "wait 6");
        AssertInOrder("to: HandleFlower3", "to: HandleGate", "to: Idle3", "to: HandleGate", "Starting screen: 61");
        Assert.Equal(61, GameManager.Instance.playerData.general.lastScreenPlayed);
    }

    [Fact]
    public void FogLightAndBalloonsCarryTheHeroOn()
    {
        Goto(61, null, 4);
        Run("click UI_60Fog", "wait 2", "click UI_60RedLight", "wait 2", "click UI_60Balloon", "wait 2", "click UI_60Balloon", "wait 2",
            "click UI_60Balloon", "wait 4", "click UI_60BalloonInAir", "wait 8");
        AssertInOrder("to: MoveFog", "to: RedLight", "to: Idle4", "to: Idle5", "to: Open2", "to: ThrowMustache", "to: Open3", "Starting screen: 62");
    }

    [Fact]
    public void AfterTwoWalksTheFourFlowersLetTheHeroFinish()
    {
        Goto(62, null, 4);
        // Two walks out to the left, six seconds each, come before the flowers can be picked.
        Run("click UI_61OutLeft", "wait 6", "click UI_61OutLeft", "wait 6");
        foreach (int flower in new[] { 1, 2, 3, 4 }) Run("click UI_61Flower" + flower, "wait 2");
        Run("wait 1", "click UI_61Finish", "wait 8");
        AssertInOrder("to: Open5", "to: Open6", "to: PickFlower4", "to: Think", "to: Idle10", "to: Finish", "Starting screen: 63");
    }

    [Fact]
    public void TheCreditsEndInTheMainMenuOnAClick()
    {
        Goto(63, null, 4);
        // A click three seconds into the credits must not leave them yet.
        Run("call Screen62Manager OnUIEndScreenClicked", "wait 3");
        Assert.DoesNotContain("Screen changed from: 63 to: 0", Log);
        // After a further 130 seconds the same click does return to screen 0.
        Run("wait 130", "call Screen62Manager OnUIEndScreenClicked", "wait 5");
        Assert.Contains("Screen changed from: 63 to: 0", Log);
    }

    [Fact]
    public void TheCreditsReturnToTheMainMenuByThemselves()
    {
        Goto(63, null, 4);
        // With no click at all, the credits finish within 155 seconds.
        Run("wait 155");
        Assert.Contains("Screen changed from: 63 to: 0", Log);
    }
}
