/*
 * Runs a tap-driven 9x9 number puzzle inside a popup that scales in on Start and scales out before
 * destroying itself. Start copies the starting grid, puts an invisible image over each blank cell
 * and hooks a click handler onto the board image. The first tap on a blank cell moves a white
 * highlight onto it, and later taps on that same cell cycle its value and re-run the win check.
 * Winning, or the close button, scales the popup out, destroys it and reports the result through
 * the delegate given to SetOnBookClosed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Screen53SodukoScript : MonoBehaviour
{
    /// <summary>
    /// Called with the win flag when the pop-out tween ends, so SetOnBookClosed must be called
    /// before the popup closes.
    /// </summary>
    private Screen50Manager.SodukoClosedDelegate mSodukoCloseDelegate;

    
    public Image mPressImage;
    public RectTransform mGameContainer;

    private bool mDidWin;
    /// <summary>
    /// Ten sprites whose index equals a cell value, so values 0 to 9 can all be shown.
    /// </summary>
    private Sprite[] mIcons;

    /// <summary>
    /// Live cell values indexed [row][column], with row 0 drawn at the bottom of the board.
    /// </summary>
    private int[][] mIconsMap;
    /// <summary>
    /// Indexed the other way round, [column][row]; only blank cells get an entry, so a null entry
    /// marks a fixed cell that taps ignore.
    /// </summary>
    private Image[][] mImagesMap;
    public Image mWhiteCube;

    /// <summary>
    /// Starting grid indexed [row][column]; -1 marks a blank cell the player fills, and the other
    /// cells are fixed and get no image here.
    /// </summary>
    private int[][] mIconsOriginal = new int[9][]
    {
        new int[]{ 6,-1, 2, 3, 0, 7, 1,-1, 8 },
        new int[]{ 1, 3, 7,-1, 4,-1, 0, 2, 5 },
        new int[]{ 4,-1, 8, 2, 1, 5,-1, 6, 3 },
        new int[]{ 8, 4, 0, 6,-1, 2, 5, 1, 7 },
        new int[]{-1, 6, 3, 5, 7, 1, 8, 0,-1 },
        new int[]{ 7, 1, 5, 0, 8,-1, 2, 3, 6 },
        new int[]{ 0, 8, 6, 7, 2, 3, 4,-1, 1 },
        new int[]{ 5, 7, 1, 4, 6, 0,-1, 8, 2 },
        new int[]{-1, 2,-1, 1, 5, 8, 6, 7, 0 }
    };

    /// <summary>
    /// Selected cell as (column, row); (-1, -1) means nothing is selected.
    /// </summary>
    private Vector2 mLockedCube = new Vector2(-1, -1);

    void Start()
    {
        //Adding tap callback
        EventTrigger trigger = mPressImage.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();

        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener(PointerClickCallback);
        trigger.triggers.Add(entry);
    
        // Each cell is one ninth of the board image in each direction.
        float cubeW = mPressImage.rectTransform.rect.width / 9;
        float cubeH = mPressImage.rectTransform.rect.height / 9;

        mWhiteCube.enabled = false;

        mImagesMap = new Image[9][];

        mIconsMap = new int[9][];

        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;

        for(int i=0;i<9;i++)
        {
            mIconsMap[i] = new int[9];
        }

        for (int y = 0; y < 9; y++)
        {
            mImagesMap[y] = new Image[9];
            for (int x = 0; x < 9; x++)
            {
                // The outer loop y walks columns and the inner x walks rows, so this reads
                // mIconsOriginal[row][column].
                mIconsMap[x][y] = mIconsOriginal[x][y];

                if (mIconsMap[x][y] == -1)
                {
                    GameObject cubeGo = new GameObject("cube_" + y + "_" + x);
                    cubeGo.transform.SetParent(mPressImage.transform, false);

                    mImagesMap[y][x] = cubeGo.AddComponent<Image>();
                    mImagesMap[y][x].rectTransform.sizeDelta = new Vector2(cubeW, cubeH);
                    // With a 900x900 board, cubeW is 100, so column 2, row 0 lands at (200 - 450 +
                    // 50, 0 - 450 + 50) = (-200, -400), that cell's centre measured from the
                    // board's centre.
                    mImagesMap[y][x].rectTransform.anchoredPosition = 
                        new Vector2((y * cubeW - mPressImage.rectTransform.rect.width / 2) + cubeW / 2, 
                        (x * cubeH - mPressImage.rectTransform.rect.height / 2) + cubeH / 2);

                    // Fully transparent until the cell gets a value.
                    mImagesMap[y][x].color = new Color(1f,1f,1f,0f);
                }
            }
        }

        mIcons = new Sprite[10];

        for (int i = 0; i < 10; i++)
        {
            mIcons[i] = Resources.Load<Sprite>("Soduko/icons00"+(i+1).ToString("D2"));
        }

        // The container starts at zero scale so PopupIn can grow it to full size.
        mGameContainer.transform.localScale = Vector2.zero;

        PopupIn();
    }

    void PopupIn()
    {
        mGameContainer.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
    }

    IEnumerator PopOut(float delay)
    {
        yield return new WaitForSeconds(delay);
        //PopOut Animation
        mGameContainer.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(OnPopupOutFinished);
    }

    void OnPopupOutFinished()
    {
        // Destroy takes effect at the end of the frame, so the delegate call below still runs.
        Destroy(gameObject);
        mSodukoCloseDelegate(mDidWin);
    }

    public void PointerClickCallback(BaseEventData eventData)
    {
        PointerEventData pointerData = (PointerEventData)eventData;
        Vector2 point;
        // Taps that cannot be mapped onto the board's plane are ignored.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(mPressImage.rectTransform, pointerData.position, pointerData.pressEventCamera, out point))
        {
            return;
        }

       
        float cubeW = mPressImage.rectTransform.rect.width / 9;
        float cubeH = mPressImage.rectTransform.rect.height / 9;

        // Shifts the point so the board's left and bottom edges become 0, then truncates by cell
        // size; with width 900, point.x -320 gives (-320 + 450) / 100 = 1.3, so column 1.
        int iconColumn = (int)((point.x + mPressImage.rectTransform.rect.width / 2) / cubeW);
        int iconRow = (int)((point.y + mPressImage.rectTransform.rect.height / 2) / cubeH);

        Debug.Log("iconColumn: "+iconColumn+" , iconRow: "+iconRow);
        
        bool moveWhiteToNew = false;

        // A second tap on the selected cell changes its value, and a tap on another blank cell
        // only moves the selection.
        if (mLockedCube.x != -1)
        {
            if (mLockedCube.x == iconColumn && mLockedCube.y == iconRow)
            {
                if (mImagesMap[iconColumn][iconRow] != null)
                {
                    // Values cycle -1 (blank), 0, 1 and so on up to 9, then back to 0; only 0 to 8
                    // can count toward a win.
                    mIconsMap[iconRow][iconColumn]++;

                    if (mIconsMap[iconRow][iconColumn] == 10)
                    {
                        mIconsMap[iconRow][iconColumn] = 0;
                    }

                    mImagesMap[iconColumn][iconRow].sprite = mIcons[mIconsMap[iconRow][iconColumn]];
                    // Makes the cell visible the first time it gets a value.
                    mImagesMap[iconColumn][iconRow].color = new Color(1f,1f,1f,1f);

                    bool won = CheckIfWonSodukuGame();

                    if (won)
                    {
                        //DidWinAnimation
                        mDidWin = true;

                        // The popup waits two seconds before closing while the highlight fades
                        // over one.
                        StartCoroutine(PopOut(2f));

                        mWhiteCube.DOFade(0, 1f);

                    }
                }
            }
            else
            {
                if (mImagesMap[iconColumn][iconRow] != null)
                {
                    moveWhiteToNew = true;
                } 
            }
        }
        else
        {
            // With nothing selected, the first tap on a blank cell only selects it.
            if (mImagesMap[iconColumn][iconRow] != null)
            {
                //move white
                moveWhiteToNew = true;
            }
        }


        if (moveWhiteToNew)
        {
            mWhiteCube.enabled = true;
            mWhiteCube.rectTransform.anchoredPosition = mImagesMap[iconColumn][iconRow].rectTransform.anchoredPosition;

            mLockedCube = new Vector2(iconColumn, iconRow);
        }
    }

    /// <summary>
    /// Returns true only when every row, and then every column, holds each of 0 to 8 exactly once;
    /// setting the outer loop variable to 9 before a break ends the outer loop as well.
    /// </summary>
    bool CheckIfWonSodukuGame()
    {
        bool won = true;

        int[] test;

        for(int y=0;y<9;y++)
        {
            test = new int[9];
            for (int x = 0; x < 9; x++)
            {
                if (mIconsMap[y][x] == -1 || mIconsMap[y][x] >= 9)
                {
                    won = false;
                    y = 9;
                    break;
                }
                else
                {
                    // A row with two 3s and no 4 ends with test[3] = 2 and test[4] = 0, which
                    // fails the count check below.
                    test[mIconsMap[y][x]]++;
                }
            }

            if (won)
            {
                for(int i=0;i<9;i++)
                {
                    if(test[i] != 1)
                    {
                        won = false;
                        y = 9;
                        break;
                    }
                }
            }
        }


        if (won)
        {
            for (int x = 0; x < 9; x++)
            {
                test = new int[9];
                for (int y = 0; y < 9; y++)
                {
                    // No >= 9 test is needed here, because columns are only checked after every
                    // row passed, which already kept all values between 0 and 8.
                    if (mIconsMap[y][x] == -1)
                    {
                        won = false;
                        x = 9 ;
                        break;
                    }
                    else
                    {
                        test[mIconsMap[y][x]]++;
                    }
                }

                if (won)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        if (test[i] != 1)
                        {
                            won = false;
                            x = 9;
                            break;
                        }
                    }
                }
            }
        }


        return won;
    }

    public void SetOnBookClosed(Screen50Manager.SodukoClosedDelegate sodukoCloseDelegate)
    {
        mSodukoCloseDelegate = sodukoCloseDelegate;
    }

    public void OnUICloseButtonPressed()
    {
        // mDidWin stays false here unless the puzzle was already solved.
        StartCoroutine(PopOut(0.1f));
    }

    public void OnUIRestartButtonPressed()
    {
        for (int y = 0; y < 9; y++)
        {
            for (int x = 0; x < 9; x++)
            {
                // Same [row][column] copy as in Start, undoing every player edit.
                mIconsMap[x][y] = mIconsOriginal[x][y];

                if (mIconsMap[x][y] == -1)
                {
                    // Blank cells turn transparent again; the old sprite stays but is hidden until
                    // the next tap sets a new one.
                    mImagesMap[y][x].color = new Color(1f, 1f, 1f, 0f);
                }
            }
        }

        mWhiteCube.enabled = false;
        // Clears the selection so the next tap selects a cell instead of changing a value.
        mLockedCube = new Vector2(-1, -1);
    }
}
