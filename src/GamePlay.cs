/*
 * Runs a single board of a pair-matching tile game. curLevel.map is a grid of tile types indexed
 * [row][col], with -1 for empty cells and a one-cell ring of empties around the playable area so
 * routes can run outside the tiles. Start restores saved progress from PlayerPrefs, then
 * SetCurrentLevel copies and pads a level template, and ResetNewLevel fills or restores the map
 * before DrawMap instantiates one sprite per tile under listItems. Clicks reach SelectOneItem, and
 * two tiles of one type are matched when checkTwoPoint finds a route of at most three straight
 * segments; it leaves the route's corners in pathResult for ShowPath. A match clears both cells,
 * scores, may slide the remaining tiles and redraws, while Update counts the level timer down and
 * forces a reshuffle when no pair can be joined. The board and remaining time are saved on pause,
 * and the level and counters whenever SetCurrentLevel moves past the first level.
 */
using StartApp;
using System;
using System.Collections;
using UnityEngine;

public class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Cell value meaning empty, used for the border ring, cleared tiles and cells not yet filled;
    /// the line checks treat any value at or below it as passable.
    /// </summary>
    private const int DEFAULT_MIN = -1;
    /// <summary>
    /// Seconds before the automatic no-moves check runs, both after a match (through lastTimeSwap
    /// in Update) and after a reshuffle (RecheckSwap).
    /// </summary>
    private const int TIME_RESEARCH = 3;
    public static GamePlay instance;
    /// <summary>
    /// Index into listLevel of the level to start; Start overwrites it with the saved PassLevel
    /// when one exists.
    /// </summary>
    public int idxTestLevel;
    public HUDGame hudGame;
    public CompletedGame completedGame;
    public FailedGame failedGame;
    public PauseGame pausedGame;
    public GameOver overGame;
    /// <summary>
    /// Working copy of the current level, with row and col already padded by 2 and holding the live
    /// map; SetCurrentLevel builds it fresh so the listLevel templates stay unchanged.
    /// </summary>
    private LevelDetail curLevel;
    public LevelDetail[] listLevel;
    public ItemDetail items;
    public SoundGame soundGame;
    public Transform listItems;
    public GameObject pathPrefab;
    public GameObject pointPrefab;
    public ScoreText scoreText;
    [HideInInspector]
    public Vector2[] pathResult;
    /// <summary>
    /// Reset to 100 and then rescaled in DrawMap; ShowPath reuses the last computed values so drawn
    /// routes line up with the tiles.
    /// </summary>
    private float CellWidth = 100f;
    private float CellHeight = 100f;
    /// <summary>
    /// Seconds left on the level timer, counted down in Update and capped at maxTimeLevel.
    /// </summary>
    private float curTimeLevel;
    private float maxTimeLevel;
    /// <summary>
    /// Idle timer started by a match: 0 means stopped, and any positive value keeps growing in
    /// Update until it passes TIME_RESEARCH.
    /// </summary>
    private float lastTimeSwap;
    private bool isPause;
    /// <summary>
    /// Set while LoadAdsForGame runs, so overlapping ShowAds calls start no second ad coroutine.
    /// </summary>
    private bool isLoadingAds;
    /// <summary>
    /// Time.time of the last match, used for the combo bonus in ActionToAddScore.
    /// </summary>
    private float timeLastAdScore;
    /// <summary>
    /// Current selection; when both fields are set, a match is being processed and further clicks
    /// are ignored.
    /// </summary>
    private GameObject firstItem;
    private GameObject nextItem;

    private void Start()
    {
        // The static instance points at the most recently started board.
        GamePlay.instance = this;
        this.TurnOnOffSound();
        // LoadGame puts the saved level into idxTestLevel and restores the score, search and swap
        // counts before the level is built.
        if (PlayerPrefs.HasKey("PassLevel"))
        {
            this.LoadGame();
        }
        this.SetCurrentLevel(this.idxTestLevel);
        this.ResetNewLevel();
    }

    private void TurnOnOffSound()
    {
        // A LockSound of 1 gives full volume to every AudioSource under this object; any other
        // value, including a missing key read as 0, mutes them.
        int lockSound = PlayerPrefs.GetInt("LockSound");
        if (lockSound == 1)
        {
            this.TurnOnOrOffAudioSource(1f);
        }
        else
        {
            this.TurnOnOrOffAudioSource(0f);
        }
    }

    private void TurnOnOrOffAudioSource(float volum)
    {
        AudioSource[] audioSources = base.gameObject.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource audioSource in audioSources)
        {
            audioSource.volume = volum;
        }
    }

    /// <summary>
    /// While paused, only Escape is handled, and it returns to the menu. While time remains, the
    /// timer bar shows the fraction left (45 of 90 seconds gives 0.5) and Escape opens the pause
    /// window. When time runs out, the level fails.
    /// </summary>
    private void Update()
    {
        if (this.isPause)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                this.BtnClickHome();
            }
            return;
        }
        if (this.curTimeLevel > 0f)
        {
            this.curTimeLevel -= Time.deltaTime;
            this.hudGame.timeLine.value = this.curTimeLevel / this.maxTimeLevel;
            // lastTimeSwap only advances once a match has set it above zero; three seconds later
            // it stops, and if no pair on the board can be joined, a reshuffle is forced.
            if (this.lastTimeSwap > 0f)
            {
                this.lastTimeSwap += Time.deltaTime;
            }
            if (this.lastTimeSwap > TIME_RESEARCH)
            {
                this.lastTimeSwap = 0f;
                if (!this.IsSearchAllItem(false))
                {
                    this.ButtonClickSwap();
                }
            }
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                this.BtnClickPause();
            }
        }
        else
        {
            this.curTimeLevel = 0f;
            this.hudGame.timeLine.value = 0f;
            this.ShowFailedGame();
        }
    }

    /// <summary>
    /// A saved board is restored only when both DataMap and PassLevel exist: FillMap(true) empties
    /// every cell and LoadAllDataMap writes the saved interior over it. Otherwise pairs are laid
    /// out and shuffled.
    /// </summary>
    public void ResetNewLevel()
    {
        this.PlayLevelSound(this.soundGame.clipLevelLoaded);
        if (PlayerPrefs.HasKey("DataMap") && PlayerPrefs.HasKey("PassLevel"))
        {
            this.FillMap(true);
            this.LoadAllDataMap();
        }
        else
        {
            this.FillMap(false);
            this.RandomMap();
        }
        this.DrawMap(true);
    }

    /// <summary>
    /// Instantiates one tile per non-empty interior cell, named and given a sprite by its type, at
    /// a position derived from its row and column. The play area stays FIX_COL by FIX_ROW units of
    /// 100, and cells shrink to fit the unpadded grid: with FIX_COL 8 and a padded col of 10,
    /// CellWidth is 800 / 8 = 100; with col 12 it is 800 / 10 = 80, and startX is -(80 * 5.5) =
    /// -440.
    /// </summary>
    private void DrawMap(bool isShowEffect = true)
    {
        // Resetting to 100 first is needed because the area is computed from CellWidth; without
        // it, each redraw would scale from the previous result.
        this.CellWidth = 100f;
        this.CellHeight = 100f;
        float areaWidth = this.CellWidth * this.curLevel.FIX_COL;
        float areaHeight = this.CellHeight * this.curLevel.FIX_ROW;
        this.CellWidth = areaWidth / (this.curLevel.col - 2);
        this.CellHeight = areaHeight / (this.curLevel.row - 2);
        int startX = (int)(-(this.CellWidth * ((this.curLevel.col - 1) / 2f)));
        int startY = (int)(-(this.CellHeight * (this.curLevel.row / 2f)));
        // Levels below 5 are shifted up by 10 units for each level under 5, so level 2 moves up
        // 30; ShowPath applies the same offset.
        if (this.curLevel.level < 5)
        {
            startY += (5 - this.curLevel.level) * 10;
        }
        for (int i = 1; i < this.curLevel.row - 1; i++)
        {
            for (int j = 1; j < this.curLevel.col - 1; j++)
            {
                if (this.curLevel.map[i][j] != -1)
                {
                    GameObject item = UnityEngine.Object.Instantiate(this.items.itemPrefab, base.transform.position, Quaternion.identity) as GameObject;
                    // The object name holds the type number; SelectOneItem compares names and
                    // Note2ObjectSearched parses them back.
                    item.name = string.Empty + this.curLevel.map[i][j];
                    item.transform.parent = this.listItems;
                    item.transform.localPosition = new Vector3(startX + j * this.CellWidth, startY + i * this.CellHeight, 0f);
                    UISprite sprite = item.GetComponent<UISprite>();
                    sprite.spriteName = "item" + this.curLevel.map[i][j];
                    sprite.MakePixelPerfect();
                    sprite.width = (int)this.CellWidth;
                    sprite.height = (int)this.CellHeight;
                    sprite.CalculateBounds();
                    ItemScript itemScript = item.GetComponent<ItemScript>();
                    // The stored position is (row, col), the same order the map and the path
                    // checks use.
                    itemScript.SetPos(new Vector2(i, j));
                    if (isShowEffect)
                    {
                        itemScript.ShowEffects();
                    }
                }
            }
        }
    }

    /// <summary>
    /// With isDefault, every cell becomes empty, ready for LoadAllDataMap. Otherwise the border is
    /// emptied and interior cells are filled in horizontal pairs of one type. itemType advances on
    /// every visited cell, border cells included, and wraps to 0 after passing unlockItem. Trace
    /// with a padded col of 6 and unlockItem 2: row 0 ends with itemType 0, and the first interior
    /// row becomes 1 1 2 2.
    /// </summary>
    private void FillMap(bool isDefault = false)
    {
        int itemType = 0;
        int unlockItem = this.curLevel.unlockItem;
        this.curLevel.map = new int[this.curLevel.row][];
        for (int i = 0; i < this.curLevel.row; i++)
        {
            this.curLevel.map[i] = new int[this.curLevel.col];
            for (int j = 0; j < this.curLevel.col; j++)
            {
                if (isDefault)
                {
                    this.curLevel.map[i][j] = DEFAULT_MIN;
                }
                else
                {
                    if (i == 0 || j == 0 || i == this.curLevel.row - 1 || j == this.curLevel.col - 1)
                    {
                        this.curLevel.map[i][j] = DEFAULT_MIN;
                    }
                    else
                    {
                        // A pair needs two interior cells; the second is written here and the loop
                        // skips it with j++.
                        if (j + 1 < this.curLevel.col - 1)
                        {
                            this.curLevel.map[i][j] = itemType;
                            this.curLevel.map[i][j + 1] = itemType;
                            j++;
                        }
                    }
                    if (itemType >= unlockItem)
                    {
                        itemType = 0;
                    }
                    else
                    {
                        itemType++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shuffles by swapping each interior tile with a cell picked by Random.Range; swaps only move
    /// values, so the number of tiles of each type is unchanged.
    /// </summary>
    private void RandomMap()
    {
        for (int i = 1; i < this.curLevel.row - 1; i++)
        {
            for (int j = 1; j < this.curLevel.col - 1; j++)
            {
                int value = this.curLevel.map[i][j];
                if (value >= 0)
                {
                    int randomRow = UnityEngine.Random.Range(1, this.curLevel.row - 2);
                    int randomCol = UnityEngine.Random.Range(1, this.curLevel.col - 2);
                    this.curLevel.map[i][j] = this.curLevel.map[randomRow][randomCol];
                    this.curLevel.map[randomRow][randomCol] = value;
                }
            }
        }
    }

    /// <summary>
    /// Writes the interior cells row by row as space-separated numbers, in the order LoadAllDataMap
    /// reads back, together with the time left. Called when the pause window opens.
    /// </summary>
    private void SaveAllDataMap()
    {
        string text = string.Empty;
        for (int i = 1; i < this.curLevel.row - 1; i++)
        {
            for (int j = 1; j < this.curLevel.col - 1; j++)
            {
                int value = this.curLevel.map[i][j];
                text = text + value + " ";
            }
        }
        text.Trim();
        PlayerPrefs.SetString("DataMap", text);
        PlayerPrefs.SetFloat("CurTimeLevel", this.curTimeLevel);
    }

    private void LoadAllDataMap()
    {
        string data = PlayerPrefs.GetString("DataMap");
        string[] values = data.Split(' ');
        for (int i = 1; i < this.curLevel.row - 1; i++)
        {
            for (int j = 1; j < this.curLevel.col - 1; j++)
            {
                // Position of the cell in the saved row-major list: with a padded col of 10, cell
                // (2, 3) is 1 * 8 + 2 = 10.
                int index = (i - 1) * (this.curLevel.col - 2) + (j - 1);
                // A missing or unparsable entry leaves the cell as FillMap(true) set it, empty.
                try
                {
                    int value = int.Parse(values[index]);
                    this.curLevel.map[i][j] = value;
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The first click only records the tile. The second tile goes to the path check when its name,
    /// the tile type, matches the first; otherwise both are deselected. Clicking the same tile
    /// twice matches by name, but checkTwoPoint rejects equal positions, so it also counts as
    /// wrong.
    /// </summary>
    public void SelectOneItem(GameObject item)
    {
        // Both slots filled means the previous pair is still being handled.
        if (this.firstItem && this.nextItem)
        {
            return;
        }
        if (this.firstItem == null)
        {
            this.firstItem = item;
            this.PlayActionSound(this.soundGame.clipSelection);
            return;
        }
        if (this.firstItem.name == item.name)
        {
            this.nextItem = item;
            this.CheckPath();
        }
        else
        {
            this.nextItem = item;
            this.PlayActionSound(this.soundGame.clipWrong);
            this.ResetSelection();
        }
    }

    /// <summary>
    /// ShowPath runs before ActionToAddScore because the latter may slide tiles and redraw, while
    /// pathResult describes the board before the match; pathResult is cleared afterwards.
    /// </summary>
    private void CheckPath()
    {
        Vector2 firstPos = this.firstItem.GetComponent<ItemScript>().GetPos();
        Vector2 nextPos = this.nextItem.GetComponent<ItemScript>().GetPos();
        if (this.checkTwoPoint(firstPos, nextPos))
        {
            this.ShowPath();
            this.ActionToAddScore(firstPos, nextPos);
            this.pathResult = null;
            this.PlayActionSound(this.soundGame.clipCorrect);
        }
        else
        {
            this.PlayActionSound(this.soundGame.clipWrong);
            this.ResetSelection();
        }
    }

    /// <summary>
    /// Either slot may be empty; each one is deselected only if it is set.
    /// </summary>
    private void ResetSelection()
    {
        if (this.nextItem)
        {
            this.nextItem.GetComponent<ItemScript>().ToggleSelected(false);
            this.nextItem = null;
        }
        if (this.firstItem)
        {
            this.firstItem.GetComponent<ItemScript>().ToggleSelected(false);
            this.firstItem = null;
        }
    }

    /// <summary>
    /// Score is 10 plus a combo bonus of ten points per second under 2 since the previous match,
    /// truncated. A match 0.5 s after the last gives 10 + 15 = 25; one after 2 s or more gives 10.
    /// The popup sits halfway between the two tiles. Both cells become empty in the map, a quarter
    /// of bonnusTimes is added to the clock up to maxTimeLevel, tiles slide if the level has a
    /// direction, and the win check is scheduled.
    /// </summary>
    private void ActionToAddScore(Vector2 pos1, Vector2 pos2)
    {
        // Starts the idle timer in Update; deltaTime serves only as a small positive starting
        // value.
        this.lastTimeSwap = Time.deltaTime;
        float comboTime = Time.time - this.timeLastAdScore;
        if (comboTime < 2f)
        {
            comboTime = 2f - comboTime;
            comboTime *= 10f;
        }
        else
        {
            comboTime = 0f;
        }
        int addScore = 10 + (int)comboTime;
        this.hudGame.score += addScore;
        this.scoreText.ShowEffect("+" + addScore, (this.firstItem.transform.localPosition + this.nextItem.transform.localPosition) / 2f);
        this.timeLastAdScore = Time.time;
        // The tile objects are used here before ResetSelection clears the references, so this
        // order must be kept.
        this.firstItem.GetComponent<ItemScript>().DestroyMe();
        this.nextItem.GetComponent<ItemScript>().DestroyMe();
        this.curLevel.map[(int)pos1.x][(int)pos1.y] = DEFAULT_MIN;
        this.curLevel.map[(int)pos2.x][(int)pos2.y] = DEFAULT_MIN;
        this.ResetSelection();
        this.curTimeLevel += this.curLevel.bonnusTimes / 4f;
        if (this.curTimeLevel > this.maxTimeLevel)
        {
            this.curTimeLevel = this.maxTimeLevel;
        }
        this.ShowHUD();
        this.AutoMoveDirection();
        base.StartCoroutine(this.CheckWin());
    }

    /// <summary>
    /// Waits 3 seconds, then shows the completed window when no ItemScript remains under listItems
    /// and the game is not paused. Each match starts its own copy of this check.
    /// </summary>
    private IEnumerator CheckWin()
    {
        yield return new WaitForSeconds(3f);
        ItemScript[] list = this.listItems.GetComponentsInChildren<ItemScript>();
        if (list == null || (list.Length == 0 && !this.isPause))
        {
            this.ShowCompletedGame();
        }
        yield return null;
    }

    /// <summary>
    /// Grants one extra search and one extra swap per cleared level. The next index is
    /// curLevel.level + 1, so listLevel entries are expected in level order.
    /// </summary>
    private void UpLevel()
    {
        this.hudGame.search++;
        this.hudGame.swap++;
        this.SetCurrentLevel(this.curLevel.level + 1);
    }

    /// <summary>
    /// Copies one template's fields into a new LevelDetail, so padding and the map never touch
    /// listLevel. maxTime times 60 is the number of seconds counted down in Update, so 1.5 gives
    /// 90. A saved CurTimeLevel is used only when it lies in (0, maxTimeLevel]; otherwise the level
    /// starts with a full clock. Row and col grow by 2 for the empty border ring, so a 6 x 8
    /// template becomes 8 x 10. Progress is saved for every level except index 0.
    /// </summary>
    private void SetCurrentLevel(int idx)
    {
        this.curLevel = new LevelDetail();
        this.curLevel.level = this.listLevel[idx].level;
        this.curLevel.row = this.listLevel[idx].row;
        this.curLevel.col = this.listLevel[idx].col;
        this.curLevel.unlockItem = this.listLevel[idx].unlockItem;
        this.curLevel.maxTime = this.listLevel[idx].maxTime;
        this.curLevel.directionType = this.listLevel[idx].directionType;
        this.maxTimeLevel = this.curLevel.maxTime * 60f;
        if (PlayerPrefs.HasKey("CurTimeLevel"))
        {
            this.curTimeLevel = PlayerPrefs.GetFloat("CurTimeLevel");
            Debug.Log("Time = " + this.curTimeLevel);
        }
        else
        {
            this.curTimeLevel = this.maxTimeLevel;
        }
        if (this.curTimeLevel <= 0f || this.curTimeLevel > this.maxTimeLevel)
        {
            this.curTimeLevel = this.maxTimeLevel;
        }
        this.curLevel.row += 2;
        this.curLevel.col += 2;
        this.ShowHUD();
        if (idx > 0)
        {
            this.SaveGame();
        }
    }

    /// <summary>
    /// Saves the level reached and the counters, then updates the best score.
    /// </summary>
    private void SaveGame()
    {
        PlayerPrefs.SetInt("PassLevel", this.curLevel.level);
        PlayerPrefs.SetInt("Score", this.hudGame.score);
        PlayerPrefs.SetInt("Search", this.hudGame.search);
        PlayerPrefs.SetInt("Swap", this.hudGame.swap);
        this.SaveBestScore();
    }

    /// <summary>
    /// Counterpart of SaveGame; the saved level becomes the index Start passes to SetCurrentLevel.
    /// </summary>
    private void LoadGame()
    {
        this.idxTestLevel = PlayerPrefs.GetInt("PassLevel");
        this.hudGame.score = PlayerPrefs.GetInt("Score");
        this.hudGame.search = PlayerPrefs.GetInt("Search");
        this.hudGame.swap = PlayerPrefs.GetInt("Swap");
    }

    /// <summary>
    /// Clears all resumable progress; used when the run ends by winning the last level or by game
    /// over. Best scores are kept.
    /// </summary>
    private void DeleteKeyLatest()
    {
        PlayerPrefs.DeleteKey("PassLevel");
        PlayerPrefs.DeleteKey("Score");
        PlayerPrefs.DeleteKey("Search");
        PlayerPrefs.DeleteKey("Swap");
        PlayerPrefs.DeleteKey("DataMap");
        PlayerPrefs.DeleteKey("CurTimeLevel");
    }

    /// <summary>
    /// Both best values are overwritten together whenever either the level or the score is higher,
    /// so the stored pair always holds values from one moment.
    /// </summary>
    private void SaveBestScore()
    {
        int bestLevel = PlayerPrefs.GetInt("BestPassLevel");
        int bestScore = PlayerPrefs.GetInt("BestScore");
        if (bestLevel < this.curLevel.level || bestScore < this.hudGame.score)
        {
            PlayerPrefs.SetInt("BestPassLevel", this.curLevel.level);
            PlayerPrefs.SetInt("BestScore", this.hudGame.score);
        }
    }

    private void ShowHUD()
    {
        // Levels are shown 1-based.
        this.hudGame.txtlevel.text = string.Empty + (this.curLevel.level + 1);
        this.hudGame.txtswap.text = string.Empty + this.hudGame.swap;
        this.hudGame.txtsearch.text = string.Empty + this.hudGame.search;
        this.hudGame.txtscore.text = string.Empty + this.hudGame.score;
    }

    /// <summary>
    /// The saved board and time are deleted first, so the next ResetNewLevel builds a fresh map
    /// with a full clock. On the last level the run ends and saved progress is cleared. Otherwise
    /// the window describes listLevel[level + 1], and UpLevel immediately switches to that level
    /// and saves it, so BtnClickNextLevel only has to rebuild the board.
    /// </summary>
    private void ShowCompletedGame()
    {
        PlayerPrefs.DeleteKey("DataMap");
        PlayerPrefs.DeleteKey("CurTimeLevel");
        bool isLastLevel = this.curLevel.level + 1 >= this.listLevel.Length;
        this.ShowAds();
        this.DeleteAllItems();
        int levelNumber = this.curLevel.level + 1;
        this.completedGame.completedWindow.SetActive(true);
        this.hudGame.hudWindow.SetActive(false);
        if (isLastLevel)
        {
            this.completedGame.txtTitle.text = "Completed Game";
            this.completedGame.txtScore.text = "Level: " + levelNumber + "   Score: " + this.hudGame.score;
            this.completedGame.txtDescription.text = "You are victory in this game! \n Great....";
            this.completedGame.btnNext.SetActive(false);
            this.SaveBestScore();
            this.DeleteKeyLatest();
        }
        else
        {
            this.completedGame.txtTitle.text = "Completed Level " + levelNumber;
            this.completedGame.txtScore.text = "Score: " + this.hudGame.score;
            this.completedGame.txtDescription.text = "Next level: " + (levelNumber + 1)
                + "\nRow: " + this.listLevel[levelNumber].row
                + "\nCollumn: " + this.listLevel[levelNumber].col
                + "\nUnlock Items: " + this.listLevel[levelNumber].unlockItem
                + "\nDirection: " + this.listLevel[levelNumber].directionType.ToString();
            this.completedGame.btnNext.SetActive(true);
            this.UpLevel();
        }
        this.isPause = true;
    }

    /// <summary>
    /// Clears the saved board and time so a replay starts the level fresh, and shows the level's
    /// settings. Setting isPause keeps Update from calling this again on the next frame.
    /// </summary>
    private void ShowFailedGame()
    {
        PlayerPrefs.DeleteKey("DataMap");
        PlayerPrefs.DeleteKey("CurTimeLevel");
        this.ShowAds();
        this.DeleteAllItems();
        int levelNumber = this.curLevel.level + 1;
        int levelIndex = this.curLevel.level;
        this.failedGame.failedWindow.SetActive(true);
        this.hudGame.hudWindow.SetActive(false);
        this.failedGame.txtTitle.text = "Failed Level " + levelNumber;
        this.failedGame.txtScore.text = "Score: " + this.hudGame.score;
        this.failedGame.txtDescription.text = "Current level: " + levelNumber
            + "\nRow: " + this.listLevel[levelIndex].row
            + "\nCollumn: " + this.listLevel[levelIndex].col
            + "\nUnlock Items: " + this.listLevel[levelIndex].unlockItem
            + "\nDirection: " + this.listLevel[levelIndex].directionType.ToString();
        this.isPause = true;
    }

    public void BtnClickPause()
    {
        this.ShowPausedGame();
    }

    /// <summary>
    /// Saves the board and the remaining time so the level can be resumed after leaving, then
    /// pauses.
    /// </summary>
    private void ShowPausedGame()
    {
        this.ShowAds();
        int levelNumber = this.curLevel.level + 1;
        this.pausedGame.pausedWindow.SetActive(true);
        this.hudGame.hudWindow.SetActive(false);
        this.pausedGame.txtlevel.text = "Level: " + levelNumber;
        this.pausedGame.txtScore.text = "Score: " + this.hudGame.score;
        this.SaveAllDataMap();
        this.isPause = true;
    }

    /// <summary>
    /// Reached when a reshuffle is needed but no swaps are left; records the best score and erases
    /// the resumable progress.
    /// </summary>
    private void ShowGameOver()
    {
        this.ShowAds();
        this.DeleteAllItems();
        int levelNumber = this.curLevel.level + 1;
        this.overGame.gameOverWindow.SetActive(true);
        this.hudGame.hudWindow.SetActive(false);
        this.overGame.txtlevel.text = "Level: " + levelNumber;
        this.overGame.txtScore.text = "Score: " + this.hudGame.score;
        this.SaveBestScore();
        this.DeleteKeyLatest();
        this.isPause = true;
    }

    public void BtnClickContinuePause()
    {
        this.isPause = false;
        this.hudGame.hudWindow.SetActive(true);
        this.pausedGame.pausedWindow.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the current level index. Because ShowFailedGame removed CurTimeLevel, the clock
    /// starts full; the score and counters are kept.
    /// </summary>
    public void BtnClickReplay()
    {
        this.isPause = false;
        this.hudGame.hudWindow.SetActive(true);
        this.failedGame.failedWindow.SetActive(false);
        this.SetCurrentLevel(this.curLevel.level);
        this.ResetNewLevel();
        Debug.Log("Call BtnClickReplay ");
    }

    /// <summary>
    /// SetCurrentLevel already ran through UpLevel when the completed window opened, so only the
    /// board is rebuilt here.
    /// </summary>
    public void BtnClickNextLevel()
    {
        this.isPause = false;
        this.hudGame.hudWindow.SetActive(true);
        this.completedGame.completedWindow.SetActive(false);
        this.ResetNewLevel();
    }

    public void BtnClickHome()
    {
        // Loads the menu scene by name.
        Application.LoadLevel("1.Menu");
    }

    /// <summary>
    /// A search spends one charge only when a joinable pair is found and blinked; when none exists,
    /// it forces a reshuffle instead and the charge is kept.
    /// </summary>
    public void ButtonClickSearch()
    {
        if (this.hudGame.search == 0)
        {
            return;
        }
        if (this.IsSearchAllItem(true))
        {
            this.hudGame.search--;
            this.ShowHUD();
        }
        else
        {
            this.ButtonClickSwap();
        }
    }

    /// <summary>
    /// Ignored while paused or when the board is empty. With no swaps left, the run ends. Otherwise
    /// all tile objects are removed, the map is shuffled and redrawn, one swap is spent, and a
    /// recheck is scheduled.
    /// </summary>
    public void ButtonClickSwap()
    {
        if (this.isPause || this.listItems.GetComponentsInChildren<ItemScript>().Length == 0)
        {
            return;
        }
        if (this.hudGame.swap == 0)
        {
            this.ShowGameOver();
            return;
        }
        this.DeleteAllItems();
        this.SwapingMap();
        this.DrawMap(true);
        this.hudGame.swap--;
        this.ShowHUD();
        this.soundGame.levelSound.clip = this.soundGame.clipLevelSwap;
        this.soundGame.levelSound.Play();
        base.StartCoroutine(this.RecheckSwap());
    }

    /// <summary>
    /// Three seconds after a reshuffle, reshuffles again if no pair can be joined yet. This repeats
    /// until a move exists, or until swaps run out and ShowGameOver ends the run.
    /// </summary>
    private IEnumerator RecheckSwap()
    {
        yield return new WaitForSeconds(TIME_RESEARCH);
        Debug.Log("Recheck swap again!");
        if (!this.IsSearchAllItem(false))
        {
            this.ButtonClickSwap();
        }
    }

    /// <summary>
    /// Removes every tile object; the map itself is left untouched.
    /// </summary>
    private void DeleteAllItems()
    {
        ItemScript[] itemScripts = this.listItems.GetComponentsInChildren<ItemScript>();
        foreach (ItemScript itemScript in itemScripts)
        {
            UnityEngine.Object.Destroy(itemScript.gameObject);
        }
    }

    /// <summary>
    /// Returns true as soon as any non-empty cell has a same-type partner that checkTwoPoint can
    /// join, scanning rows and then columns; with isShowSelection, the two tiles blink. Each tested
    /// pair overwrites pathResult as a side effect.
    /// </summary>
    private bool IsSearchAllItem(bool isShowSelection = true)
    {
        int[] searched = new int[this.curLevel.row * this.curLevel.col];
        int searchedCount = 0;
        for (int i = 0; i < this.curLevel.row; i++)
        {
            for (int j = 0; j < this.curLevel.col; j++)
            {
                int itemType = this.curLevel.map[i][j];
                if (itemType != DEFAULT_MIN && !this.CheckingItemSearched(searched, itemType))
                {
                    searched[searchedCount] = itemType;
                    searchedCount++;
                    Vector2 point = new Vector2(i, j);
                    Vector2 target = this.CheckingOneItemHasPath(point);
                    if (target.x >= 0f)
                    {
                        if (isShowSelection)
                        {
                            this.Note2ObjectSearched(itemType, point, target);
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckingItemSearched(int[] list, int item)
    {
        return false;
    }

    /// <summary>
    /// Tries every other cell of the same type in scan order and returns the first reachable one,
    /// or (-1, -1) when there is none; callers test x &gt;= 0.
    /// </summary>
    private Vector2 CheckingOneItemHasPath(Vector2 p1)
    {
        int row = (int)p1.x;
        int col = (int)p1.y;
        int itemType = this.curLevel.map[row][col];
        Vector2 result = new Vector2(-1f, -1f);
        for (int i = 0; i < this.curLevel.row; i++)
        {
            for (int j = 0; j < this.curLevel.col; j++)
            {
                if (this.curLevel.map[i][j] == itemType)
                {
                    if (i != row || j != col)
                    {
                        result = new Vector2(i, j);
                        if (this.checkTwoPoint(p1, result))
                        {
                            return result;
                        }
                    }
                }
            }
        }
        return new Vector2(-1f, -1f);
    }

    /// <summary>
    /// Finds the tile objects at the two positions by parsing each name back to its type and
    /// comparing (row, col), and starts their blink.
    /// </summary>
    private void Note2ObjectSearched(int type, Vector2 p1, Vector2 p2)
    {
        ItemScript[] itemScripts = this.listItems.GetComponentsInChildren<ItemScript>();
        foreach (ItemScript itemScript in itemScripts)
        {
            int itemType = int.Parse(itemScript.name);
            Vector2 pos = itemScript.GetPos();
            if (itemType == type)
            {
                if (p1.x == pos.x && p1.y == pos.y)
                {
                    itemScript.StartBlink();
                }
                if (p2.x == pos.x && p2.y == pos.y)
                {
                    itemScript.StartBlink();
                }
            }
        }
    }

    /// <summary>
    /// Reshuffles by swapping tiles in scan order. The first tile found is taken, then 0 to 2 cells
    /// are skipped (Random.Range(0, 5) / 2) and the next tile is taken. The tile after that
    /// triggers the swap of the first two, is itself passed over, and the search restarts. Only
    /// tile values move, so each type keeps its count.
    /// </summary>
    private void SwapingMap()
    {
        Vector2 first = new Vector2(-1f, -1f);
        Vector2 second = new Vector2(-1f, -1f);
        for (int i = 1; i < this.curLevel.row - 1; i++)
        {
            for (int j = 1; j < this.curLevel.col - 1; j++)
            {
                int value = this.curLevel.map[i][j];
                if (value >= 0)
                {
                    if (first.x == -1f)
                    {
                        first = new Vector2(i, j);
                        int skip = UnityEngine.Random.Range(0, 5);
                        j += skip / 2;
                    }
                    else if (second.x == -1f)
                    {
                        second = new Vector2(i, j);
                    }
                    else
                    {
                        value = this.curLevel.map[(int)second.x][(int)second.y];
                        this.curLevel.map[(int)second.x][(int)second.y] = this.curLevel.map[(int)first.x][(int)first.y];
                        this.curLevel.map[(int)first.x][(int)first.y] = value;
                        first = new Vector2(-1f, -1f);
                        second = new Vector2(-1f, -1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Levels with a direction compact the tiles after each match; the board is then redrawn
    /// without the spawn effect.
    /// </summary>
    private void AutoMoveDirection()
    {
        if (this.curLevel.directionType == LevelDetail.DirectionMove.None)
        {
            return;
        }
        this.DeleteAllItems();
        this.MoveDirection();
        this.DrawMap(false);
    }

    /// <summary>
    /// Each mode calls the four compaction helpers per column or per row over the interior (rows 1
    /// to row - 2, columns 1 to col - 2). Split modes use row / 2 or col / 2 as the boundary, and
    /// that middle line belongs to both halves: with a padded row of 10, BotTopToMid packs rows 1-5
    /// toward row 5 and rows 5-8 toward row 5. Higher row indices are drawn higher on screen, so
    /// BottomToTop packs toward larger rows.
    /// </summary>
    private void MoveDirection()
    {
        switch (this.curLevel.directionType)
        {
            case LevelDetail.DirectionMove.BotToTop:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemBottomToTop(1, this.curLevel.row - 2, col);
                }
                break;
            case LevelDetail.DirectionMove.TopToBot:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemTopToBottom(1, this.curLevel.row - 2, col);
                }
                break;
            case LevelDetail.DirectionMove.BotTopToMid:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemBottomToTop(1, this.curLevel.row / 2, col);
                    this.MoveItemTopToBottom(this.curLevel.row / 2, this.curLevel.row - 2, col);
                }
                break;
            case LevelDetail.DirectionMove.MidToBotTop:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemBottomToTop(this.curLevel.row / 2, this.curLevel.row - 2, col);
                    this.MoveItemTopToBottom(1, this.curLevel.row / 2, col);
                }
                break;
            case LevelDetail.DirectionMove.RightToBot_LeftToTop:
                for (int col = 1; col < this.curLevel.col / 2; col++)
                {
                    this.MoveItemBottomToTop(1, this.curLevel.row - 2, col);
                }
                for (int col = this.curLevel.col / 2; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemTopToBottom(1, this.curLevel.row - 2, col);
                }
                break;
            case LevelDetail.DirectionMove.RightToTop_LeftToBot:
                for (int col = 1; col < this.curLevel.col / 2; col++)
                {
                    this.MoveItemTopToBottom(1, this.curLevel.row - 2, col);
                }
                for (int col = this.curLevel.col / 2; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemBottomToTop(1, this.curLevel.row - 2, col);
                }
                break;
            case LevelDetail.DirectionMove.LeftToRight:
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemLeftToRight(1, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.RightToLeft:
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemRightToLeft(1, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.LeftRightToMid:
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemLeftToRight(1, this.curLevel.col / 2, row);
                    this.MoveItemRightToLeft(this.curLevel.col / 2, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.MidToLeftRight:
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemLeftToRight(this.curLevel.col / 2, this.curLevel.col - 2, row);
                    this.MoveItemRightToLeft(1, this.curLevel.col / 2, row);
                }
                break;
            case LevelDetail.DirectionMove.TopToRight_BotToLeft:
                for (int row = 1; row < this.curLevel.row / 2; row++)
                {
                    this.MoveItemRightToLeft(1, this.curLevel.col - 2, row);
                }
                for (int row = this.curLevel.row / 2; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemLeftToRight(1, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.TopToLeft_BotToRight:
                for (int row = 1; row < this.curLevel.row / 2; row++)
                {
                    this.MoveItemLeftToRight(1, this.curLevel.col - 2, row);
                }
                for (int row = this.curLevel.row / 2; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemRightToLeft(1, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.Mid_To_LeftRightBotTop:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemTopToBottom(1, this.curLevel.row / 2, col);
                    this.MoveItemBottomToTop(this.curLevel.row / 2, this.curLevel.row - 2, col);
                }
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemRightToLeft(1, this.curLevel.col / 2, row);
                    this.MoveItemLeftToRight(this.curLevel.col / 2, this.curLevel.col - 2, row);
                }
                break;
            case LevelDetail.DirectionMove.LeftRightBotTop_To_Mid:
                for (int col = 1; col < this.curLevel.col - 1; col++)
                {
                    this.MoveItemBottomToTop(1, this.curLevel.row / 2, col);
                    this.MoveItemTopToBottom(this.curLevel.row / 2, this.curLevel.row - 2, col);
                }
                for (int row = 1; row < this.curLevel.row - 1; row++)
                {
                    this.MoveItemLeftToRight(1, this.curLevel.col / 2, row);
                    this.MoveItemRightToLeft(this.curLevel.col / 2, this.curLevel.col - 2, row);
                }
                break;
        }
    }

    /// <summary>
    /// Packs the tiles between rows fromX and toX of column y toward toX, keeping their order:
    /// going down from toX, each empty cell takes the nearest tile below it. Rows 1-4 holding A,
    /// -1, B, -1 become -1, -1, A, B.
    /// </summary>
    private void MoveItemBottomToTop(int fromX, int toX, int y)
    {
        if (fromX == toX)
        {
            return;
        }
        for (int current = toX; current > fromX; current--)
        {
            int value = this.curLevel.map[current][y];
            if (value == DEFAULT_MIN)
            {
                for (int search = current - 1; search >= fromX; search--)
                {
                    int found = this.curLevel.map[search][y];
                    if (found != DEFAULT_MIN)
                    {
                        this.curLevel.map[search][y] = this.curLevel.map[current][y];
                        this.curLevel.map[current][y] = found;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of MoveItemBottomToTop: packs toward fromX by filling each empty cell, going up from
    /// fromX, with the nearest tile above it.
    /// </summary>
    private void MoveItemTopToBottom(int fromX, int toX, int y)
    {
        if (fromX == toX)
        {
            return;
        }
        for (int current = fromX; current < toX; current++)
        {
            int value = this.curLevel.map[current][y];
            if (value == DEFAULT_MIN)
            {
                for (int search = current + 1; search <= toX; search++)
                {
                    int found = this.curLevel.map[search][y];
                    if (found != DEFAULT_MIN)
                    {
                        this.curLevel.map[search][y] = this.curLevel.map[current][y];
                        this.curLevel.map[current][y] = found;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Packs row x between columns fromY and toY toward toY, using the same scheme along the row.
    /// </summary>
    private void MoveItemLeftToRight(int fromY, int toY, int x)
    {
        if (fromY == toY)
        {
            return;
        }
        for (int current = toY; current > fromY; current--)
        {
            int value = this.curLevel.map[x][current];
            if (value == DEFAULT_MIN)
            {
                for (int search = current - 1; search >= fromY; search--)
                {
                    int found = this.curLevel.map[x][search];
                    if (found != DEFAULT_MIN)
                    {
                        this.curLevel.map[x][search] = this.curLevel.map[x][current];
                        this.curLevel.map[x][current] = found;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Packs row x toward fromY, filling each empty cell with the nearest tile to its right.
    /// </summary>
    private void MoveItemRightToLeft(int fromY, int toY, int x)
    {
        if (fromY == toY)
        {
            return;
        }
        for (int current = fromY; current < toY; current++)
        {
            int value = this.curLevel.map[x][current];
            if (value == DEFAULT_MIN)
            {
                for (int search = current + 1; search <= toY; search++)
                {
                    int found = this.curLevel.map[x][search];
                    if (found != DEFAULT_MIN)
                    {
                        this.curLevel.map[x][search] = this.curLevel.map[x][current];
                        this.curLevel.map[x][current] = found;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tests whether row x is empty between two columns. With isNote, the two end cells are
    /// excluded because they hold the tiles being joined, so adjacent or equal columns leave an
    /// empty range and return true. Without isNote, both ends are included, and equal columns test
    /// that single cell.
    /// </summary>
    private bool checkLineX(int y1, int y2, int x, bool isNote = false)
    {
        if (y1 == y2 && !isNote)
        {
            return this.curLevel.map[x][y1] <= DEFAULT_MIN;
        }
        int from = Math.Min(y1, y2);
        int to = Math.Max(y1, y2);
        if (isNote)
        {
            from++;
            to--;
        }
        for (int i = from; i <= to; i++)
        {
            if (this.curLevel.map[x][i] > DEFAULT_MIN)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Column counterpart of checkLineX: tests column y between rows x1 and x2 with the same rules
    /// for the end cells.
    /// </summary>
    private bool checkLineY(int x1, int x2, int y, bool isNote = false)
    {
        if (x1 == x2 && !isNote)
        {
            return this.curLevel.map[x1][y] <= DEFAULT_MIN;
        }
        int from = Math.Min(x1, x2);
        int to = Math.Max(x1, x2);
        if (isNote)
        {
            from++;
            to--;
        }
        for (int i = from; i <= to; i++)
        {
            if (this.curLevel.map[i][y] > DEFAULT_MIN)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Looks for routes inside the rectangle spanned by the two points, ordered by column. First it
    /// tries the two L shapes with one corner; the corner must itself be empty, since the leg
    /// checks exclude it. Then it tries Z shapes turning at each column strictly between the
    /// points, with a vertical middle leg. A route found is stored as 3 or 4 points.
    /// </summary>
    private bool checkRectX(Vector2 p1, Vector2 p2)
    {
        Vector2 first = p1;
        Vector2 second = p2;
        if (p1.y > p2.y)
        {
            first = p2;
            second = p1;
        }
        if (this.curLevel.map[(int)first.x][(int)second.y] == DEFAULT_MIN && this.checkLineX((int)first.y, (int)second.y, (int)first.x, true) && this.checkLineY((int)first.x, (int)second.x, (int)second.y, true))
        {
            this.ResetPath(3, first, new Vector2(first.x, second.y), second, new Vector2(-1f, -1f));
            return true;
        }
        if (this.curLevel.map[(int)second.x][(int)first.y] == DEFAULT_MIN && this.checkLineX((int)first.y, (int)second.y, (int)second.x, true) && this.checkLineY((int)first.x, (int)second.x, (int)first.y, true))
        {
            this.ResetPath(3, first, new Vector2(second.x, first.y), second, new Vector2(-1f, -1f));
            return true;
        }
        // For column i, the route runs along first's row from first.y + 1 to i, along column i
        // between the two rows, and along second's row from i to second.y - 1.
        for (int i = (int)first.y + 1; i < (int)second.y; i++)
        {
            if (this.checkLineX((int)first.y + 1, i, (int)first.x, false) && this.checkLineY((int)first.x, (int)second.x, i, false) && this.checkLineX((int)second.y - 1, i, (int)second.x, false))
            {
                this.ResetPath(4, first, new Vector2(first.x, i), new Vector2(second.x, i), second);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same search as checkRectX, but with the points ordered by row and the Z shapes turning at
    /// each row strictly between them, so the middle leg runs horizontally.
    /// </summary>
    private bool checkRectY(Vector2 p1, Vector2 p2)
    {
        Vector2 first = p1;
        Vector2 second = p2;
        if (p1.x > p2.x)
        {
            first = p2;
            second = p1;
        }
        if (this.curLevel.map[(int)first.x][(int)second.y] == DEFAULT_MIN && this.checkLineX((int)first.y, (int)second.y, (int)first.x, true) && this.checkLineY((int)first.x, (int)second.x, (int)second.y, true))
        {
            this.ResetPath(3, first, new Vector2(first.x, second.y), second, new Vector2(-1f, -1f));
            return true;
        }
        if (this.curLevel.map[(int)second.x][(int)first.y] == DEFAULT_MIN && this.checkLineX((int)first.y, (int)second.y, (int)second.x, true) && this.checkLineY((int)first.x, (int)second.x, (int)first.y, true))
        {
            this.ResetPath(3, first, new Vector2(second.x, first.y), second, new Vector2(-1f, -1f));
            return true;
        }
        for (int i = (int)first.x + 1; i < (int)second.x; i++)
        {
            if (this.checkLineY((int)first.x + 1, i, (int)first.y, false) && this.checkLineX((int)first.y, (int)second.y, i, false) && this.checkLineY((int)second.x - 1, i, (int)second.y, false))
            {
                this.ResetPath(4, first, new Vector2(i, first.y), new Vector2(i, second.y), second);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks for a U-shaped route that leaves both tiles toward higher columns, runs along a column
    /// beyond both and comes back. Columns are tried from one past the larger column outward, and
    /// the first column where either corner holds a tile ends the search. The border column col - 1
    /// is always empty, so tiles can still meet around the outside.
    /// </summary>
    private bool checkMoreRight(Vector2 p1, Vector2 p2)
    {
        int edge = (int)p1.y;
        if (p1.y < p2.y)
        {
            edge = (int)p2.y;
        }
        for (int i = edge + 1; i < this.curLevel.col; i++)
        {
            Vector2 corner1 = new Vector2(p1.x, i);
            Vector2 corner2 = new Vector2(p2.x, i);
            if (this.curLevel.map[(int)corner1.x][(int)corner1.y] != DEFAULT_MIN || this.curLevel.map[(int)corner2.x][(int)corner2.y] != DEFAULT_MIN)
            {
                return false;
            }
            // Each leg starts one column past its tile's own cell and includes the corner cell.
            bool firstLine = this.checkLineX((int)p1.y + 1, (int)corner1.y, (int)corner1.x, false);
            bool middleLine = this.checkLineY((int)corner1.x, (int)corner2.x, (int)corner2.y, false);
            bool lastLine = this.checkLineX((int)p2.y + 1, (int)corner2.y, (int)corner2.x, false);
            if (firstLine && middleLine && lastLine)
            {
                this.ResetPath(4, p1, corner1, corner2, p2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of checkMoreRight toward lower columns; the loop bound of -1 makes the border column
    /// 0 the last one tried.
    /// </summary>
    private bool checkMoreLeft(Vector2 p1, Vector2 p2)
    {
        int edge = (int)p1.y;
        if (p1.y > p2.y)
        {
            edge = (int)p2.y;
        }
        for (int i = edge - 1; i > DEFAULT_MIN; i--)
        {
            Vector2 corner1 = new Vector2(p1.x, i);
            Vector2 corner2 = new Vector2(p2.x, i);
            if (this.curLevel.map[(int)corner1.x][(int)corner1.y] != DEFAULT_MIN || this.curLevel.map[(int)corner2.x][(int)corner2.y] != DEFAULT_MIN)
            {
                return false;
            }
            bool firstLine = this.checkLineX((int)p1.y - 1, (int)corner1.y, (int)corner1.x, false);
            bool middleLine = this.checkLineY((int)corner1.x, (int)corner2.x, (int)corner2.y, false);
            bool lastLine = this.checkLineX((int)p2.y - 1, (int)corner2.y, (int)corner2.x, false);
            if (firstLine && middleLine && lastLine)
            {
                this.ResetPath(4, p1, corner1, corner2, p2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same U-shaped search toward lower row indices, ending at row 0.
    /// </summary>
    private bool checkMoreBottom(Vector2 p1, Vector2 p2)
    {
        int edge = (int)p1.x;
        if (p1.x > p2.x)
        {
            edge = (int)p2.x;
        }
        for (int i = edge - 1; i > DEFAULT_MIN; i--)
        {
            Vector2 corner1 = new Vector2(i, p1.y);
            Vector2 corner2 = new Vector2(i, p2.y);
            if (this.curLevel.map[(int)corner1.x][(int)corner1.y] != DEFAULT_MIN || this.curLevel.map[(int)corner2.x][(int)corner2.y] != DEFAULT_MIN)
            {
                return false;
            }
            bool firstLine = this.checkLineY((int)p1.x - 1, (int)corner1.x, (int)corner1.y, false);
            bool middleLine = this.checkLineX((int)corner1.y, (int)corner2.y, (int)corner2.x, false);
            bool lastLine = this.checkLineY((int)p2.x - 1, (int)corner2.x, (int)corner2.y, false);
            if (firstLine && middleLine && lastLine)
            {
                this.ResetPath(4, p1, corner1, corner2, p2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same U-shaped search toward higher row indices, ending at row row - 1.
    /// </summary>
    private bool checkMoreTop(Vector2 p1, Vector2 p2)
    {
        int edge = (int)p1.x;
        if (p1.x < p2.x)
        {
            edge = (int)p2.x;
        }
        for (int i = edge + 1; i < this.curLevel.row; i++)
        {
            Vector2 corner1 = new Vector2(i, p1.y);
            Vector2 corner2 = new Vector2(i, p2.y);
            if (this.curLevel.map[(int)corner1.x][(int)corner1.y] != DEFAULT_MIN || this.curLevel.map[(int)corner2.x][(int)corner2.y] != DEFAULT_MIN)
            {
                return false;
            }
            bool firstLine = this.checkLineY((int)p1.x + 1, (int)corner1.x, (int)corner1.y, false);
            bool middleLine = this.checkLineX((int)corner1.y, (int)corner2.y, (int)corner2.x, false);
            bool lastLine = this.checkLineY((int)p2.x + 1, (int)corner2.x, (int)corner2.y, false);
            if (firstLine && middleLine && lastLine)
            {
                this.ResetPath(4, p1, corner1, corner2, p2);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Decides whether two cells can be joined by at most three straight segments through empty
    /// cells, trying the cheapest shapes first: neighbours, then a clear straight line, then L and
    /// Z shapes inside the rectangle, then U shapes around it. The first route found stores its
    /// corners in pathResult. Tile types are not compared here; callers do that.
    /// </summary>
    private bool checkTwoPoint(Vector2 p1, Vector2 p2)
    {
        if (p1.x == p2.x && p1.y == p2.y)
        {
            return false;
        }
        Vector2 none = new Vector2(-1f, -1f);
        if (p1.x == p2.x && (p1.y == p2.y + 1f || p2.y == p1.y + 1f))
        {
            this.ResetPath(2, p1, p2, none, none);
            return true;
        }
        if (p1.y == p2.y && (p1.x == p2.x + 1f || p2.x == p1.x + 1f))
        {
            this.ResetPath(2, p1, p2, none, none);
            return true;
        }
        // With isNote, the two tiles' own cells are skipped, so only the cells between them must
        // be empty.
        if (p1.x == p2.x && this.checkLineX((int)p1.y, (int)p2.y, (int)p1.x, true))
        {
            this.ResetPath(2, p1, p2, none, none);
            return true;
        }
        if (p1.y == p2.y && this.checkLineY((int)p1.x, (int)p2.x, (int)p1.y, true))
        {
            this.ResetPath(2, p1, p2, none, none);
            return true;
        }
        if (this.checkRectX(p1, p2))
        {
            return true;
        }
        if (this.checkRectY(p1, p2))
        {
            return true;
        }
        // U shapes are tried only after every route inside the rectangle fails, in the order lower
        // columns, higher columns, higher rows, lower rows.
        if (this.checkMoreLeft(p1, p2))
        {
            return true;
        }
        if (this.checkMoreRight(p1, p2))
        {
            return true;
        }
        if (this.checkMoreTop(p1, p2))
        {
            return true;
        }
        if (this.checkMoreBottom(p1, p2))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds pathResult from the first num points; any count other than 2 to 4 leaves it null.
    /// </summary>
    private void ResetPath(int num, Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        this.pathResult = new Vector2[num];
        switch (num)
        {
            case 2:
                this.pathResult[0] = p1;
                this.pathResult[1] = p2;
                break;
            case 3:
                this.pathResult[0] = p1;
                this.pathResult[1] = p2;
                this.pathResult[2] = p3;
                break;
            case 4:
                this.pathResult[0] = p1;
                this.pathResult[1] = p2;
                this.pathResult[2] = p3;
                this.pathResult[3] = p4;
                break;
            default:
                this.pathResult = null;
                break;
        }
    }

    /// <summary>
    /// Draws each segment of pathResult from the same origin as DrawMap: a dot at both ends and a
    /// bar centred between them. The bar's long side is the segment length in cells times the cell
    /// size plus 10, so 3 cells of 80 give 250. Everything is removed after 0.3 seconds.
    /// </summary>
    private void ShowPath()
    {
        if (this.pathResult != null)
        {
            int startX = (int)(-(this.CellWidth * ((this.curLevel.col - 1) / 2f)));
            int startY = (int)(-(this.CellHeight * (this.curLevel.row / 2f)));
            if (this.curLevel.level < 5)
            {
                startY += (5 - this.curLevel.level) * 10;
            }
            float width = this.CellWidth;
            float height = this.CellHeight;
            // A route of n points has n - 1 segments, and each gets its own dot pair and bar, so
            // inner corners receive two dots.
            for (int i = 0; i < this.pathResult.Length - 1; i++)
            {
                Vector3 from = new Vector3(startX + this.pathResult[i].y * this.CellWidth, startY + this.pathResult[i].x * this.CellHeight);
                Vector3 to = new Vector3(startX + this.pathResult[i + 1].y * this.CellWidth, startY + this.pathResult[i + 1].x * this.CellHeight);
                GameObject startPoint = UnityEngine.Object.Instantiate(this.pointPrefab, base.transform.position, Quaternion.identity) as GameObject;
                startPoint.transform.parent = this.listItems.transform;
                startPoint.transform.localPosition = from;
                UISprite sprite = startPoint.GetComponent<UISprite>();
                sprite.MakePixelPerfect();
                sprite.width = (int)width / 10;
                sprite.height = (int)height / 10;
                sprite.CalculateBounds();
                GameObject endPoint = UnityEngine.Object.Instantiate(this.pointPrefab, base.transform.position, Quaternion.identity) as GameObject;
                endPoint.transform.parent = this.listItems.transform;
                endPoint.transform.localPosition = to;
                sprite = endPoint.GetComponent<UISprite>();
                sprite.MakePixelPerfect();
                sprite.width = (int)(width / 10f);
                sprite.height = (int)(height / 8f);
                sprite.CalculateBounds();
                GameObject line = UnityEngine.Object.Instantiate(this.pathPrefab, base.transform.position, Quaternion.identity) as GameObject;
                line.transform.parent = this.listItems.transform;
                sprite = line.GetComponent<UISprite>();
                line.transform.localPosition = (from + to) / 2f;
                sprite.MakePixelPerfect();
                // Equal columns mean a vertical segment, so the length goes into the height.
                if (this.pathResult[i].y == this.pathResult[i + 1].y)
                {
                    sprite.width = (int)(width / 12f);
                    sprite.height = (int)(height * Math.Abs((int)(this.pathResult[i].x - this.pathResult[i + 1].x))) + 10;
                }
                else
                {
                    sprite.width = (int)(width * Math.Abs((int)(this.pathResult[i].y - this.pathResult[i + 1].y))) + 10;
                    sprite.height = (int)(height / 10f);
                }
                sprite.CalculateBounds();
                UnityEngine.Object.Destroy(line, 0.3f);
                UnityEngine.Object.Destroy(startPoint, 0.3f);
                UnityEngine.Object.Destroy(endPoint, 0.3f);
            }
            return;
        }
        Debug.Log("Path Null");
    }

    private void PlayActionSound(AudioClip clip)
    {
        this.soundGame.actionSound.clip = clip;
        this.soundGame.actionSound.Play();
    }

    private void PlayLevelSound(AudioClip clip)
    {
        this.soundGame.levelSound.clip = clip;
        this.soundGame.levelSound.Play();
    }

    /// <summary>
    /// Starts at most one ad sequence at a time.
    /// </summary>
    private void ShowAds()
    {
        if (this.isLoadingAds)
        {
            return;
        }
        base.StartCoroutine(this.LoadAdsForGame());
    }

    /// <summary>
    /// Shows an ad, loads the next one after 2 seconds and frees the flag 4 seconds later, so
    /// ShowAds calls within those 6 seconds do nothing.
    /// </summary>
    private IEnumerator LoadAdsForGame()
    {
        this.isLoadingAds = true;
        StartAppWrapper.showAd();
        yield return new WaitForSeconds(2f);
        StartAppWrapper.loadAd();
        yield return new WaitForSeconds(4f);
        this.isLoadingAds = false;
    }
}
