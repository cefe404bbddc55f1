/*
 * Checks the main menu. Play and Continue lead to the chapter list, and a finished chapter or a
 * new game asks before restarting. The sound setting persists, the About page swaps canvases,
 * Escape asks before quitting, and Google Play sign-in is tried. SaveProgress writes a save and
 * then reopens the menu on it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTestBase
{
    /// <summary>
    /// The second Start opens a fresh world on the same save folder, so the menu reads the progress
    /// that was just saved.
    /// </summary>
    void SaveProgress(int lastScreenPlayed)
    {
        Start();
        GameManager.Instance.playerData.general.lastScreenPlayed = lastScreenPlayed;
        GameManager.Instance.SaveData();
        Start();
    }

    [Fact]
    public void PlayOpensTheChapterListAndChapterOneStartsAtScreenOne()
    {
        Start();
        Run("click PlayButton", "wait 2");
        Assert.NotNull(Find("ChaptersCanvas"));
        Assert.Null(Find("OpeningCanvas"));
        Assert.Equal("Chapter 1", Find("Chapter1Text").GetComponent<Text>().text);
        Run("click Chapter1Button", "wait 2");
        // Chapter one starts by switching from screen 0 to screen 1.
        Assert.Contains("Screen changed from: 0 to: 1", Log);
    }

    [Fact]
    public void ContinueResumesAChapterWhereThePlayerLeftIt()
    {
        SaveProgress(52);
        // Progress at screen 52 makes chapter four resume at that screen in Scene23, not at its
        // first screen.
        Run("click ContinueButton", "wait 2", "click Chapter4Button", "wait 4");
        AssertInOrder("Loading scene Scene23", "Starting screen: 52");
    }

    [Fact]
    public void AFinishedChapterIsRestartedOnlyAfterTheQuestion()
    {
        SaveProgress(52);
        Run("click ContinueButton", "wait 2", "click Chapter3Button", "wait 1");
        // Answering No leaves the player in the menu, so no screen change from 0 appears.
        Run("call NewGameQuestionCanvas(Clone) OnUINoButtonPressed", "wait 2");
        Assert.DoesNotContain("Screen changed from: 0", Log);
        Run("click Chapter3Button", "wait 1", "call NewGameQuestionCanvas(Clone) OnUIYesButtonPressed", "wait 4");
        // After Yes, chapter three restarts at its first screen, 44 in Scene16.
        AssertInOrder("Loading scene Scene16", "Starting screen: 44");
    }

    [Fact]
    public void NewGameAsksAndThenStartsFromTheFirstScreen()
    {
        SaveProgress(52);
        Run("click NewGameButton", "wait 1", "call NewGameQuestionCanvas(Clone) OnUIYesButtonPressed", "wait 2");
        Assert.Contains("Screen changed from: 0 to: 1", Log);
    }

    [Fact]
    public void TheSoundSettingIsKeptInTheSave()
    {
        Start();
        Run("click SoundOnButton");
        Assert.False(GameManager.Instance.playerData.general.soundsEnabled);
        // Reopening the menu reads the saved setting, so only the sound-off button is showing.
        Start();
        Assert.NotNull(Find("SoundOffButton"));
        Assert.Null(Find("SoundOnButton"));
    }

    [Fact]
    public void AboutAndBackSwapTheMenusCanvases()
    {
        Start();
        Assert.Equal("Version 1.0", Find("VersionNumberText").GetComponent<Text>().text);
        Run("click AboutButton", "wait 2");
        Assert.NotNull(Find("AboutCanvas"));
        Assert.Null(Find("OpeningCanvas"));
        Run("click AboutBackButton", "wait 2");
        Assert.NotNull(Find("OpeningCanvas"));
        Assert.Null(Find("AboutCanvas"));
    }

    [Fact]
    public void EscapeAsksBeforeQuittingAndNoStays()
    {
        Start();
        // The first Escape asks, and No closes the question without a quit request.
        Run("key Escape", "wait 1", "call RUSureQuitMessageCanvas(Clone) OnUINoButtonPressed", "wait 1");
        Assert.False(Host.QuitRequested);
        Assert.Null(Find("RUSureQuitMessageCanvas(Clone)"));
        Run("key Escape", "wait 1", "call RUSureQuitMessageCanvas(Clone) OnUIYesButtonPressed", "wait 1");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void GooglePlaySignInThatFailsKeepsTheSignInButton()
    {
        Start();
        Run("click GPGSignIn");
        // The sign-in fails, so the log records "not signed in" and the achievements button never
        // appears.
        Assert.Contains("PlayGamesPlatform sign-in: not signed in", Log);
        Assert.NotNull(Find("GPGSignIn"));
        Assert.Null(Find("GPGSignAcheivements"));
    }
}
