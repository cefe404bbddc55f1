// The console host: registers Scene1..Scene32 in build order, makes what each scene holds (the
// start object and a root object per screen), and runs typed commands on the stand-in engine.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    // Screens per scene, by build index, as ScreensManager counts them; indices follow one another.
    static readonly int[] ScreensInScene = { 2, 2, 2, 2, 2, 7, 11, 3, 3, 2, 2, 3, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1, 1, 2, 0, 1, 3, 1, 1, 1 };

    // The prefabs of the game's Resources and the script each holds.
    static readonly string[] Prefabs =
    {
        "GameMenuCanvas=PauseMenuScript", "BlockUserCanvas=BlockUserCanvasScript", "RUSureQuitMessageCanvas=RUSureQuitMessageCanvasScript",
        "RateUsCanvas=RateUsCanvasScript", "NewGameQuestionCanvas=NewGameQuestionScript", "HintsBuyCanvas=HintsBuyCanvasScript",
        "PictureHintCanvas=PictureHintCanvasScript", "FBShareCanvas=FBShareCanvasScript", "BuyMoreContentCanvas=BuyMoreContentCanvasScript",
        "BHints/BHintArrow=BHintsBase", "BHints/BHintCircle=HintCircleScript", "open_close_baked=GAF.Core.GAFBakedMovieClip",
        "GameAnalytics=GameAnalyticsSDK.GameAnalytics", "Screen53PhoneCanvas=Screen53PhoneScript", "Book52Canvas=Screen52BookCanvasScript",
        "Screen53SodukoCanvas=Screen53SodukoScript", "Screen54SafeCanvas=Screen54SafeScript",
    };

    // What the main menu's canvas holds: "parent/name", "=Method" wires a Button to the menu's
    // public method, "#" makes a Text.
    static readonly string[] MainMenu =
    {
        "OpeningCanvas", "OpeningCanvas/PlayButton=OnUIPlayPressed", "OpeningCanvas/PlayButton/PlayButtonText#",
        "OpeningCanvas/ContinueButton=OnUIContinuePressed", "OpeningCanvas/ContinueButton/ContinueButtonText#",
        "OpeningCanvas/NewGameButton=OnUINewGamePressed", "OpeningCanvas/NewGameButton/NewButtonText#",
        "OpeningCanvas/GPGSignIn=OnMainGPGSignInButtonPressed", "OpeningCanvas/GPGSignAcheivements=OnMainGPGAcheivementsButtonPressed",
        "OpeningCanvas/SoundOnButton=OnUISoundOnPressed", "OpeningCanvas/SoundOnButton/SoundOnImage",
        "OpeningCanvas/SoundOffButton=OnUISoundOffPressed", "OpeningCanvas/SoundOffButton/SoundOffImage",
        "OpeningCanvas/AboutButton=OnUIAboutPressed", "OpeningCanvas/LikeUsButton=OnMainLikeUsButtonPressed",
        "OpeningCanvas/StoreButton=OnUIAnazonStorePressed", "OpeningCanvas/VersionNumberText#",
        "SettingsCanvas", "SettingsCanvas/SettingsButton=OnUIShowSettings",
        "SettingsCanvas/PrivacyPolicyButton=OnUIPrivayPolicyButtonPressed", "SettingsCanvas/PrivacyPolicyButton/PrivacyPolicyButtonText#",
        "SettingsCanvas/LicenseAgreementButton=OnUILicenseAgreementButtonPressed", "SettingsCanvas/LicenseAgreementButton/LicenseAgreementButtonText#",
        "SettingsPanel", "SettingsPanel/GameUIToggle=OnUIGameUIToogle", "SettingsPanel/BuyPart2=OnBuyPart2", "SettingsPanel/BuyPart3=OnBuyPart3",
        "AboutCanvas", "AboutCanvas/AboutBackButton=OnUIBackPressed", "AboutCanvas/AboutBackButton/AboutBack#",
        "AboutCanvas/DevelopmentTitle#", "AboutCanvas/MusicTitle#", "AboutCanvas/ArtTitle#",
        "ChaptersCanvas", "ChaptersCanvas/ChaptersBackButton=OnUIBackPressed",
        "ChaptersCanvas/Chapter1Button=OnUIChapter1Selected", "ChaptersCanvas/Chapter1Button/Chapter1Text#",
        "ChaptersCanvas/Chapter2Button=OnUIChapter2Selected", "ChaptersCanvas/Chapter2Button/Chapter2Text#",
        "ChaptersCanvas/Chapter3Button=OnUIChapter3Selected", "ChaptersCanvas/Chapter3Button/Chapter3Text#",
        "ChaptersCanvas/Chapter4Button=OnUIChapter4Selected", "ChaptersCanvas/Chapter4Button/Chapter4ButtonLock",
        "ChaptersCanvas/Chapter4Button/Chapter4ButtonOpen", "ChaptersCanvas/Chapter4Button/Chapter4Text1#", "ChaptersCanvas/Chapter4Button/Chapter4Text2#",
        "ChaptersCanvas/Chapter4Button/Chapter4FreeText1#", "ChaptersCanvas/Chapter4Button/Chapter4FreeText2#",
    };

    static void BuildMainMenu(Transform canvas)
    {
        foreach (string entry in MainMenu)
        {
            string path = entry.TrimEnd('#').Split('=')[0];
            int slash = path.LastIndexOf('/');
            var go = new GameObject(path.Substring(slash + 1));
            go.transform.SetParent(slash < 0 ? canvas : canvas.Find(path.Substring(0, slash)), false);
            if (entry.EndsWith("#")) go.AddComponent<UnityEngine.UI.Text>();
            else go.AddComponent<UnityEngine.UI.Image>();
        }
    }

    static void WireMainMenu(Component menu, Transform canvas)
    {
        foreach (string[] parts in MainMenu.Select(e => e.Split('=')).Where(p => p.Length > 1))
        {
            var method = (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), menu, parts[1]);
            canvas.Find(parts[0]).gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(method);
        }
    }

    public static void Setup(string dataPath)
    {
        Host.Reset(dataPath);
        foreach (string prefab in Prefabs)
        {
            string[] parts = prefab.Split('=');
            Host.AddPrefab(parts[0], go => AddComponent(go, parts[1]));
        }
        int first = 0;
        for (int i = 0; i < ScreensInScene.Length; i++)
        {
            int from = first, count = ScreensInScene[i];
            Host.AddScene("Scene" + (i + 1), () => BuildScene(from, count));
            first += count;
        }
    }

    static void BuildScene(int firstScreen, int count)
    {
        AddComponent(new GameObject("GameStart"), "GameStartScript");
        for (int index = firstScreen; index < firstScreen + count; index++)
        {
            // Screen index N is shown by ScreenN-1Manager (index 0: the main menu).
            string script = index == 0 ? "OpeningScreenManager" : "Screen" + (index - 1) + "Manager";
            var screen = new GameObject(script);
            var canvas = new GameObject("Canvas");
            canvas.transform.SetParent(screen.transform, false);
            var background = new GameObject("BackgroundImage");
            background.AddComponent<UnityEngine.UI.Image>();
            background.transform.SetParent(canvas.transform, false);
            if (index == 0) BuildMainMenu(canvas.transform);
            Component screenScript = AddComponent(screen, script);
            if (index == 0) WireMainMenu(screenScript, canvas.transform);
            if (screenScript == null)
            {
                // A screen this program does not hold: blank, and reported as ready at once.
                screen.name = "Screen" + index;
                screen.AddComponent<ScreenBaseScript>();
                screen.SetActive(false);
                ScreensManager.Instance.ScreenInitFinished(index, screen);
            }
        }
    }

    static Component AddComponent(GameObject go, string typeName)
    {
        Type type = Type.GetType(typeName + ", Game") ?? Type.GetType(typeName + ", Stubs");
        if (type == null) return null;
        Component script = go.AddComponent(type);
        // The scene's Inspector fields: a child of that name, else a blank object under the script's object.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isObject = field.FieldType == typeof(GameObject), isComponent = typeof(Component).IsAssignableFrom(field.FieldType);
            if (!(isObject || isComponent) || (UnityEngine.Object)field.GetValue(script) != null) continue;
            GameObject holder = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == field.Name);
            if (holder == null)
            {
                holder = new GameObject(field.Name);
                holder.AddComponent<UnityEngine.UI.Image>();
                holder.transform.SetParent(go.transform, false);
            }
            field.SetValue(script, isObject ? (object)holder : holder.GetComponent(field.FieldType));
        }
        return script;
    }

    public static void Open(string scene)
    {
        Host.OpenScene(scene);
        Host.Wait(3);
    }

    // One typed command; the answer is null when it ran, else why it did not.
    public static string Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return null;
                case "click": return Host.Click(words[1]);
                case "drag": return Host.Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); return null;
                case "call": return Host.Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            return "bad command: " + line;
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adventure-game");
        GameHost.Setup(data);
        GameHost.Open(args.Length > 0 ? args[0] : "Scene1");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line.Trim());
            string answer = GameHost.Run(line);
            if (answer != null) Console.WriteLine(answer);
        }
        return 0;
    }
}
