/*
 * Runs a small board game between the player's white coins and computer-controlled black coins on
 * nine places: eight in a ring plus a center, and every winning line passes through the center.
 * Start adds drag handlers to the white coins and hides the canvas, and StartGame(delegate) resets
 * the board so that black moves first. The computer picks its move with a depth-limited minimax in
 * GetBestMove, which plays trial moves on the shared board arrays through MakeMove and restores
 * them after each one. Every real move updates the board at once and is then animated frame by
 * frame in Update, which checks for a win and hands over the turn when the animation ends. After a
 * win, LineAnimationFinished raises on_game_finished, and that result reaches the stored delegate
 * as Won or Lost.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class BossGameScript : MonoBehaviour {
	
	/// <summary>
	/// A dragged coin counts as over a legal place when it is closer than this, in
	/// anchored-position units, to that place's CoinsPhysicalLocation.
	/// </summary>
	static private float COIN_DRAG_SNAP_DISTANCE = 50;
	/// <summary>
	/// Every coin move, by either side and including a snap back, is animated over this many
	/// seconds.
	/// </summary>
	static private float MOVE_COIN_RELATIVE_TIME_SEC = 0.6f;
	static private float DRAG_DESTINATION_ENLARGE_SIZE = 1.1f;

	private enum GamePlaceType {
		Empty = 0,
		White = 1,
		Black = 2,
	};

    /// <summary>
    /// Adjacency per place index, padded with -1 as a terminator: ring place i links to i-1, i+1
    /// (wrapping from 7 to 0) and the center 8, and the center links to all eight ring places.
    /// </summary>
    private int[,] GamePlacesOptionsHelper = new int[,] {
		{1,8,7, -1,-1,-1,-1,-1}, // 0
		{0,8,2, -1,-1,-1  ,-1  ,-1}, // 1
		{1,8,3, -1,-1,-1  ,-1  ,-1}, // 2
		{2,8,4, -1,-1,-1  ,-1  ,-1}, // 3
		{3,8,5, -1,-1,-1  ,-1  ,-1}, // 4
		{4,8,6, -1,-1,-1  ,-1  ,-1}, // 5
		{5,8,7, -1,-1,-1  ,-1  ,-1}, // 6
		{6,8,0, -1,-1,-1  ,-1  ,-1}, // 7
		{0,1,2,3,4,5,6,7} // 8
	};
    
    /// <summary>
    /// The four winning lines. Each one is ring, center, opposite ring, so no line can be completed
    /// unless place 8 is occupied.
    /// </summary>
    private int[,] LinePositions = new int[,] {
		{1,8,5},
		{2,8,6},
		{3,8,7},
		{4,8,0}
	};

	/// <summary>
	/// Z rotation for the line image, one entry per row of LinePositions, in the same order.
	/// </summary>
	private int[] LinePositinoAngle = new int[] {
		90,45,0,-45
	};


	/// <summary>
	/// Anchored UI position of each place index. Index 8 is the center, and indices 0 to 7 run
	/// around the ring in the order used by GamePlacesOptionsHelper.
	/// </summary>
	private Vector2[] CoinsPhysicalLocation = new Vector2[]{
		new Vector2(-161.5f,140),
		new Vector2(0,183.2f),
		new Vector2(161.5f,140),
		new Vector2(200,-24),
		new Vector2(161.5f,-171),
		new Vector2(0,-214),
		new Vector2(-161.5f,-171),
		new Vector2(-200,-24),
		new Vector2(7,-25)
	};

	/// <summary>
	/// Occupant of each of the nine places. MakeMove keeps it in step with the two per-coin index
	/// arrays below.
	/// </summary>
	private GamePlaceType[] mGameCoinsPlacements;
	private GameObject[] mBlackCoins;
	private GameObject[] mWhiteCoins;
	/// <summary>
	/// Board place of each coin object: entry i is where mBlackCoins[i] or mWhiteCoins[i] sits.
	/// </summary>
	private int[] mBlackCoinsIndex;
	private int[] mWhiteCoinsIndex;

	private float mEffectiveScreenHeight;
	private float mHeightOffset;
	private Vector2 mDragOffset;
	
	private float mMoveCoinTimeCounter;
	private float mMoveCoinTime;
	private Vector2 mMoveCoinStartPosition;
	private Vector2 mMoveCoinEndPosition;
	private RectTransform draggableObject;
	/// <summary>
	/// Which white coin (0 to 2) is being dragged, taken from the digit at the end of the coin's
	/// GameObject name.
	/// </summary>
	int mMoveCoinIndex;
	
	private int[] mMovePotentialPlaces;
	/// <summary>
	/// Search depth passed to GetBestMove; each level adds one more half-move of lookahead.
	/// </summary>
	private int mDifficaultyLevel = 3;
	/// <summary>
	/// Set when a drop lands on no legal place, so Update keeps the turn with the player after the
	/// coin slides back.
	/// </summary>
	private bool mMoveBackToStartPoint;
	private bool mInDraging;

	private bool mComputerTurn;
	private int mGameWinAngle;
	private GamePlaceType mGameWinner;


	private GameObject mGameLineImage;
	
	public event Action<bool> on_game_finished;
	
	// Use this for initialization
	void Start () {
		mGameLineImage = GameObject.Find("GameLineImage");
		mAnimator = GetComponent<Animator>();
		mGameCoinsPlacements = new GamePlaceType[9];
		mBlackCoins = new GameObject[3];
		mWhiteCoins = new GameObject[3];
		
		// Only white coins get drag triggers, because black coins are moved only by
		// MakeComputerTurn.
		for (int i = 0; i< mBlackCoins.Length; i++){
			mBlackCoins[i] = GameObject.Find("GameBlackCoin"+(i+1));
			mWhiteCoins[i] = GameObject.Find("GameWhiteCoin"+(i+1));

			// create Drag and Drop mechanism
			EventTrigger trigger = mWhiteCoins[i].AddComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.BeginDrag;
			entry.callback.AddListener(BeginDragCallback);
			trigger.triggers.Add(entry);

			entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.Drag;
			entry.callback.AddListener(DragCallback);
			trigger.triggers.Add(entry);

			entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.EndDrag;
			entry.callback.AddListener(EndDragCallback);
			trigger.triggers.Add(entry);
		}

		//I don't want to do somthing like 667/working_screen_height.  In this way when the screen is higher (samsung screen) I will get screen_width/667 and not 1.something because in this way I will not get same coin positions inall screens.
		float srcRatio = (float)Constants.SCREEN_WIDTH / Constants.SCREEN_HEIGHT;
		// Height the reference aspect ratio would give at this screen width. Any extra screen
		// height is split evenly above and below as mHeightOffset, then scaled into reference
		// units. For example, a device 100 pixels taller than that height gives a 50-pixel offset
		// before scaling.
		mEffectiveScreenHeight = Screen.width / srcRatio;
		mHeightOffset = (Screen.height - mEffectiveScreenHeight) / 2;
		mHeightOffset *= Constants.SCREEN_HEIGHT / mEffectiveScreenHeight;

		(mGameCanvas = GameObject.Find("GameCanvas")).SetActive(false);
	}

	public void InitializeGame(int difficaultyLevel) {
		mGameLineImage.SetActive(false);
		mDifficaultyLevel = difficaultyLevel;
		// Black starts on places 0 to 2 and white on 4 to 6, leaving 3, 7 and the center empty.
		mGameCoinsPlacements[0] = mGameCoinsPlacements[1] = mGameCoinsPlacements[2] = GamePlaceType.Black;
		mGameCoinsPlacements[4] = mGameCoinsPlacements[5] = mGameCoinsPlacements[6] = GamePlaceType.White;
		mGameCoinsPlacements[3] = mGameCoinsPlacements[7] = mGameCoinsPlacements[8] = GamePlaceType.Empty;
		mBlackCoinsIndex = new int[]{0,1,2};
		mWhiteCoinsIndex = new int[]{4,5,6};
		for (int i = 0; i < mBlackCoins.Length; i++) {
			(mBlackCoins[i].transform as RectTransform).anchoredPosition = CoinsPhysicalLocation[mBlackCoinsIndex[i]];
			(mWhiteCoins[i].transform as RectTransform).anchoredPosition = CoinsPhysicalLocation[mWhiteCoinsIndex[i]];
		}
		// Set to true so that no drag is accepted before the computer's opening move.
		mComputerTurn = true;
		mInDraging = false;
	}
	
	/// <summary>
	/// The boss's pin game on screen 58: the same game, its result reported to the screen as Won
	/// or Lost, or Closed when the player closes it.
	/// </summary>
	public void StartGame(Screen57Manager.PinClosedDelegate pinClosedDelegate) {
		mPinClosedDelegate = pinClosedDelegate;
		gameObject.SetActive(true);
		mGameCanvas.SetActive(true);
		// Removing the handler before adding it keeps it subscribed only once when the game is
		// started again.
		on_game_finished -= OnPinGameFinished;
		on_game_finished += OnPinGameFinished;
		InitializeGame(mDifficaultyLevel);
		StartGame();
	}

	private Screen57Manager.PinClosedDelegate mPinClosedDelegate;
	private GameObject mGameCanvas;

	private void OnPinGameFinished(bool won) {
		ReportPinGame(won ? Screen57Manager.PinGameCloseState.Won : Screen57Manager.PinGameCloseState.Lost);
	}

	public void OnUICloseButtonPressed() {
		ReportPinGame(Screen57Manager.PinGameCloseState.Closed);
	}

	// The board is hidden again before the screen hears the result.
	private void ReportPinGame(Screen57Manager.PinGameCloseState closeState) {
		mGameCanvas.SetActive(false);
		gameObject.SetActive(false);
		// The board is hidden first and the delegate runs last, so the delegate sees the game
		// already closed.
		mPinClosedDelegate(closeState);
	}

	public void StartGame() {
		Debug.Log("Start boss game, difficulty: " + mDifficaultyLevel);
		MakeComputerTurn();
	}

	private void MakeComputerTurn() {
		mComputerTurn = true;
		// The search has to run before the real MakeMove below, because it plays trial moves on
		// the same board arrays and restores them afterwards.
		BestMove bestMove = GetBestMove(mDifficaultyLevel,false);
		Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s32_ai_move);
		// Finds which black coin object stands on the chosen source place, so that Update animates
		// that object.
		for (int i = 0; i < mBlackCoinsIndex.Length; i++) {
			if (mBlackCoinsIndex[i] == bestMove.fromIndex) {
				draggableObject = mBlackCoins[i].transform as RectTransform;
				break;
			}
		}

		mMoveCoinStartPosition = CoinsPhysicalLocation[bestMove.fromIndex];
		mMoveCoinEndPosition = CoinsPhysicalLocation[bestMove.toIndex];
		mMoveCoinTimeCounter = mMoveCoinTime = MOVE_COIN_RELATIVE_TIME_SEC;
		// The board changes right away, and only the on-screen coin catches up during the
		// animation.
		MakeMove(bestMove.fromIndex,bestMove.toIndex);
	}

	public void BeginDragCallback(BaseEventData call) {
		// Dragging starts only on the player's turn, when no move animation is running and no
		// other drag is in progress.
		if (!mComputerTurn && mMoveCoinTimeCounter == 0 && !mInDraging) {
			PointerEventData data = call as PointerEventData;
			draggableObject = data.pointerDrag.gameObject.transform as RectTransform;
			// Moving the coin to the last sibling draws it above the other coins while it is
			// dragged.
			draggableObject.transform.SetSiblingIndex(draggableObject.transform.parent.childCount - 1);
			// Converts the pointer into reference-unit coordinates with the origin at the canvas
			// center, shifted down by the letterbox offset worked out in Start.
			Vector2 localPosition = new Vector2(Input.mousePosition.x * (Constants.SCREEN_WIDTH / Screen.width), Input.mousePosition.y * (Constants.SCREEN_HEIGHT / mEffectiveScreenHeight)) 
										- new Vector2(Constants.SCREEN_WIDTH / 2 , Constants.SCREEN_HEIGHT/2+mHeightOffset);
			// For example, an object named "GameWhiteCoin2" gives 1, the index into mWhiteCoins
			// and mWhiteCoinsIndex.
			mMoveCoinIndex = data.pointerDrag.gameObject.name[data.pointerDrag.gameObject.name.Length - 1] - '1' ;
			// Keeping the grab offset stops the coin from jumping so that its center sits under
			// the pointer.
			mDragOffset = CoinsPhysicalLocation[mWhiteCoinsIndex[mMoveCoinIndex]] - localPosition;
			mMovePotentialPlaces = FindAvailableOptionsForMove(mWhiteCoinsIndex[mMoveCoinIndex]);
			mInDraging = true;
		}
	}

	public void DragCallback(BaseEventData call) {
		if (!mComputerTurn && mMoveCoinTimeCounter == 0 && mInDraging) {
			Vector2 localPosition = new Vector2(Input.mousePosition.x * (Constants.SCREEN_WIDTH / Screen.width) ,Input.mousePosition.y * (Constants.SCREEN_HEIGHT / mEffectiveScreenHeight)) 
															- new Vector2(Constants.SCREEN_WIDTH / 2 ,Constants.SCREEN_HEIGHT/2+mHeightOffset);
			draggableObject.anchoredPosition = localPosition + mDragOffset;

			bool hasPotentialPlace = false;
			// Snaps to the first legal place within range and enlarges the coin to show that a
			// drop there will count.
			for (int i = 0; i < mMovePotentialPlaces.Length; i++) {
				if (Vector2.Distance(draggableObject.anchoredPosition,CoinsPhysicalLocation[mMovePotentialPlaces[i]]) < COIN_DRAG_SNAP_DISTANCE) {
					hasPotentialPlace = true;		
					draggableObject.anchoredPosition = CoinsPhysicalLocation[mMovePotentialPlaces[i]];
					break;		
				}
			}
			draggableObject.localScale = hasPotentialPlace ? Vector2.one * DRAG_DESTINATION_ENLARGE_SIZE : Vector2.one;
		}
	}

	public void EndDragCallback(BaseEventData call) {
		if (!mComputerTurn && mMoveCoinTimeCounter == 0 && mInDraging) {
			bool hasPotentialPlace = false;
			int destIndex = 0;
			for (int i = 0; i < mMovePotentialPlaces.Length; i++) {
				if (Vector2.Distance(draggableObject.anchoredPosition,CoinsPhysicalLocation[mMovePotentialPlaces[i]]) < COIN_DRAG_SNAP_DISTANCE) {
					hasPotentialPlace = true;
					destIndex = mMovePotentialPlaces[i];
					break;
				}
			}
			draggableObject.localScale = Vector2.one;
			// A drop on a legal place commits the move at once; any other drop sends the coin back
			// to its own place without changing the board.
			if (hasPotentialPlace) {
				mMoveBackToStartPoint = false;
				mMoveCoinEndPosition = CoinsPhysicalLocation[destIndex];
				MakeMove(mWhiteCoinsIndex[mMoveCoinIndex],destIndex);
			}
			else {
				mMoveBackToStartPoint = true;
				mMoveCoinEndPosition = CoinsPhysicalLocation[mWhiteCoinsIndex[mMoveCoinIndex]];
			}
			// Both cases animate from where the coin was let go.
			mMoveCoinStartPosition = draggableObject.anchoredPosition;
			mMoveCoinTimeCounter = mMoveCoinTime = MOVE_COIN_RELATIVE_TIME_SEC;
			mInDraging = false;
		}
	}

	void Update() {
		if (mMoveCoinTimeCounter > 0) {
			mMoveCoinTimeCounter -= Time.deltaTime;
			// Runs once, when the animation reaches its end.
			if (mMoveCoinTimeCounter <= 0) {
				mMoveCoinTimeCounter = 0;
				var didWin = DidWin();
				// After a win the turn is not passed on, so no further move starts.
				if (didWin != GamePlaceType.Empty) {
					mGameLineImage.SetActive(true);

					mAnimator.Play("Screen32ShowLineAnimation");

					(mGameLineImage.transform as RectTransform).localEulerAngles = new Vector3(0,0,mGameWinAngle);
					if (didWin == GamePlaceType.Black) {
					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s32_ai_line);
					}
					else {
						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s32_player_line);
					}
					mGameWinner = didWin;
				}
				else {
					// When the computer's move ends, the turn goes to the player. When the
					// player's move ends, the turn goes to the computer unless the coin only slid
					// back.
					if (mComputerTurn) {
						mComputerTurn = false;
					}
					else if (!mMoveBackToStartPoint) {
						mComputerTurn = true;
					}
					if (mComputerTurn) {
						// MakeComputerTurn resets the counter and switches draggableObject to a
						// black coin, so the code below places that coin at its start position
						// this frame.
						MakeComputerTurn();
					}
				}
			}
			// The counter counts down, so 1-x rather than x is used as the progress from start to
			// end.
			float x = (float)Easing.CubicEaseInOut(mMoveCoinTimeCounter,0,1,mMoveCoinTime);
			float x1 = (mMoveCoinEndPosition.x-mMoveCoinStartPosition.x)*(1-x)+mMoveCoinStartPosition.x;
			float y1 = (mMoveCoinEndPosition.y-mMoveCoinStartPosition.y)*(1-x)+mMoveCoinStartPosition.y;
			Vector2 newPosition = new Vector2(x1,y1);
			draggableObject.anchoredPosition = newPosition;
		}
	}

	/// <summary>
	/// Returns the empty places next to placeIndex, in adjacency-table order. For example, place 0
	/// with 7 and 8 empty gives {8,7}.
	/// </summary>
	int[] FindAvailableOptionsForMove(int placeIndex) {
		int[] newArray = new int[] {-1,-1,-1}; 
		int newArrayCount = 0;
		// The bound of 8 is the column count of GamePlacesOptionsHelper, and a -1 entry ends the
		// scan early.
		for (int i = 0; i < mGameCoinsPlacements.Length-1; i++) {
			int index = GamePlacesOptionsHelper[placeIndex,i];
			if (index != -1) {
				if (mGameCoinsPlacements[index] == GamePlaceType.Empty) {
					newArray[newArrayCount] = index;
					newArrayCount++;
					// Six coins on nine places leave exactly three empty places, so no coin can
					// ever have more than three options.
					if (newArrayCount == 3) {
						break; // we found all options
					}
				}
			}
			else {
				break;
			}
		}
		int[] returnArray = new int[newArrayCount];
		for (int i = 0; i < newArrayCount; i++) {
			returnArray[i] = newArray[i];
		}
		return returnArray;
	}

	/// <summary>
	/// Returns the owner of the first row whose three places hold the same value, and records that
	/// row's angle for the line image.
	/// </summary>
	GamePlaceType DidWin() {
		GamePlaceType GameWinner = GamePlaceType.Empty; // no winner
		for (int row = 0; row < LinePositions.GetLength(0); row++) {
			// A row that is all Empty matches and returns Empty. That is only possible when the
			// center is empty, and then no line can be won.
			if (mGameCoinsPlacements[LinePositions[row,0]] == mGameCoinsPlacements[LinePositions[row,1]] && mGameCoinsPlacements[LinePositions[row,1]] == mGameCoinsPlacements[LinePositions[row,2]] ) {
				GameWinner = mGameCoinsPlacements[LinePositions[row,1]];
				mGameWinAngle = LinePositinoAngle[row];
				break;
			}
		}
		return GameWinner;
	}

	/// <summary>
	/// Minimax over the shared board: black maximizes and white minimizes, with +10 for a black
	/// line, -10 for a white line, and 0 for an undecided move at depth 0.
	/// </summary>
	BestMove GetBestMove(int nestingLevel,bool IsWhite) {
		BestMove returnBestMove = new BestMove();

		if (IsWhite) {
			// Three coins with at most three options each give at most nine candidate moves.
			BestMove[] allMoves = new BestMove[9];  // 3*3 = 9  3 coins * 3 options
			int allMovesIndex = 0;
			for (int i = 0; i < 3; i ++) {
				int[] moves = FindAvailableOptionsForMove(mWhiteCoinsIndex[i]);
				for (int j = 0; j < moves.Length; j ++) {
					allMoves[allMovesIndex] = new BestMove();
					int[] saveGameCoinsPlacements = new int[mGameCoinsPlacements.Length];
					int[] saveWhiteCoinsindex = new int[mWhiteCoinsIndex.Length];
					int[] saveBlackCoinsIndex = new int[mBlackCoinsIndex.Length];
					mGameCoinsPlacements.CopyTo(saveGameCoinsPlacements,0);
					mWhiteCoinsIndex.CopyTo(saveWhiteCoinsindex,0);
					mBlackCoinsIndex.CopyTo(saveBlackCoinsIndex,0);
					MakeMove(mWhiteCoinsIndex[i],moves[j]);
					if (DidWin() == GamePlaceType.White) {
						allMoves[allMovesIndex].result = -10;
					}
					else if (DidWin() == GamePlaceType.Black) {
						allMoves[allMovesIndex].result = 10;
					}
					else if (nestingLevel > 0) {
						// The child's best result is taken, and its from and to indices are
						// overwritten below with this level's move.
						allMoves[allMovesIndex] = GetBestMove(nestingLevel-1,!IsWhite);
					}
					// Restoring all three arrays undoes the trial move before the next candidate
					// is tried.
					saveGameCoinsPlacements.CopyTo(mGameCoinsPlacements,0);
					saveWhiteCoinsindex.CopyTo(mWhiteCoinsIndex,0);
					saveBlackCoinsIndex.CopyTo(mBlackCoinsIndex,0);
					allMoves[allMovesIndex].fromIndex = mWhiteCoinsIndex[i];
					allMoves[allMovesIndex].toIndex = moves[j];
					allMovesIndex++;
				}
			}
			// A side with no legal move loses: white being blocked scores as a black win.
			if (allMovesIndex == 0) {
				returnBestMove = new BestMove();
				returnBestMove.result = 10;
			}
			else {
				returnBestMove = allMoves[0];
				for (int i = 1; i < allMovesIndex; i++) {
					if (returnBestMove.result > allMoves[i].result) {
						returnBestMove = allMoves[i];
					}
					else if (returnBestMove.result == allMoves[i].result) {
						// A coin flip breaks ties, which favors later candidates. With three equal
						// moves, the third is picked half the time and the first and second a
						// quarter each.
						returnBestMove = UnityEngine.Random.Range(0,2) == 0 ? returnBestMove : allMoves[i];
					}
				}
			}
		}
		else {
			BestMove[] allMoves = new BestMove[9];  // 3*3 = 9  3 coins * 3 options
			int allMovesIndex = 0;
			for (int i = 0; i < 3; i ++) {
				int[] moves = FindAvailableOptionsForMove(mBlackCoinsIndex[i]);
				for (int j = 0; j < moves.Length; j ++) {
					allMoves[allMovesIndex] = new BestMove();
					int[] saveGameCoinsPlacements = new int[mGameCoinsPlacements.Length];
					int[] saveWhiteCoinsindex = new int[mWhiteCoinsIndex.Length];
					int[] saveBlackCoinsIndex = new int[mBlackCoinsIndex.Length];
					mGameCoinsPlacements.CopyTo(saveGameCoinsPlacements,0);
					mWhiteCoinsIndex.CopyTo(saveWhiteCoinsindex,0);
					mBlackCoinsIndex.CopyTo(saveBlackCoinsIndex,0);
					MakeMove(mBlackCoinsIndex[i],moves[j]);
					if (DidWin() == GamePlaceType.Black) {
						allMoves[allMovesIndex].result = 10;
					}
					else if (DidWin() == GamePlaceType.White) {
						allMoves[allMovesIndex].result =  -10;
					}
					else if (nestingLevel > 0) {
						allMoves[allMovesIndex] = GetBestMove(nestingLevel-1,!IsWhite);
					}
					saveGameCoinsPlacements.CopyTo(mGameCoinsPlacements,0);
					saveWhiteCoinsindex.CopyTo(mWhiteCoinsIndex,0);
					saveBlackCoinsIndex.CopyTo(mBlackCoinsIndex,0);
					allMoves[allMovesIndex].fromIndex = mBlackCoinsIndex[i];
					allMoves[allMovesIndex].toIndex = moves[j];
					allMovesIndex++;
				}
			}
			if (allMovesIndex == 0) {
				returnBestMove = new BestMove();
				// Black being blocked scores as a white win.
				returnBestMove.result = -10;
			}
			else {
				returnBestMove = allMoves[0];
				for (int i = 1; i < allMovesIndex; i++) {
					if (returnBestMove.result < allMoves[i].result) {
						returnBestMove = allMoves[i];
					}
					else if (returnBestMove.result == allMoves[i].result) {
						returnBestMove = UnityEngine.Random.Range(0,2) == 0 ? returnBestMove : allMoves[i];
					}
				}
			}
		}
		
		return returnBestMove;
	}

	/// <summary>
	/// The matching coin index entry must be updated before the placement array, because the
	/// placement array is what identifies which side's coin is moving.
	/// </summary>
	private void MakeMove(int fromIndex,int toIndex) {
		if (mGameCoinsPlacements[fromIndex] == GamePlaceType.White) {
			for (int i = 0; i < mWhiteCoinsIndex.Length; i++) {
				if (mWhiteCoinsIndex[i] == fromIndex) {
					mWhiteCoinsIndex[i] = toIndex;
					break;
				}
			}
		}
		else if (mGameCoinsPlacements[fromIndex] == GamePlaceType.Black) {
			for (int i = 0; i < mBlackCoinsIndex.Length; i++) {
				if (mBlackCoinsIndex[i] == fromIndex) {
					mBlackCoinsIndex[i] = toIndex;
					break;
				}
			}
		}
		
		mGameCoinsPlacements[toIndex] = mGameCoinsPlacements[fromIndex];
		mGameCoinsPlacements[fromIndex] = GamePlaceType.Empty;
	}

	public void LineAnimationFinished() {
		if (on_game_finished != null) {
			// Reports true only when white, the player's side, made the line.
			on_game_finished(mGameWinner == GamePlaceType.White);
		}
	}

    private Animator mAnimator;
    
	/// <summary>
	/// One candidate move together with its minimax score, using the same signs as GetBestMove.
	/// </summary>
	private class BestMove {
		public int fromIndex;
		public int toIndex;
		public int result;
	};
}
