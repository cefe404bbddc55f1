/*
 * Tests of the game's start-up: each test may set process-wide environment variables to shape the
 * start-up, calls Start from GameTestBase, and then checks the order of logged lines, the text
 * shown on named objects and the player data held by GameManager. Two tests call Start a second
 * time to check what a restart keeps from the first run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTestBase
{
    [Fact]
    public void BootRunsTheServiceChainToTheMainMenu()
    {
        Start();
        AssertInOrder("isWritePermissionOk: True", "Current language: English", "Loading data", "PlayGamesPlatform activated",
            "Facebook app activated", "Firebase remote config fetched", "Billing initialized", "Fetch completed successfully",
            "Starting screen: 0", "Show only play option");
        Assert.Equal("Play", Find("PlayButtonText").GetComponent<Text>().text);
    }

    [Fact]
    public void WithPermissionRefusedTheGameWaitsForIt()
    {
        Environment.SetEnvironmentVariable("ANDROID_PERMISSION_REFUSED", "1");
        Start();
        // Lets the game run on before checking, so the missing later lines show that start-up
        // stopped at the permission request, not that it had not reached them yet.
        Run("wait 3");
        Assert.Contains("Asking for permission", Log);
        Assert.DoesNotContain("ScreenManager - Initialize", Log);
        Assert.DoesNotContain("Starting screen", Log);
    }

    [Fact]
    public void ABlockedUserGetsTheServersMessage()
    {
        Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG", "blockUser=true;blockMessage=Blocked for testing");
        Start();
        AssertInOrder("Fetch completed successfully", "Blocking user with reason: Blocked for testing");
        Assert.Equal("Blocked for testing", Find("BlockMessageText").GetComponent<Text>().text);
        Assert.True(GameManager.Instance.playerData.blockUser.blockUser);
    }

    [Fact]
    public void AHintPushAddsOneOfEachHintAndIsSaved()
    {
        Environment.SetEnvironmentVariable("FIREBASE_PUSH", "hnt=add_bp");
        Start();
        AssertInOrder("Received Registration Token: ", "Got free pic and b hint");
        // Cleared before the restart, so the expected count of 4 comes from the push handled in
        // the first run and read back, not from a second push.
        Environment.SetEnvironmentVariable("FIREBASE_PUSH", null);
        Start();
        Assert.Equal(4, GameManager.Instance.playerData.payment.bHintCount);
        Assert.Equal("4", Find("PicHintText").GetComponent<Text>().text);
    }

    [Fact]
    public void ASavedGameIsFoundAfterARestart()
    {
        Start();
        Assert.NotNull(Find("PlayButton"));
        GameManager.Instance.playerData.general.lastScreenPlayed = 52;
        GameManager.Instance.SaveData();
        Start();
        // Once a last played screen is saved, the menu shows a continue option in place of the
        // play button.
        Assert.Null(Find("PlayButton"));
        Assert.NotNull(Find("ContinueButton"));
        Assert.Equal(52, GameManager.Instance.playerData.general.lastScreenPlayed);
    }

    [Fact]
    public void ItemsSurviveASceneLoad()
    {
        Start();
        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S50_Funnel);
        Run("click PlayButton", "wait 2", "click Chapter4Button", "wait 4");
        AssertInOrder("Loading scene Scene22", "Starting screen: 51");
        Assert.Equal(new[] { ItemsManager.GAME_ITEMS.S50_Funnel }, ItemsManager.Instance.GetAllItems());
    }
}
