// The console host: registers Scene1..Scene32 in build order, makes what each scene holds (the
// start object and a root object per screen), and runs typed commands on the stand-in engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Setup has to run first: it registers prefabs and one builder per scene with Host, and each
/// builder runs only when Host opens that scene; Open then loads one, and Run turns each typed line
/// into a Host call.
/// </summary>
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
        "BHints/BHintArrow=BHintsBase", "BHints/BHintCircle=HintCircleScript", "GameAnalytics=GameAnalyticsSDK.GameAnalytics",
        "Screen53PhoneCanvas=Screen53PhoneScript", "Book52Canvas=Screen52BookCanvasScript",
        "Screen53SodukoCanvas=Screen53SodukoScript", "Screen54SafeCanvas=Screen54SafeScript",
    };

    // The hotspots each screen's canvas holds (objects named "UI…").
    static readonly Dictionary<string, string> Hotspots = new Dictionary<string, string>
    {
        { "Screen7Manager", "UIDoorLeftImage UIDoorOOOImage UIDoorRightImage UIScrewDriverImage UI_ALExitLeftImage" },
        { "Screen10Manager", "UI_AD10GoDownImage UI_AL10GoLeftImage UI_AR10GoRightImage" },
        { "Screen42Manager", "UI_42BoatLeftSeat1Image UI_42BoatLeftSeat2Image UI_42BoatRightSeat1Image UI_42BoatRightSeat2Image UI_42LeftBoss1Image UI_42LeftBoss2Image UI_42LeftBoss3Image UI_42LeftHero1Image UI_42LeftHero2Image UI_42LeftHero3Image UI_42RightBoss1Image UI_42RightBoss2Image UI_42RightBoss3Image UI_42RightHero1Image UI_42RightHero2Image UI_42RightHero3Image" },
        { "Screen50Manager", "UI_50BButton UI_50BTable UI_50Boss UI_50ExitHandleMode UI_50Flower UI_50Out UI_50SpeedClose UI_50Window" },
        { "Screen51Manager", "UI_51Coin1 UI_51Coin2 UI_51ElevatorButton UI_51Hook UI_51Out UI_51Totem" },
        { "Screen52Manager", "UI_52Book UI_52Clock UI_52Coin1 UI_52Coin2 UI_52ExitClock UI_52Handle UI_52OutLeft UI_52OutRight UI_52TotemHandle" },
        { "Screen53Manager", "UI_53Coin2 UI_53Cumb UI_53CumbCoin UI_53OutLeft UI_53OutRight UI_53Ratach UI_53Rope" },
        { "Screen54Manager", "UI_54CartDocking UI_54CartInAir UI_54Coin1 UI_54Door UI_54Manuela UI_54OutLeft UI_54OutRight" },
        { "Screen55Manager", "UI_55Pilpel" },
        { "Screen56Manager", "UI_56AChips UI_56ACock UI_56Apple UI_56ExitLeft UI_56ExitRight UI_56Melon UI_56Pear UI_56Tape" },
        { "Screen57Manager", "UI_57Boss UI_57OutLeft UI_57OutRight" },
        { "Screen59Manager", "UI_59Flower1 UI_59Flower2 UI_59Flower3 UI_59Gate" },
        { "Screen60Manager", "UI_60Balloon UI_60BalloonInAir UI_60Fog UI_60RedLight" },
        { "Screen61Manager", "UI_61Finish UI_61Flower1 UI_61Flower2 UI_61Flower3 UI_61Flower4 UI_61OutLeft" },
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

    // Objects a screen's scene holds in groups that the screen shows and hides, under the screen's root.
    static readonly Dictionary<string, string[]> SceneObjects = new Dictionary<string, string[]>
    {
        { "Screen7Manager", new[] { "RiddleCanvas", "RiddleCanvas/Riddle1Image1", "RiddleCanvas/Riddle1Image2", "RiddleCanvas/Riddle1Image3",
            "RiddleCanvas/Riddle2Image1", "RiddleCanvas/Riddle2Image2", "RiddleCanvas/RiddleBigImage", "RiddleCanvas/RiddleOptions",
            "RiddleCanvas/RiddleOptions/RiddleOption1Image", "RiddleCanvas/RiddleOptions/RiddleOption2Image",
            "RiddleCanvas/RiddleOptions/RiddleOption3Image", "RiddleCanvas/RiddleOptions/RiddleOption4Image" } },
        { "Screen50Manager", new[] { "SpeedUI", "SpeedUI/SpeedSlot0", "SpeedUI/SpeedSlot1", "SpeedUI/SpeedSlot2" } },
        { "Screen57Manager", new[] { "PinGameContainer", "PinGameContainer/GameCanvas", "PinGameContainer/GameCanvas/GameBlackCoin1",
            "PinGameContainer/GameCanvas/GameBlackCoin2", "PinGameContainer/GameCanvas/GameBlackCoin3", "PinGameContainer/GameCanvas/GameWhiteCoin1",
            "PinGameContainer/GameCanvas/GameWhiteCoin2", "PinGameContainer/GameCanvas/GameWhiteCoin3", "PinGameContainer/GameCanvas/GameLineImage" } },
    };

    /// <summary>
    /// Makes one object per entry, named after the part past the last slash and placed under the
    /// canvas, or under the object Find returns for the part before that slash, so a parent has to
    /// come earlier in the list than its children. Example:
    /// "OpeningCanvas/PlayButton/PlayButtonText#" makes PlayButtonText, with a Text, under
    /// canvas.Find("OpeningCanvas/PlayButton").
    /// </summary>
    static void Build(Transform canvas, string[] entries)
    {
        foreach (string entry in entries)
        {
            // Drops the Text marker and any "=Method", leaving just the path.
            string path = entry.TrimEnd('#').Split('=')[0];
            int slash = path.LastIndexOf('/');
            var go = new GameObject(path.Substring(slash + 1));
            go.transform.SetParent(slash < 0 ? canvas : canvas.Find(path.Substring(0, slash)), false);
            // Tests the raw entry, since the marker was stripped only from path; every entry
            // without it gets an Image.
            if (entry.EndsWith("#")) go.AddComponent<UnityEngine.UI.Text>();
            else go.AddComponent<UnityEngine.UI.Image>();
        }
    }

    /// <summary>
    /// Only entries with "=" get a Button, whose click calls the named public method on the menu
    /// instance through a UnityAction delegate. Delegate.CreateDelegate throws ArgumentException
    /// when no fitting method has that name, so each name in MainMenu has to match a parameterless
    /// void method. The objects have to be built already, as Find looks them up by the path before
    /// "=".
    /// </summary>
    static void WireMainMenu(Component menu, Transform canvas)
    {
        foreach (string[] parts in MainMenu.Select(e => e.Split('=')).Where(p => p.Length > 1))
        {
            var method = (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), menu, parts[1]);
            canvas.Find(parts[0]).gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(method);
        }
    }

    // The elevator's speed lever (screen 51): three slots, one above the other, whose pointer
    // triggers call the screen's lever events.
    static void SetUpSpeedLever(Component screen, Transform root)
    {
        // Stacks the slots at x 800: slot 0 at y -200, slot 1 at 0, slot 2 at 200.
        for (int slot = 0; slot < 3; slot++) root.Find("SpeedUI/SpeedSlot" + slot).localPosition = new Vector3(800, -200 + 200 * slot, 0);
        // Three event kinds times three slots gives nine trigger entries, each calling the method
        // of that name with its slot number.
        foreach (string[] wiring in new[] { new[] { "PointerDown", "OnUISpeedButtonDown" }, new[] { "PointerEnter", "OnUISpeedButtonEnter" }, new[] { "PointerUp", "OnUISpeedButtonUp" } })
            for (int slot = 0; slot < 3; slot++)
            {
                // A copy per iteration: the lambda would otherwise capture the shared loop
                // variable and see 3 for every slot once the loop has ended.
                int index = slot;
                // Looked up by name among the public methods and invoked by reflection with the
                // slot as its one argument.
                MethodInfo method = screen.GetType().GetMethod(wiring[1]);
                var entry = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = (UnityEngine.EventSystems.EventTriggerType)Enum.Parse(typeof(UnityEngine.EventSystems.EventTriggerType), wiring[0]) };
                entry.callback.AddListener(data => method.Invoke(screen, new object[] { index }));
                // The entry goes onto the EventTrigger the slot's object already holds;
                // GetComponent does not add one.
                root.Find("SpeedUI/SpeedSlot" + slot).gameObject.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(entry);
            }
    }

    /// <summary>
    /// Resets Host with the data path first, then registers the animation event, the prefabs, the
    /// curtain and the scenes; the scene builders only capture screen ranges here and build nothing
    /// until a scene opens.
    /// </summary>
    public static void Setup(string dataPath)
    {
        Host.Reset(dataPath);
        Host.AddAnimationEvent("Screen32ShowLineAnimation", 1f, "LineAnimationFinished");
        foreach (string prefab in Prefabs)
        {
            string[] parts = prefab.Split('=');
            // The prefab's name is left of "=", its script right of it; a script name neither
            // assembly holds leaves the prefab with no script, because AddComponent then gives
            // null.
            Host.AddPrefab(parts[0], go => AddComponent(go, parts[1]));
        }
        // The opening/closing curtain is made once and serves every scene: its instances stay across loads.
        Host.AddPrefab("open_close_baked", go =>
        {
            AddComponent(go, "GAF.Core.GAFBakedMovieClip");
            UnityEngine.Object.DontDestroyOnLoad(go);
        });
        // first is the build-order index of a scene's first screen, the running sum of the counts
        // of the scenes before it.
        int first = 0;
        for (int i = 0; i < ScreensInScene.Length; i++)
        {
            // Copied per scene so each closure keeps its own range while first keeps growing.
            // Example: scenes 1 to 5 hold two screens each, so Scene6 gets from 10 with count 7,
            // Scene7 from 17 with count 11; Scene27, with 0, builds only its start object.
            int from = first, count = ScreensInScene[i];
            Host.AddScene("Scene" + (i + 1), () => BuildScene(from, count));
            first += count;
        }
    }

    /// <summary>
    /// Builds one scene: the start object, then for each screen of its range a root named after the
    /// screen's script with a Canvas child holding a BackgroundImage. The named children are made
    /// before the script is added, so AddComponent's field filling finds them instead of making
    /// blanks, and the wiring after it relies on those filled fields.
    /// </summary>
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
            Build(canvas.transform, new[] { "BackgroundImage" });
            if (index == 0) Build(canvas.transform, MainMenu);
            // These groups go under the root, not the canvas, so their paths are read from the
            // root.
            if (SceneObjects.TryGetValue(script, out string[] objects)) Build(screen.transform, objects);
            // Hotspot names hold no slash, so each lands right under the canvas.
            if (Hotspots.TryGetValue(script, out string hotspots)) Build(canvas.transform, hotspots.Split(' '));
            Component screenScript = AddComponent(screen, script);
            // Uses the SpeedUI slots built from SceneObjects for this same script.
            if (script == "Screen50Manager") SetUpSpeedLever(screenScript, screen.transform);
            if (script == "Screen51Manager")
                for (int position = 0; position < 10; position++)
                {
                    // Copied per iteration so each button passes its own position 0 to 9; the 10
                    // matches the GamePositions length in ArraySizes.
                    int selected = position;
                    var board = (Screen51Manager)screenScript;
                    board.GamePositions[position].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => board.OnGamePositionSelected(selected));
                }
            if (index == 0) WireMainMenu(screenScript, canvas.transform);
            // null means neither assembly holds the script type, so no script fills or reports
            // this screen.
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

    /// <summary>
    /// Looks the name up in the Game assembly first, then in Stubs; Type.GetType gives null when
    /// neither holds it, and then nothing is added and null comes back. Names are
    /// namespace-qualified, as in "GAF.Core.GAFBakedMovieClip".
    /// </summary>
    static Component AddComponent(GameObject go, string typeName)
    {
        Type type = Type.GetType(typeName + ", Game") ?? Type.GetType(typeName + ", Stubs");
        return type == null ? null : AddComponent(go, type);
    }

    /// <summary>
    /// Adds the script, then fills its public instance fields that are still empty so they point at
    /// objects of the built scene; fields the script's own initializers set are left as they are.
    /// </summary>
    static Component AddComponent(GameObject go, Type type)
    {
        Component script = go.AddComponent(type);
        // The scene's Inspector fields: a child of that name, else a blank object under the script's object.
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Only arrays named in ArraySizes and still null are made; other arrays are passed
            // over, as the object and component checks below never match an array type.
            if (field.FieldType.IsArray && ArraySizes.TryGetValue(field.Name, out int size) && field.GetValue(script) == null)
            {
                // The scene's arrays: children named after the field and their index.
                Type element = field.FieldType.GetElementType();
                Array items = Array.CreateInstance(element, size);
                // Element i sits on the holder named after the field plus i, e.g. mSafeLights0 to
                // mSafeLights3; a GameObject array stores the holder, any other array the
                // component found or added on it.
                for (int i = 0; i < size; i++) items.SetValue(element == typeof(GameObject) ? (object)Holder(go, field.Name + i) : ComponentOn(Holder(go, field.Name + i), element), i);
                field.SetValue(script, items);
                continue;
            }
            bool isObject = field.FieldType == typeof(GameObject), isComponent = typeof(Component).IsAssignableFrom(field.FieldType);
            // Fields that are neither GameObject nor Component are skipped, as are those already
            // set; the cast makes this Unity's null test.
            if (!(isObject || isComponent) || (UnityEngine.Object)field.GetValue(script) != null) continue;
            // mScreen57PinGameScript, for example, takes its component from PinGameContainer
            // instead of an object of its own name.
            GameObject holder = Holder(go, FieldObjects.TryGetValue(field.Name, out string objectName) ? objectName : field.Name);
            field.SetValue(script, isObject ? (object)holder : ComponentOn(holder, field.FieldType));
        }
        return script;
    }

    // The holder's component of that type; a script of the game's gets its own fields filled.
    static Component ComponentOn(GameObject holder, Type type) =>
        holder.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? (type.Assembly == typeof(ScreenBaseScript).Assembly ? AddComponent(holder, type) : holder.GetComponent(type));

    // The scene's array fields and their lengths.
    static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> { { "GamePositions", 10 }, { "mSafeLights", 4 }, { "mFlowers", 4 } };

    // The fields whose object has another name in the scene.
    static readonly Dictionary<string, string> FieldObjects = new Dictionary<string, string> { { "mScreen57PinGameScript", "PinGameContainer" } };

    // A child of that name, else a blank one.
    static GameObject Holder(GameObject go, string name)
    {
        // Searches go and all its descendants, inactive ones too, and takes the first of that name
        // in the order returned, so a later object with the same name is never picked.
        GameObject holder = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        if (holder == null)
        {
            // Nothing found: a new object with an Image is made in its place, under go.
            holder = new GameObject(name);
            holder.AddComponent<UnityEngine.UI.Image>();
            holder.transform.SetParent(go.transform, false);
        }
        return holder;
    }

    public static void Open(string scene)
    {
        Host.OpenScene(scene);
        // Gives the host a wait of 3 before the first command, the same as typing "wait 3".
        Host.Wait(3);
    }

    // One typed command; the answer is null when it ran, else why it did not.
    public static string Run(string line)
    {
        // A null separator splits on any whitespace, and empty entries are dropped, so runs of
        // spaces count as one.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line counts as run, with nothing done.
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                // Numbers are read with the invariant culture, so "0.5" parses whatever the
                // machine's locale.
                case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return null;
                case "click": return Host.Click(words[1]);
                case "drag": return Host.Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                // Key names ignore case: "escape" gives KeyCode.Escape.
                case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); return null;
                // The fourth word is optional and passed as null when absent.
                case "call": return Host.Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                case "where": return Host.Where(words[1]);
                default: return "unknown command: " + words[0];
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // A missing word throws IndexOutOfRangeException, a bad number FormatException, an
            // unknown key name ArgumentException; all three become this answer, while any other
            // exception still propagates.
            return "bad command: " + line;
        }
    }
}

/// <summary>
/// Runs the host as a console program: sets it up, opens one scene, then runs one command per input
/// line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The data folder comes from GAME_DATA_PATH when it is set, else an adventure-game folder
        // under local application data.
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "adventure-game");
        GameHost.Setup(data);
        // The first argument names the scene to open; Scene1 when there is none.
        GameHost.Open(args.Length > 0 ? args[0] : "Scene1");
        string line;
        // Stops when the game asks to quit, input ends, or a line reads quit.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Each command is echoed after "> " so the output reads as a transcript.
            Console.WriteLine("> " + line.Trim());
            string answer = GameHost.Run(line);
            // Only failures print; a command that ran prints nothing.
            if (answer != null) Console.WriteLine(answer);
        }
        return 0;
    }
}
