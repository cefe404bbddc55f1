/*
 * Keeps the game's changeable session state in one singleton: popup flags, a float counter, one
 * nested state object for each numbered screen, and the player data object that is persisted. Each
 * state class sets its starting values through field initializers and has a Clear method that
 * writes defaults back, and ClearAllStates runs Clear on every screen state. Initialize must run
 * before playerData, SaveData or LoadData are used, because the player data reference is null
 * until then. LoadData fills that object from LocalStorage and raises a loaded event. SaveData
 * turns the object into an XML string and hands it back to LocalStorage.
 */
using UnityEngine;
using System;

/// <summary>
/// State lives in public fields that callers read and write directly. No nested class raises events
/// or checks values, so any rule linking one flag to another is kept by the code that sets them.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// ClearAllStates does not reset these flags, so they keep their values through a state reset
    /// unless popupsManager.Clear is called separately.
    /// </summary>
    public PopupsManager popupsManager = new PopupsManager();
    /// <summary>
    /// Holds one bool per popup and has no logic besides Clear. Nothing here stops more than one
    /// flag from being true at the same time.
    /// </summary>
    public class PopupsManager
    {
        public bool PausePopupOpen = false;
        public bool RateUsPopupOpen = false;
        public bool HintBuyPopupOpen= false;
		public bool PictureHintPopupOpen= false;
		public bool FBSharePopupOpen= false;
		public bool RUSureExitPopupOpen= false;
		public bool PromotionalIAP= false;
		public bool PCTmpEndGamePopupOpen= false;
        public bool PrivacyPolicyPopupOpen = false;
        public bool NewGameQuestionPopupOpen= false;
        
        /// <summary>
        /// Sets all ten flags back to false, which are the same values their initializers give.
        /// </summary>
        public void Clear()
        {
            PausePopupOpen = false;
            RateUsPopupOpen = false;
            HintBuyPopupOpen= false;
			PictureHintPopupOpen= false;
			FBSharePopupOpen= false;
			RUSureExitPopupOpen= false;
			PromotionalIAP= false;
			PCTmpEndGamePopupOpen= false;
            PrivacyPolicyPopupOpen = false;
            NewGameQuestionPopupOpen = false;
        }
    }
    
    /// <summary>
    /// Starts at zero. No Clear method and not ClearAllStates touches it, so it keeps its value
    /// through a state reset unless other code sets it.
    /// </summary>
    public float screenTimeCounter = 0;
    /// <summary>
    /// Each screen state object is created once, when GameManager is built. ClearAllStates resets
    /// these objects in place rather than replacing them, so references held elsewhere still see
    /// the reset values.
    /// </summary>
    public Screen5State screen5State = new Screen5State();
    public class Screen5State
    {
        public bool PlayedPuzzleGame = false;
        public bool WonPictureGame = false;
        public bool PicIsDown = false;
        public bool FireIsActivatedInMachine = false;
        public bool LoveIsActivatedInMachine = false;
        public bool FireCupIsReadyInMachine = false;
        public bool LoveCupIsReadyInMachine = false;
        /// <summary>
        /// Unlike most first-visit flags, this one starts false, yet Clear sets it to true. A
        /// Screen5State that has never been cleared therefore reads false here, and a cleared one
        /// reads true.
        /// </summary>
        public bool FirstTimeOnScreen = false;
        public bool TookPepperFromMachine = false;
        public bool TookPepper2 = false;
        public bool TookWorm = false;
        public bool WonFlyGame = false;
        public bool TookLight = false;
        public bool ClickedOnPicture = false;
        public bool ClickedOnPictureBack = false;

        public void Clear()
        {//Its like default. It will be called if i didnt supposed to continue game
            PlayedPuzzleGame = false;
            WonPictureGame = false;
            PicIsDown = false;
            FireIsActivatedInMachine = false;
            LoveIsActivatedInMachine = false;
            FireCupIsReadyInMachine = false;
            LoveCupIsReadyInMachine = false;
            FirstTimeOnScreen = true;
            TookPepperFromMachine = false;
            TookPepper2 = false;
            TookWorm = false;
            WonFlyGame = false;
            TookLight = false;
            ClickedOnPicture = false;
            ClickedOnPictureBack = false;
        }
    }

    public Screen6State screen6State = new Screen6State();
    public class Screen6State
    {
        /// <summary>
        /// This screen names its first-visit flag FirstTimeOnRoom, not FirstTimeOnScreen, so code
        /// that checks first visits must use this name for this screen.
        /// </summary>
        public bool FirstTimeOnRoom = true;
        public bool TookBirdHead = false;
        public bool LightWasOpen = false;
        public bool PutLightBolb = false;
        public bool HeadOnFan = false;
        public bool BirdHeadOnFloor = false;
        public bool PenIsDown = false;
        public bool FlyIsOut = false;
        public bool LeafIsDown = false;
        public bool CandyIsDown = false;
        public bool pineapple_in_love = false;
        public bool UsedFireCupOnPig = false;
        public bool WormUsedOnBunny = false;
        public bool UsedFanForFirstTime= false;
        /// <summary>
        /// This flag starts true, and Clear writes true back, so a reset returns it to its starting
        /// value rather than to false.
        /// </summary>
        public bool CarrotHoldingPen= true;
        public bool partyIsOn= false;
        public bool TookLeaf = false;
        public bool TookCandy = false;

        /// <summary>
        /// Writes back exactly the initializer values, including the two fields that start true,
        /// FirstTimeOnRoom and CarrotHoldingPen.
        /// </summary>
        public void Clear()
        {
            FirstTimeOnRoom = true;
            TookBirdHead = false;
            LightWasOpen = false;
            PutLightBolb = false;
            HeadOnFan = false;
            BirdHeadOnFloor = false;
            PenIsDown = false;
            FlyIsOut = false;
            LeafIsDown = false;
            CandyIsDown = false;
            pineapple_in_love = false;
            UsedFireCupOnPig = false;
            WormUsedOnBunny = false;
            UsedFanForFirstTime= false;
            CarrotHoldingPen= true;
            partyIsOn= false;
            TookLeaf = false;
            TookCandy = false;
        }
    }

    public Screen7State screen7State = new Screen7State();
    public class Screen7State
    {
        public bool FirstTimeOnScreen = true;
        public bool IsLeftDoorOpen = false;
        public bool AlreadyGaveToiletPaper = false;
        public bool AlreadyGotScrewDriver = false;
        public bool GotWheel = false;

        public void Clear()
        {
            FirstTimeOnScreen = true;
            IsLeftDoorOpen = false;
            AlreadyGaveToiletPaper = false;
            AlreadyGotScrewDriver = false;
            GotWheel = false;
        }
    }

    public Screen8State screen8State = new Screen8State();
    public class Screen8State
    {
        public bool WaterIsOpen = false;
        public bool HatchIsOpen = false;
        public bool InPipe = false;
        public bool FirstTimeOnScreen = true;

        public void Clear()
        {
            WaterIsOpen = false;
            HatchIsOpen = false;
            InPipe = false;
            FirstTimeOnScreen = true;
        }
    }

    public Screen9State screen9State = new Screen9State();
    public class Screen9State
    {
        public bool FirstTimeOnScreen = true;
        /// <summary>
        /// Each screen declares its own nested EnterFromEnum, and the member lists differ from
        /// screen to screen. Screen9State.EnterFromEnum.Left and Screen12State.EnterFromEnum.Left
        /// are different types, so a value cannot be assigned from one screen's field to another's
        /// without a cast.
        /// </summary>
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public bool TookToiletPaper = false;
        public enum EnterFromEnum { Left, Top, Right }

        public void Clear()
        {
            TookToiletPaper = false;
            FirstTimeOnScreen = true;
            EnterFrom = EnterFromEnum.Left;
        }
    }

    public Screen10State screen10State = new Screen10State();
    public class Screen10State
    {
        public bool FirstTimeOnScreen = true;
        /// <summary>
        /// Starts at Bottom, the second member, not at the enum's zero value Left. Clear writes
        /// Bottom back, so a cleared state matches a new one.
        /// </summary>
        public EnterFromEnum EnterFrom = EnterFromEnum.Bottom;
        public enum EnterFromEnum { Left, Bottom, Right }

        public void Clear()
        {
            FirstTimeOnScreen = true;
            EnterFrom = EnterFromEnum.Bottom;
        }
    }

    public Screen11State screen11State = new Screen11State();
    public class Screen11State
    {
        public bool FirstTimeOnScreen = true;
        public bool WheelInGate = false;
        public bool AlreadyPlayedOneGameAtLeast = false;

        public void Clear()
        {
            FirstTimeOnScreen = true;
            WheelInGate = false;
            AlreadyPlayedOneGameAtLeast = false;
        }
    }

    public Screen12State screen12State = new Screen12State();
    public class Screen12State
    {
        public bool FirstTimeOnScreen = true;
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Top, Right, }
        
        public void Clear()
        {
            FirstTimeOnScreen = true;
            EnterFrom = EnterFromEnum.Left;
        }
    }

    public Screen13State screen13State = new Screen13State();
    public class Screen13State
    {
        /// <summary>
        /// Left is both the initializer and the zero value of this enum, so a new Screen13State and
        /// a cleared one both read Left.
        /// </summary>
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, TopLeft }

        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen14State screen14State = new Screen14State();
    public class Screen14State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, BottomLeft }

        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen15State screen15State = new Screen15State();
    public class Screen15State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Right, Bottom }

        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }

    public Screen16State screen16State = new Screen16State();
    public class Screen16State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Top, Right }

        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen19State screen19State = new Screen19State();
    public class Screen19State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Bottom, Right }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen20State screen20State = new Screen20State();
    public class Screen20State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Right }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen21State screen21State = new Screen21State();
    public class Screen21State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Bottom }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen22State screen22State = new Screen22State();
    public class Screen22State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Top;
        public enum EnterFromEnum { Top, Bottom }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Top;
        }
    }
    public Screen23State screen23State = new Screen23State();
    public class Screen23State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Top;
        public enum EnterFromEnum { Top, Bottom }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Top;
        }
    }
    public Screen24State screen24State = new Screen24State();
    public class Screen24State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Top;
        public enum EnterFromEnum { Top, Left }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Top;
        }
    }
    public Screen25State screen25State = new Screen25State();
    public class Screen25State
    {
        public EnterFromEnum EnterFrom = EnterFromEnum.Left;
        public enum EnterFromEnum { Left, Right }
        public void Clear()
        {
            EnterFrom = EnterFromEnum.Left;
        }
    }
    public Screen26State screen26State = new Screen26State();
    public class Screen26State
    {
        /// <summary>
        /// Several later classes spell this flag firstTimeOnScreen in lowercase, while others,
        /// including Screen28State to Screen30State, use FirstTimeOnScreen. Member names are
        /// case-sensitive, so code touching these flags must match each class exactly.
        /// </summary>
        public bool firstTimeOnScreen = true;
        public void Clear()
        {
            firstTimeOnScreen = true;
        }
    }

    public Screen27State screen27State = new Screen27State();
    public class Screen27State
    {
        /// <summary>
        /// Holds one of three owl states, separate from the sawOwlTurned bool. Clear sets it back
        /// to Regular, which is also the enum's zero value.
        /// </summary>
        public OwlStateEnum owlState = OwlStateEnum.Regular;
        public bool sawOwlTurned = false;
        /// <summary>
        /// Check3CoinsRateUs reads and sets this flag. Clear resets it to false, so after
        /// ClearAllStates the three-coin rate prompt can be reached again.
        /// </summary>
        public bool showedRateUsOn3Coins = false;
        public bool firstTimeOnScreen = true;
        public enum OwlStateEnum { Regular, Turned, OnGround }

        public void Clear()
        {
            sawOwlTurned = false;
            firstTimeOnScreen = true;
            owlState = OwlStateEnum.Regular;
            showedRateUsOn3Coins = false;
        }
    }

    public Screen28State screen28State = new Screen28State();
    public class Screen28State
    {
        public bool tookString = false;
        public bool stringInPlace = false;
        public bool owlOnSwing = false;
        public bool tookSpoon = false;
        public bool tvWasOn = false;
        public bool FirstTimeOnScreen = true;
        /// <summary>
        /// Starts at Right, the second member, rather than the zero value Left. Screen29State to
        /// Screen31State do the same, and each of their Clear methods writes Right back.
        /// </summary>
        public EnterFromEnum EnterFrom = EnterFromEnum.Right;
        public enum EnterFromEnum { Left, Right}

        public void Clear()
        {
            FirstTimeOnScreen = true;
            tookString = false;
            stringInPlace = false;
            owlOnSwing = false;
            tookSpoon = false;
            tvWasOn = false;
            EnterFrom = EnterFromEnum.Right;
        }
    }

    public Screen29State screen29State = new Screen29State();
    public class Screen29State
    {
        /// <summary>
        /// Integer progress starting at 0, and Clear resets it to 0. Nothing in this class limits
        /// its range.
        /// </summary>
        public int treeGameLevel = 0;
        public bool wonTreeGame = false;
        public bool FirstTimeOnScreen = true;
        public EnterFromEnum EnterFrom = EnterFromEnum.Right;
        public enum EnterFromEnum { Left, Right }

        public void Clear()
        {
            FirstTimeOnScreen = true;
            treeGameLevel = 0;
            wonTreeGame = false;
            EnterFrom = EnterFromEnum.Right;
        }
    }

    public Screen30State screen30State = new Screen30State();
    public class Screen30State
    {
        public bool tookRemote = false;
        public bool remoteOnFloor = false;
        public bool FirstTimeOnScreen = true;
        public EnterFromEnum EnterFrom = EnterFromEnum.Right;
        public enum EnterFromEnum { Left, Right }

        public void Clear()
        {
            FirstTimeOnScreen = true;
            EnterFrom = EnterFromEnum.Right;
            tookRemote = false;
            remoteOnFloor = false;
        }
    }
    public Screen31State screen31State = new Screen31State();
    public class Screen31State
    {
        public bool tookCoin = false;
        public bool tookCoin2 = false;
        public bool tookScissors = false;
        public EnterFromEnum EnterFrom = EnterFromEnum.Right;
        public enum EnterFromEnum { Left, Right }

        public void Clear()
        {
            EnterFrom = EnterFromEnum.Right;
            tookCoin = false;
            tookCoin2 = false;
            tookScissors = false;
        }
    }

    public Screen32State screen32State = new Screen32State();
    public class Screen32State
    {
        public bool firstTimeOnScreen = true;
        public bool bossHaveCoins = false;
        public void Clear()
        {
            firstTimeOnScreen = true;
            bossHaveCoins = false;
        }
    }
    public Screen35State screen35State = new Screen35State();
    public class Screen35State
    {
        public bool firstTimeOnScreen = true;
        /// <summary>
        /// This field has no initializer, so it starts at the enum's first member and zero value,
        /// Top, which is also what Clear writes. The same holds for every later enterFrom field
        /// declared without an initializer: in each of those classes the first enum member is the
        /// value Clear assigns. The enum is declared lower in the class, and C# allows that.
        /// </summary>
        public GameManager.Screen35State.EnterFromEnum enterFrom;
        public bool tookCable = false;
        public bool cableIsConnected = false;
        public bool fishermanIsStuck = false;
        /// <summary>
        /// Starts at 1 rather than 0, and Clear restores 1.
        /// </summary>
        public int fishTVCount = 1;
        public bool wonTVGame = false;

        public void Clear()
        {
            enterFrom = GameManager.Screen35State.EnterFromEnum.Top;

            firstTimeOnScreen = true;
            tookCable = false;
            cableIsConnected = false;
            fishermanIsStuck = false;
            fishTVCount = 1;
            wonTVGame = false;
        }

        public enum EnterFromEnum
        {
            Top,
            Left,
            Bottom
        }
    }
    public Screen36State screen36State = new Screen36State();
    public class Screen36State
    {
        public bool firstTimeOnScreen = true;
        public GameManager.Screen36State.EnterFromEnum enterFrom = EnterFromEnum.Right;
        public bool cableIsConnected = false;
        /// <summary>
        /// Has three slots, each starting at 1. Clear assigns a new array instead of overwriting
        /// the elements, so code that kept a reference to the old array still holds the old
        /// contents after a reset and must read the field again.
        /// </summary>
        public int[] fishTankIndex = new int[3] {1, 1, 1};
        public int numOfFishInTank = 1;
        public bool wonSimonGame = false;
        public bool tookEye = false;
        public bool tookWorm = false;
        public bool sharkReplacedTV = false;
        public bool eyeOnFloor = false;
        public bool crabEyeFellDown = false;
        public bool cassetteInVCR = false;

        public void Clear()
        {
            enterFrom = GameManager.Screen36State.EnterFromEnum.Right;

            firstTimeOnScreen = true;
            cableIsConnected = false;
            wonSimonGame = false;
            tookEye = false;
            tookWorm = false;
            sharkReplacedTV = false;
            eyeOnFloor = false;
            crabEyeFellDown = false;
            cassetteInVCR = false;
            numOfFishInTank = 1;
            // Replacing the array also restores a length of three, even if other code had put an
            // array of another size into the field.
            fishTankIndex = new int[3] { 1, 1, 1 }; 
        }

        public enum EnterFromEnum
        {
            Left,
            Right
        }
    }
    public Screen37State screen37State = new Screen37State();
    public class Screen37State
    {
        public bool firstTimeOnScreen = true;
        public GameManager.Screen37State.EnterFromEnum enterFrom;
        public bool cableIsConnected = false;
        public bool tookMask = false;
        public int antennaIndex = -1;
        /// <summary>
        /// Starts true, unlike the other bools in this class, and Clear restores true.
        /// </summary>
        public bool fishermanInWater = true;
        public bool usedHoleWithEye = false;
        public void Clear()
        {
            enterFrom = GameManager.Screen37State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            cableIsConnected = false;
            antennaIndex = -1;
            fishermanInWater = true;
            tookMask = false;
            usedHoleWithEye = false;
        }

        public enum EnterFromEnum
        {
            Right,
            EyePipe
        }
    }
    public Screen38State screen38State = new Screen38State();
    public class Screen38State
    {
        public bool firstTimeOnScreen = true;
        public GameManager.Screen38State.EnterFromEnum enterFrom;
        public bool tookTape = false;
        public bool anchorHooked = false;
        public bool fishOnHook = false;
        public bool fishGone = false;
        public bool wonTVGame = false;
        public bool anchorHooked_ForHints = false;
        /// <summary>
        /// Holds one of three states for the TV. It starts at Floating, the zero value, and Clear
        /// resets it to Floating.
        /// </summary>
        public TVStateEnum TVState = TVStateEnum.Floating;
        public enum TVStateEnum { Floating, OnFloor, OnButton }

        public void Clear()
        {
            enterFrom = GameManager.Screen38State.EnterFromEnum.Top;
            firstTimeOnScreen = true;
            tookTape = false;
            anchorHooked = false;
            fishOnHook = false;
            fishGone = false;
            wonTVGame = false;
            anchorHooked_ForHints = false;
            TVState = TVStateEnum.Floating;
        }

        public enum EnterFromEnum
        {
            Top,
            Cave
        }
    }
    public Screen39State screen39State = new Screen39State();
    public class Screen39State
    {
        public bool firstTimeOnScreen = true;
        public bool tookGuitar = false;
        public bool leftLightIsOn = false;
        public bool needToShowEyeEntrence = false;
        public bool allLightsAreOn = false;
        public bool cableOnGuitar = false;
        public bool guitarIsUp = false;
        public void Clear()
        {
            firstTimeOnScreen = true;
            tookGuitar = false;
            leftLightIsOn = false;
            needToShowEyeEntrence = false;
            allLightsAreOn = false;
            cableOnGuitar = false;
            guitarIsUp = false;
        }
    }
    public Screen40State screen40State = new Screen40State();
    public class Screen40State
    {


        public bool firstTimeOnScreen = true;
        public bool birdGameWon = false;
        public int currentLevel = 0;

        public void Clear()
        {
            firstTimeOnScreen = true;
            birdGameWon = false;
            currentLevel = 0;
        }

    }

    public Screen41State screen41State = new Screen41State();
    public class Screen41State
    {
        /// <summary>
        /// None of these three fields has an initializer, so they start at 0 and false, the same
        /// values Clear writes.
        /// </summary>
        public int currenLevel;
        public bool numbersGameWon;
        public bool baterryIsIn;

        public void Clear(){
            currenLevel = 0;
            numbersGameWon = false;
            baterryIsIn = false;
        }

    }

    public Screen43State screen43State = new Screen43State();
    public class Screen43State
    {
        public GameManager.Screen43State.EnterFromEnum enterFrom;
        /// <summary>
        /// These bools have no initializers, so they start false, which matches Clear.
        /// </summary>
        public bool horseIsClosed;
        public bool elephantGotHit;
        public bool batteryOnFloor;
        public bool poolDoorOpen;
        public bool keyIsOut;
        public bool heroRodeoAtLeastOnce;


        public void Clear()
        {
            enterFrom = GameManager.Screen43State.EnterFromEnum.Right;
            horseIsClosed = false;
            elephantGotHit = false;
            batteryOnFloor = false;
            poolDoorOpen = false;
            keyIsOut = false;
            heroRodeoAtLeastOnce = false;

        }

        public enum EnterFromEnum
        {
            Right,
            NumbersGame
        }
    }



    public Screen44State screen44State = new Screen44State();

    public class Screen44State
    {
        public GameManager.Screen44State.EnterFromEnum enterFrom;
        public bool isBirdBlown;
        public bool firstTimeOnScreen = true;
        /// <summary>
        /// stickOnFloor and ballInSkull are the only fields here that start true. Clear writes true
        /// back to both, while every other field resets to false, 0 or RightTraffic1.
        /// </summary>
        public bool stickOnFloor = true;
        public bool coverOnFloor;
        public bool elephantOnScreen;
        public bool areGuysFighting;
        public bool caringElephant;
        public bool flowerisOut;
        /// <summary>
        /// armadilLayer and giraffelLayer are ints with no initializer, so they start at 0, and
        /// Clear writes 0 back.
        /// </summary>
        public int armadilLayer;
        public int giraffelLayer;
        public bool pipeIsOut;
        public bool pipeIsConnected;
        public bool ballInSkull = true;
        public bool cashMachineCodeOk;
        public bool pipeWasInMouthAtLeastOnce;
        public void Clear()
        {
            enterFrom = GameManager.Screen44State.EnterFromEnum.RightTraffic1;
            isBirdBlown = false;
            firstTimeOnScreen = true;
            stickOnFloor = true;
            coverOnFloor = false;
            elephantOnScreen = false;
            areGuysFighting = false;
            caringElephant = false;
            flowerisOut = false;
            armadilLayer = 0;
            giraffelLayer = 0;
            pipeIsOut = false;
            pipeIsConnected= false;
            ballInSkull= true;
            cashMachineCodeOk = false;
            pipeWasInMouthAtLeastOnce = false;
            
        }

        public enum EnterFromEnum
        {
            RightTraffic1,
            RightTraffic2,
            RightLimo,
            Left,
            BirdGame
        }
    }
    public Screen45State screen45State = new Screen45State();
    public class Screen45State
    {
        public bool firstTimeOnScreen = true;
        public GameManager.Screen45State.EnterFromEnum enterFrom;
        public bool cactusDrunk = false;
        public bool cactus1Sleeping = false;
        public bool tookCactusFromCactus = false;
        public bool cactusBall1OnFloor = false;
        public bool cactusBall2OnFloor = false;
        public bool cactus2HasFallen = false;
        public bool solvedBossFunnyTest = false;
        public bool solvedBossStrengthTest = false;
        public bool solvedBossBrainTest = false;
        public bool talkedWithBosAboutStrongRiddle = false;
        public void Clear()
        {
            enterFrom = GameManager.Screen45State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            cactusDrunk = false;
            cactus1Sleeping = false;
            tookCactusFromCactus = false;
            cactusBall1OnFloor = false;
            cactusBall2OnFloor = false;
            cactus2HasFallen = false;
            solvedBossFunnyTest = false;
            solvedBossStrengthTest = false;
            solvedBossBrainTest = false;
            talkedWithBosAboutStrongRiddle = false;
        }

        public enum EnterFromEnum
        {
            Right,
            RightWithBirdInflated,
            BrainTest
        }
    }
    public Screen46State screen46State = new Screen46State();
    public class Screen46State
    {
        public bool stickInPool = false;
        /// <summary>
        /// elephentInScreen and birdOnPole start true and are reset to true. This class has no
        /// first-visit flag and no entry direction.
        /// </summary>
        public bool elephentInScreen = true;
        public bool tookWheel = false;
        public bool birdOnPole = true;

        public void Clear()
        {
            elephentInScreen = true;
            stickInPool = false;
            birdOnPole = true;
            tookWheel = false;


        }
    }
    
    public Screen47State screen47State = new Screen47State();
    public class Screen47State
    {
        public bool tookBottle = false;
        /// <summary>
        /// ballOnCar and firstTalkWithGiraffe start true, and Clear restores both to true.
        /// </summary>
        public bool ballOnCar = true;
        public bool firstTalkWithGiraffe = true;
        public bool wonMemoryGame = false;
        public bool monkeyBalloonHasBalloon = false;
        public bool monkeyGotMoney = false;
        public bool wonMonkeyGame = false;
        /// <summary>
        /// Screen46State also has a field named tookWheel. The two are separate fields, and each is
        /// reset only by its own class's Clear.
        /// </summary>
        public bool tookWheel = false;

        public void Clear()
        {
            ballOnCar = true;
            tookBottle = false;
            firstTalkWithGiraffe = true;
            wonMemoryGame = false;
            monkeyBalloonHasBalloon = false;
            monkeyGotMoney = false;
            wonMonkeyGame = false;
            tookWheel = false;

        }
    }

    public Screen51State screen51State = new Screen51State();
    public class Screen51State
    {
        /// <summary>
        /// There is no initializer, so this starts at None, which Clear also assigns.
        /// </summary>
        public GameManager.Screen51State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;
        public bool wonTotemGame = false;
        public bool tookBar1 = false;
        public bool tookBar2 = false;
        public bool coinsInTotem = false;
        /// <summary>
        /// Both coin flags start true, and Clear sets them back to true, unlike the other bools in
        /// this class.
        /// </summary>
        public bool coin1OnFloor = true;
        public bool coin2OnFloor = true;

        public void Clear()
        {
            enterFrom = GameManager.Screen51State.EnterFromEnum.None;
            firstTimeOnScreen = true;
            coin1OnFloor = true;
            coin2OnFloor = true;
            wonTotemGame = false;
            tookBar1 = false;
            tookBar2 = false;
            coinsInTotem = false;
        }

        public enum EnterFromEnum
        {
            None,
            Right,
            TotemIn,
            Left
        }
    }
    public Screen52State screen52State = new Screen52State();
    public class Screen52State
    {
        public GameManager.Screen52State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;
        public bool tookCoin1 = false;
        public bool tookCoin2 = false;
        public bool handleInPlace = false;
        /// <summary>
        /// This initializer runs when GameManager is constructed, so the field first holds the
        /// local time of that moment. Clear stamps it again with the current local time, not a
        /// fixed value, so the reset value depends on when ClearAllStates runs.
        /// </summary>
        public System.DateTime screenTime = System.DateTime.Now;
        public bool workersAreInBrake = false;
        public bool workerTookABreak = false;
        public bool handleIsDown = false;
        public bool coin1FellDown = false;

        public void Clear()
        {
            enterFrom = GameManager.Screen52State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            tookCoin1 = false;
            tookCoin2 = false;
            handleInPlace = false;
            screenTime = System.DateTime.Now;
            workersAreInBrake = false;
            workerTookABreak = false;
            handleIsDown = false;
            coin1FellDown = false;
        }

        public enum EnterFromEnum
        {
            Right,
            Left,
            ShowBreakEnd,
            ShowBackToWorkEnd,
            BackFromTotemIn
        }
    }

    

    public Screen53State screen53State = new Screen53State();
    public class Screen53State
    {
        public GameManager.Screen53State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;
        /// <summary>
        /// Starts true, and Clear restores true, while the other bools here reset to false.
        /// </summary>
        public bool ropeConnected =true;
        public bool tookCoin1 = false;
        public bool tookCoin2 = false;
        public bool tookHook = false;
        public bool coin2OnFloor = false;
        public bool ratachDropedCoin = false;
        public bool ratachShoedPhone = false;

        public void Clear()
        {
            enterFrom = GameManager.Screen53State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            tookCoin1 = false;
            tookCoin2 = false;
            tookHook = false;
            coin2OnFloor = false;
            ratachDropedCoin = false;
            ropeConnected = true;
            ratachShoedPhone = false;
        }


        public enum EnterFromEnum
        {
            Right,
            Left,
            Break,
            BackToWork
        }
    }

    public Screen54State screen54State = new Screen54State();
    public class Screen54State
    {
        public GameManager.Screen54State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;
        public bool cartEnteredFirstTime = false;
        public bool tookManuela = false;
        public bool tookCoin1 = false;
        public bool tookCoin2 = false;
        public bool isDoorOpen = false;
        public bool cartDocking = false;
        public bool solvedSafe = false;

        public void Clear()
        {
            enterFrom = GameManager.Screen54State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            cartEnteredFirstTime = false;
            tookManuela = false;
            tookCoin1 = false;
            tookCoin2 = false;
            isDoorOpen = false;
            cartDocking = false;
            solvedSafe = false;
        }


        public enum EnterFromEnum
        {
            Right,
            Left,
        }
    }

    public Screen55State screen55State = new Screen55State();
    public class Screen55State
    {
        public GameManager.Screen55State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;	
		public bool pilpelIsDown = false;
        public void Clear()
        {
            enterFrom = GameManager.Screen55State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            pilpelIsDown = false;
        }
        public enum EnterFromEnum
        {
            Right,
            Left,
            BackFromTotemIn
        }
    }


    public Screen56State screen56State = new Screen56State();
    public class Screen56State
    {
        public GameManager.Screen56State.EnterFromEnum enterFrom;
        public bool firstTimeOnScreen = true;
        public bool tapeOnFloor = false;
        /// <summary>
        /// Five slots with a starting order that is not sorted. Clear builds a new array with the
        /// same five values, so the sequence in this initializer and the one in Clear must be kept
        /// identical by hand.
        /// </summary>
        public int[] CurrentFruitIndex = new int[5] { 4, 2, 3, 0, 1 };
        public bool wasInIdleBand = false;
        public bool SangSong= false;

        public void Clear()
        {
            enterFrom = GameManager.Screen56State.EnterFromEnum.Right;
            firstTimeOnScreen = true;
            tapeOnFloor = false;
            // This is a new array, not an element-by-element copy, so any reference to the
            // previous array held elsewhere keeps the values it had.
            CurrentFruitIndex = new int[5] { 4, 2, 3, 0, 1 };
            wasInIdleBand = false;
            SangSong= false;
        }

        public enum EnterFromEnum
        {
            Right,
            Left
        }
    }

    public Screen57State screen57State = new Screen57State();
    public class Screen57State
    {
        public bool firstTimeOnScreen = true;
        public bool wonBossGame=false;
        public bool bossHasFlowers= false;

        public void Clear()
        {
            firstTimeOnScreen = true;
            wonBossGame = false;
            bossHasFlowers = false;
        }
    }

    #region Data
    /// <summary>
    /// Calls Clear on every screen state field declared above, in screen-number order. Each Clear
    /// only writes its own fields, so the order does not change the result. popupsManager,
    /// screenTimeCounter and the player data are left untouched. A new screen state class needs its
    /// own call here, or it will not be reset.
    /// </summary>
    public void ClearAllStates()
    {
        screen5State.Clear();
        screen6State.Clear();
        screen7State.Clear();
        screen8State.Clear();
        screen9State.Clear();
        screen10State.Clear();
        screen11State.Clear();
        screen12State.Clear();
        screen13State.Clear();
        screen14State.Clear();
        screen15State.Clear();
        screen16State.Clear();
        screen19State.Clear();
        screen20State.Clear();
        screen21State.Clear();
        screen22State.Clear();
        screen23State.Clear();
        screen24State.Clear();
        screen25State.Clear();
        screen26State.Clear();
        screen27State.Clear();
        screen28State.Clear();
        screen29State.Clear();
        screen30State.Clear();
        screen31State.Clear();
        screen32State.Clear();
        screen35State.Clear();
        screen36State.Clear();
        screen37State.Clear();
        screen38State.Clear();
        screen39State.Clear();
        screen40State.Clear();
        screen41State.Clear();
        screen43State.Clear();
        screen44State.Clear();
        screen45State.Clear();
        screen46State.Clear();
        screen47State.Clear();
        screen51State.Clear();
        screen52State.Clear();
        screen53State.Clear();
        screen54State.Clear();
        screen55State.Clear();
        screen56State.Clear();
        screen57State.Clear();

    }
    /// <summary>
    /// Null until Initialize runs. The playerData getter returns this field as it is, so reading
    /// playerData before Initialize gives null.
    /// </summary>
    private PlayerDataVO mPlayerData = null;

    /// <summary>
    /// Protected, so outside code cannot call new GameManager(). The field initializers above still
    /// run whenever an instance is built.
    /// </summary>
    protected GameManager()
    {

    }

    /// <summary>
    /// The order matters: a fresh PlayerDataVO is created first because LoadData writes into it
    /// through playerData. Calling Initialize again throws away the previous player data object and
    /// loads from storage again, so references to the old object no longer follow the current data.
    /// </summary>
    public void Initialize()
    {
        mPlayerData = new PlayerDataVO();
        LoadData();
        // Unity setting that stops the device display from dimming or sleeping for as long as this
        // value stays in place.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Read-only property, but the object it returns can be changed. SaveData serializes this same
    /// object.
    /// </summary>
    public PlayerDataVO playerData
    {
        get { return mPlayerData; }
    }

    /// <summary>
    /// Passes only the string built from playerData to LocalStorage. The screen state objects are
    /// not handed to storage by this method.
    /// </summary>
    public void SaveData()
    {
        Debug.Log("Saving data");
        // Requires Initialize to have run first: while playerData is still null, this call throws
        // a NullReferenceException.
        string playerDataString = playerData.ConvertToXMLStr();
        LocalStorage.SavePlayerData(playerDataString);
    }

    /// <summary>
    /// Reads the stored string and, when it is not empty, loads it into the existing playerData
    /// object before announcing the load. On an empty result, playerData keeps the values a new
    /// PlayerDataVO holds, and no event is raised.
    /// </summary>
    public void LoadData()
    {
        Debug.Log("Loading data");
        string playerDataString = LocalStorage.LoadPlayerData();
        // The returned string must not be null, because Length is read directly and a null value
        // would throw here.
        if (playerDataString.Length > 0)
        {
            playerData.LoadFromString(playerDataString);
            // Raised only after LoadFromString returns, so handlers of event_dataIsLoaded see the
            // loaded values. The event passes null as its payload.
            Singleton<EventManagerScript>.Instance.TriggerEvent("event_dataIsLoaded", null);
        }
    }

    /// <summary>
    /// Runs the rate prompt at most once until the flag is cleared: the flag in screen27State is
    /// checked first and set after the dialog call. In this class, only Screen27State.Clear sets
    /// the flag back to false.
    /// </summary>
    public void Check3CoinsRateUs()
    {
        if (!screen27State.showedRateUsOn3Coins)
        {
            // All three coin items must be held, and && stops at the first one missing. For
            // example, holding S27_Coin and S31_Coin but not S31_Coin2 skips this block and leaves
            // the flag false, so a later call checks again.
            if (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S27_Coin) && Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S31_Coin) && Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S31_Coin2))
            {
                // This call decides whether a dialog actually appears. The flag below is set
                // either way.
                RateUsCanvasScript.ShowRateUsDialogIfNeeded();
                // Set after the call, so a repeat call returns at the first check. Because the
                // flag is set no matter what the dialog call did, this method does not try the
                // prompt again.
                screen27State.showedRateUsOn3Coins = true;
            }
        }
    }
    #endregion
}
