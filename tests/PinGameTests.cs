/*
 * Drives the boss's pin game through the game host and checks its three endings: a win, a loss and
 * closing the board. Each turn Play rebuilds the nine-spot board from where the coins stand. It
 * then asks Score, a minimax over Neighbours and Lines, or MoveFor for a white move, and drags the
 * matching coin. Play reseeds sTies, which breaks Score's ties, so each run picks the same moves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PinGameTests : GameTestBase
{
    // The board's spots as the game lays them out (anchored positions), its neighbours and its lines.
    static readonly Vector2[] Spots = { new Vector2(-161.5f, 140), new Vector2(0, 183.2f), new Vector2(161.5f, 140), new Vector2(200, -24), new Vector2(161.5f, -171), new Vector2(0, -214), new Vector2(-161.5f, -171), new Vector2(-200, -24), new Vector2(7, -25) };
    static readonly int[][] Neighbours = { new[] { 1, 8, 7 }, new[] { 0, 8, 2 }, new[] { 1, 8, 3 }, new[] { 2, 8, 4 }, new[] { 3, 8, 5 }, new[] { 4, 8, 6 }, new[] { 5, 8, 7 }, new[] { 6, 8, 0 }, new[] { 0, 1, 2, 3, 4, 5, 6, 7 } };
    static readonly int[][] Lines = { new[] { 1, 8, 5 }, new[] { 2, 8, 6 }, new[] { 3, 8, 7 }, new[] { 4, 8, 0 } };

    /// <summary>
    /// Coin flips for equal scores in Score; Play reseeds it before each game.
    /// </summary>
    static System.Random sTies;

    // The spot a coin stands on, as the host's `where` shows it to a player.
    static int SpotOf(string coin)
    {
        // The third and fourth words of the reply are read as x and y with the invariant culture,
        // so a comma-decimal locale cannot misparse them; First throws if no spot lies within 1
        // unit.
        string[] at = GameHost.Run("where " + coin).Split(' ');
        Vector2 p = new Vector2(float.Parse(at[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(at[3], System.Globalization.CultureInfo.InvariantCulture));
        return Enumerable.Range(0, 9).First(i => Vector2.Distance(Spots[i], p) < 1);
    }

    /// <summary>
    /// Tries each move of side to an empty neighbour on a copy of board and keeps the one rate
    /// scores highest; ties keep the earliest, and with no move from and to stay -1.
    /// </summary>
    static void MoveFor(int[] board, int side, System.Func<int, int, int[], int> rate, out int from, out int to)
    {
        from = to = -1;
        int best = int.MinValue;
        for (int f = 0; f < 9; f++)
            if (board[f] == side)
                foreach (int t in Neighbours[f].Where(t => board[t] == 0))
                {
                    int[] next = (int[])board.Clone();
                    next[t] = side; next[f] = 0;
                    int r = rate(f, t, next);
                    if (r > best) { best = r; from = f; to = t; }
                }
    }

    /// <summary>
    /// Returns the side holding all three spots of a line through the centre, or 0 when none does;
    /// the non-zero check keeps three empty spots from counting as a line.
    /// </summary>
    static int Winner(int[] board) => Lines.Where(l => board[l[0]] != 0 && board[l[0]] == board[l[1]] && board[l[1]] == board[l[2]]).Select(l => board[l[1]]).FirstOrDefault();

    // White (1) looks five plies ahead; black (2) is the game's computer.
    static int Score(int[] board, int depth, int side, out int from, out int to)
    {
        from = to = -1;
        int best = side == 1 ? int.MinValue : int.MaxValue;
        for (int f = 0; f < 9; f++)
            if (board[f] == side)
                foreach (int t in Neighbours[f].Where(t => board[t] == 0))
                {
                    int[] next = (int[])board.Clone();
                    next[t] = side; next[f] = 0;
                    int w = Winner(next);
                    // A win scores 10 plus the plies left, so a win on the first move at depth 5
                    // scores 15 and one found at depth 0 scores 10, ranking faster wins higher; 3
                    // - side passes the turn to the other colour.
                    int s = w == 1 ? 10 + depth : w == 2 ? -10 - depth : depth == 0 ? 0 : Score(next, depth - 1, 3 - side, out _, out _);
                    // White keeps the highest score and black the lowest; an equal score replaces
                    // the pick on a coin flip, and a side with no move returns its start value.
                    if ((side == 1 ? s > best : s < best) || (s == best && sTies.Next(2) == 0)) { best = s; from = f; to = t; }
                }
        return best;
    }

    void OpenThePinGame()
    {
        Start("Scene29");
        // Seeds Unity's shared Random after the scene starts, so later draws from it repeat run to
        // run.
        Random.InitState(3);
        Run("wait 3");
        foreach (var flower in new[] { ItemsManager.GAME_ITEMS.S55_Flower, ItemsManager.GAME_ITEMS.S56_Flower1, ItemsManager.GAME_ITEMS.S56_Flower2, ItemsManager.GAME_ITEMS.S56_Flower3, ItemsManager.GAME_ITEMS.S56_Flower4, ItemsManager.GAME_ITEMS.S56_Flower5 })
            ItemsManager.Instance.AddItem(flower);
        Run("click UI_57Boss", "wait 4");
        Assert.StartsWith("PinGameContainer at ", GameHost.Run("where PinGameContainer"));
    }

    // The board is hidden once the game has reported to the screen.
    static void AssertTheBoardIsHidden() => Assert.Equal("no active object 'PinGameContainer'", GameHost.Run("where PinGameContainer"));

    // Drags white coins, each move chosen from the board the coins show, until the game ends.
    void Play(int depth, bool toLose)
    {
        sTies = new System.Random(1);
        // Stops after at most 30 turns, or as soon as the log shows either ending.
        for (int turn = 0; turn < 30 && !Log.Contains("to: WonGame") && !Log.Contains("to: LostGame"); turn++)
        {
            var board = new int[9];
            // The board is read back from the coins on screen each turn, so black's actual replies
            // are used.
            foreach (int i in new[] { 1, 2, 3 }) { board[SpotOf("GameWhiteCoin" + i)] = 1; board[SpotOf("GameBlackCoin" + i)] = 2; }
            int from, to;
            // Losing on purpose: white's worst move, as black sees it one reply ahead.
            if (toLose) MoveFor(board, 1, (f, t, next) => -Score(next, depth, 2, out _, out _), out from, out to);
            else Score(board, depth, 1, out from, out to);
            // Finds the white coin standing on the chosen from spot; if no move was found, from is
            // -1 and First throws.
            string coin = Enumerable.Range(1, 3).Select(i => "GameWhiteCoin" + i).First(c => SpotOf(c) == from);
            Run($"drag {coin} {Spots[to].x} {Spots[to].y}", "wait 2");
        }
    }

    [Fact]
    public void BeatingTheBossAtThePinGameWinsIt()
    {
        OpenThePinGame();
        Play(5, false);
        Assert.Contains("Screen state from: PlayGame to: WonGame", Log);
        AssertTheBoardIsHidden();
        Assert.True(GameManager.Instance.screen57State.wonBossGame);
        Run("wait 2", "click UI_57OutLeft", "wait 2");
        AssertInOrder("to: GoLeft", "Screen 59 finished", "Screen changed from: 58 to: 59");
    }

    [Fact]
    public void LosingThePinGameLeavesTheBossUnbeaten()
    {
        OpenThePinGame();
        Play(1, true);
        Assert.Contains("Screen state from: PlayGame to: LostGame", Log);
        AssertTheBoardIsHidden();
        Assert.False(GameManager.Instance.screen57State.wonBossGame);
    }

    [Fact]
    public void ClosingThePinGameCountsAsALoss()
    {
        OpenThePinGame();
        // Calls the board's close handler instead of playing; this alone must count as a loss.
        Run("call PinGameContainer OnUICloseButtonPressed");
        Assert.Contains("Screen state from: PlayGame to: LostGame", Log);
        AssertTheBoardIsHidden();
        Assert.False(GameManager.Instance.screen57State.wonBossGame);
    }
}
