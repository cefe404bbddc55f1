/*
 * Drives chapter four's screens through the game host's text commands and checks the log and the
 * saved game state each puzzle leaves behind. Some tests play from a scene's start, as with the
 * elevator before the sudoku. Others jump straight to a screen with Goto after seeding the state
 * an earlier puzzle would have left, such as items held or a workers-on-break flag. Helpers build
 * long command runs: the sudoku's clicks, the safe's timed arrow holds and the food swaps that lay
 * the tape on the floor. AssertInOrder checks that log lines appear in the given order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ChapterFourTests : GameTestBase
{
    /// <summary>
    /// Shortcut to the game singleton, used to seed screen states before a screen opens and to read
    /// them afterwards.
    /// </summary>
    static GameManager Game => GameManager.Instance;

    /// <summary>
    /// Puts the given items straight into the inventory, so a test can skip the puzzles that would
    /// normally hand them out.
    /// </summary>
    static void Give(params ItemsManager.GAME_ITEMS[] items) => ItemsManager.Instance.AddItems(items);

    // The sudoku's solution, as the clicks that cycle each open cell to its value.
    static IEnumerable<string> SudokuSolution()
    {
        // Each tuple's second element comes first in the cube's name, and its third element sets
        // the click count.
        var cells = new[] { (0, 1, 5), (0, 7, 4), (1, 3, 8), (1, 5, 6), (2, 1, 0), (2, 6, 7), (3, 4, 3), (4, 0, 2), (4, 8, 4), (5, 5, 4), (6, 7, 5), (7, 6, 3), (8, 0, 3), (8, 2, 4) };
        // Each cell gets its third value plus two clicks. For example, (0, 1, 5) yields seven
        // "click cube_1_0" commands; the whole result is flattened into one sequence.
        return cells.SelectMany(c => Enumerable.Repeat($"click cube_{c.Item2}_{c.Item1}", c.Item3 + 2));
    }

    /// <summary>
    /// Plays from the start of Scene22 up to the point where the sudoku opens, then checks that
    /// every step logged its state change in order.
    /// </summary>
    void PlayElevatorToTheSudoku()
    {
        Start("Scene22");
        Run("wait 1", "click UI_50BTable", "wait 2", "click UI_50BTable", "wait 2", "click UI_50BButton", "wait 2",
            "drag SpeedSlot1 800 200", "wait 2", "drag SpeedSlot2 800 -200", "wait 1", "click UI_50Window", "wait 2",
            "click UI_50Flower", "wait 3");
        // The funnel is both added and removed before the speed slots are dragged, so a single run
        // covers picking it up and using it.
        AssertInOrder("Item added: S50_Funnel", "Item removed: S50_Funnel", "to: SpeedFrom1To2", "to: SpeedFrom2To0", "to: WindowTime",
            "to: OpenWindow", "to: GiveFlower", "to: PlayGame");
    }

    [Fact]
    public void TheElevatorIsLeftOnceTheSudokuIsSolved()
    {
        PlayElevatorToTheSudoku();
        // Every solving click runs as one command batch; Run fails on the first command the host
        // answers with an error.
        Run(SudokuSolution().ToArray());
        Run("wait 4", "click UI_50Out", "wait 4");
        AssertInOrder("to: FinishedBossGame", "to: WaitingForOut", "to: Out", "Loading scene Scene23", "Starting screen: 52");
        // Leaving the elevator both loads Scene23 and records screen 52 as the last one played,
        // which is what Continue resumes from.
        Assert.Equal(52, Game.playerData.general.lastScreenPlayed);
    }

    [Fact]
    public void ClosingTheSudokuUnsolvedGoesBackToTheElevator()
    {
        PlayElevatorToTheSudoku();
        // Two clicks on one cell leave the board unsolved before the close button is called
        // directly on the cloned canvas.
        Run("click cube_1_0", "click cube_1_0", "call Screen53SodukoCanvas(Clone) OnUICloseButtonPressed", "wait 2");
        Assert.Contains("Screen state from: PlayGame to: Idle1", Log);
        Assert.DoesNotContain("FinishedBossGame", Log);
    }

    [Fact]
    public void NineCoinsInTheTotemStartTheBoardWhoseWinGivesThePliers()
    {
        // The seed runs after the menu opens but before screen 52 is set, so the screen starts
        // with all nine coins held and the handle already down.
        Goto(52, () =>
        {
            Game.screen51State.enterFrom = GameManager.Screen51State.EnterFromEnum.Left;
            Game.screen52State.handleIsDown = true;
            // Both floor coins are marked as not on the floor, matching their being given as items
            // below.
            Game.screen51State.coin1OnFloor = Game.screen51State.coin2OnFloor = false;
            Give(ItemsManager.GAME_ITEMS.S51_Coin1, ItemsManager.GAME_ITEMS.S51_Coin2, ItemsManager.GAME_ITEMS.S51_Coin3, ItemsManager.GAME_ITEMS.S52_Coin1,
                ItemsManager.GAME_ITEMS.S52_Coin2, ItemsManager.GAME_ITEMS.S53_Coin1, ItemsManager.GAME_ITEMS.S53_Coin2, ItemsManager.GAME_ITEMS.S54_Coin1, ItemsManager.GAME_ITEMS.S54_Coin2);
        });
        Run("wait 3", "click UI_51Totem", "wait 6");
        // One click on the totem spends all nine coins, so afterwards the inventory is empty.
        Assert.Empty(ItemsManager.Instance.GetAllItems());
        // Each coin jumps from an empty spot to the next one around the star.
        foreach (var (from, to) in new[] { (4, 0), (9, 4), (3, 9), (1, 3), (7, 1), (5, 7), (2, 5), (8, 2), (6, 8) })
            Run("click GamePositions" + from, "wait 0.5", "click GamePositions" + to, "wait 1");
        // A second totem click after the board is won is what hands over the item, logged after
        // TakePliers.
        Run("wait 6", "click UI_51Totem", "wait 4");
        AssertInOrder("Won coins game!", "to: WonGame", "to: TakePliers", "Item added: S51_Bar2");
        Assert.True(Game.screen51State.wonTotemGame);
    }

    [Fact]
    public void TheHandleOnTheClockSetToBreakHoursSendsTheWorkersOnABreak()
    {
        // Going to screen 53 drives screen52State; the first-time flag on screen53State is cleared
        // beforehand.
        Goto(53, () =>
        {
            Game.screen53State.firstTimeOnScreen = false;
            Give(ItemsManager.GAME_ITEMS.S54_Manuela);
        });
        // Holding the right arrow for 3.5 seconds between its down and up calls is what sets the
        // clock to "Break hours".
        Run("wait 3", "click UI_52Handle", "wait 3", "click UI_52Clock", "wait 2",
            "call Screen52Manager OnUIClockArrowRightDown", "wait 3.5", "call Screen52Manager OnUIClockArrowRightUp", "wait 4", "wait 8");
        // The break is shown by loading Scene25 and then returning through Scene24, both between
        // the CallForBreak and ShowBreakEnd states.
        AssertInOrder("Item removed: S54_Manuela", "to: HoldingHandle", "Break hours", "to: CallForBreak", "Loading scene Scene25",
            "to: ShowBreak", "Loading scene Scene24", "to: ShowBreakEnd");
        Assert.True(Game.screen52State.workersAreInBrake);
        Assert.True(Game.screen52State.coin1FellDown);
    }

    [Fact]
    public void TheBookPopupTurnsItsPagesAndCloses()
    {
        Goto(53);
        // Two right-arrow presses move the book from its first page image to the one whose sprite
        // is named "pages0003".
        Run("wait 3", "click UI_52Book", "wait 1", "call Book52Canvas(Clone) OnUIBookRightArrowPress", "call Book52Canvas(Clone) OnUIBookRightArrowPress");
        Assert.Equal("pages0003", Find("BookCurrentImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("call Book52Canvas(Clone) OnUIBookClosePress", "wait 1");
        AssertInOrder("to: ShowBook", "to: BookIsClosed", "to: Idle");
        // Find only returns active objects, so null here means the closed book canvas is gone.
        Assert.Null(Find("Book52Canvas(Clone)"));
    }

    [Fact]
    public void OnTheirBreakTheWorkersGiveTheRopeTheCoinAndThePhone()
    {
        // workersAreInBrake is seeded true, the same flag the clock test leaves set, so the rope,
        // coin and phone are all reachable.
        Goto(54, () =>
        {
            Game.screen53State.firstTimeOnScreen = false;
            Game.screen52State.workersAreInBrake = true;
        });
        Run("wait 3", "click UI_53Rope", "wait 3", "click UI_53CumbCoin", "wait 3", "click UI_53Ratach", "wait 3");
        Assert.NotNull(Find("Screen53PhoneCanvas(Clone)"));
        Run("call Screen53PhoneCanvas(Clone) OnUICloseButtonPressed", "wait 2");
        AssertInOrder("Item added: S53_Rope", "Item added: S53_Coin1", "to: ShowPhone", "to: ClosePhone", "to: Idle");
        // The flag is set once the phone has been shown and closed, so the next visit can tell it
        // was already seen.
        Assert.True(Game.screen53State.ratachShoedPhone);
    }

    void OpenTheSafe()
    {
        // Screen 55 is driven by screen54State; clicking the door opens the safe popup.
        Goto(55, () => Game.screen54State.firstTimeOnScreen = false);
        Run("wait 3", "click UI_54Door", "wait 3");
        Assert.NotNull(Find("Screen54SafeCanvas(Clone)"));
    }

    /// <summary>
    /// Presses one arrow, holds it for the given seconds and releases it; how long it is held
    /// decides the number the safe logs.
    /// </summary>
    void Turn(string arrow, float seconds) =>
        Run($"call Screen54SafeCanvas(Clone) OnUI{arrow}ArrowDown", "wait " + seconds, $"call Screen54SafeCanvas(Clone) OnUI{arrow}ArrowUp");

    [Fact]
    public void TheSafeOpensOnFourThreeSixThreeAndGivesItsCoin()
    {
        OpenTheSafe();
        // Per the log asserted below, these holds give 4, 3, 6 and 3 in turn.
        Turn("Right", 1.8f); Turn("Left", 0.4f); Turn("Right", 1.35f); Turn("Left", 1.35f);
        Run("wait 3", "click UI_54Door", "wait 3");
        // The coin is added only after the fourth number and a further click on the door.
        AssertInOrder("safeNum: 4", "safeNum: 3", "safeNum: 6", "safeNum: 3", "Item added: S54_Coin2");
        Assert.True(Game.screen54State.solvedSafe);
    }

    [Fact]
    public void AWrongSafeCodeIsRefused()
    {
        OpenTheSafe();
        // The fourth hold goes right again after the 6 instead of turning left, so the log shows 7
        // where the solution has 3.
        Turn("Right", 1.8f); Turn("Left", 0.4f); Turn("Right", 1.35f); Turn("Right", 0.45f);
        // A fifth release while the popup shows the wrong code is not a fifth number.
        Turn("Left", 0.1f);
        Run("wait 3");
        // After the wrong code the safe returns to IdleLeft and its canvas closes without solving.
        AssertInOrder("safeNum: 6", "safeNum: 7", "to: IdleLeft");
        Assert.False(Game.screen54State.solvedSafe);
        Assert.Null(Find("Screen54SafeCanvas(Clone)"));
    }

    [Fact]
    public void TheHookAndRopeDockTheCartWhichCarriesTheHeroOn()
    {
        Goto(55, () =>
        {
            Game.screen54State.firstTimeOnScreen = false;
            // Both hook and rope are given up front, and the first click on the cart in the air
            // consumes them.
            Give(ItemsManager.GAME_ITEMS.S53_Hook, ItemsManager.GAME_ITEMS.S53_Rope);
        });
        Run("wait 3", "click UI_54CartInAir", "wait 4", "click UI_54CartDocking", "wait 4");
        AssertInOrder("Item removed: S53_Hook", "Item removed: S53_Rope", "to: HandleCartDocking", "Starting screen: 56");
        // Docking the cart carries the hero to screen 56, and that screen is saved as the last one
        // played.
        Assert.Equal(56, Game.playerData.general.lastScreenPlayed);
    }

    [Fact]
    public void EnteringFromTheLeftTheHeroPicksTheFlower()
    {
        // The seed sets the entry side before the screen starts, since that side decides where the
        // hero appears.
        Goto(56, () => Game.screen55State.enterFrom = GameManager.Screen55State.EnterFromEnum.Left);
        // After the flower is picked, the log shows screen 55 starting, so the test also covers
        // that screen change.
        Run("wait 1.2", "click UI_55Pilpel", "wait 6");
        AssertInOrder("Item added: S55_Flower", "Starting screen: 55");
        Assert.True(Game.screen55State.pilpelIsDown);
    }

    /// <summary>
    /// Shared setup for both burp tests: four clicks move the foods into place, and that drops the
    /// tape, checked by the tapeOnFloor flag.
    /// </summary>
    void SwapTheFoodsIntoPlace()
    {
        Goto(57);
        Run("wait 3", "click UI_56AChips", "wait 4", "click UI_56Melon", "wait 4", "click UI_56Pear", "wait 4", "click UI_56Apple", "wait 6");
        Assert.Contains("to: FoodsInPlace", Log);
        Assert.True(Game.screen56State.tapeOnFloor);
    }

    [Fact]
    public void TheBurpMelodyFromTheTapeWinsTheFlowers()
    {
        SwapTheFoodsIntoPlace();
        // Note 0 is pressed on the tape before it closes, then the band is clicked in the melody's
        // order.
        Run("click UI_56Tape", "wait 2", "call Screen56Manager OnUINotePressed 0", "call Screen56Manager OnUITapeClosePressed", "wait 2");
        // The winning order is chips, chips, apple, apple, cock, melon, melon; the first chips
        // click starts the game.
        Run("click UI_56AChips", "wait 2", "click UI_56AChips", "wait 1.5", "click UI_56Apple", "wait 1.5", "click UI_56Apple", "wait 1.5",
            "click UI_56ACock", "wait 1.5", "click UI_56Melon", "wait 1.5", "click UI_56Melon", "wait 4");
        AssertInOrder("to: ShowTape", "to: GoToBand", "to: WinBurpGame", "to: Song", "Item added: S56_Flower5", "to: SongIdle");
        Assert.True(Game.screen56State.SangSong);
    }

    [Fact]
    public void AWrongBurpOrderIsLost()
    {
        SwapTheFoodsIntoPlace();
        Run("click UI_56AChips", "wait 2");
        // After the opening chips click, this order goes to cock where the winning one has apple,
        // so the round is lost.
        foreach (string food in new[] { "UI_56AChips", "UI_56ACock", "UI_56Apple", "UI_56Apple", "UI_56ACock", "UI_56Melon" })
            Run("click " + food, "wait 1.5");
        Run("wait 2");
        Assert.Contains("to: LostBurpGame", Log);
        Assert.False(Game.screen56State.SangSong);
    }
}
