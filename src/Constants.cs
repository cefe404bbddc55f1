/// <summary>
/// Fixed values of the game: the layout's reference screen size and the database address (this machine).
/// </summary>
public static class Constants
{
    public const int SCREEN_WIDTH = 1920;
    public const int SCREEN_HEIGHT = 1080;
    public const string FIREBASE_DATABASE_URL = "http://localhost/database";
}
