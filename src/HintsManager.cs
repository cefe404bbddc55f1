/// <summary>
/// Picture-hint ids. An id from PIC_HINT_SELF_HANDLED_BASE_ID up is handled by its screen.
/// </summary>
public class HintsManager
{
    /// <summary>
    /// Ids at or above 1000 are left to their own screen; SCREEN7_RIDDLE_50_50, at 1001, is the
    /// only such id here.
    /// </summary>
    public const int PIC_HINT_SELF_HANDLED_BASE_ID = 1000;

    /// <summary>
    /// The ids below the base count up by one from 1 to 12, one per hint.
    /// </summary>
    public const int SCREEN7__NEED_TAKE_SCREWDRIVER = 1;
    public const int SCREEN7__NEED_TOILET_PAPER = 2;
    public const int SCREEN7__DROP_OF_WATER = 3;
    public const int SCREEN7__NEED_OPEN_HATCH = 4;
    public const int SCREEN7__MAZE_TO_WHEEL = 5;
    public const int SCREENX__MAZE_MAP = 6;
    public const int SCREEN50_BIRD_IN_CAGE = 7;
    public const int SCREEN52_CLOCK_WITH_SPRING = 8;
    public const int SCREEN52_WATER = 9;
    public const int SCREEN53__SHOW_BREAK = 10;
    public const int SCREEN53__SHOW_PHONE_SOLUTION = 11;
    public const int SCREEN56__SONG = 12;
    public const int SCREEN7_RIDDLE_50_50 = PIC_HINT_SELF_HANDLED_BASE_ID + 1;
}
