/*
 * Runs one session of the luggage-sorting game. It keeps a list of bags indexed by belt slot and
 * judges the bag in slot 5 against each clean or dirty press. A run ends on a wrong press or when
 * the meter empties. A correct press moves the bags along, puts a pooled or new bag into slot 0,
 * refills the meter and may raise the level, which reloads the spawn odds and drain time from
 * Settings. Start fills the belt once, while StartGame resets the score, meter and revive state
 * for each run. GameOver either offers one rewarded-ad revive per run or shows the game over
 * screen, which also writes the play statistics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class scr_GameState : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; the pause and revive screens reach the game through it.
    /// </summary>
    public static scr_GameState m_instance;

    public scrObj_GameState_Settings Settings;

    /// <summary>
    /// Time.time of the first press in a run. 0 means no press yet: CheckLuggage starts timing on
    /// it and GameOver resets it.
    /// </summary>
    private float timeStartedPlaying;

    /// <summary>
    /// Belt positions by index. Slots 0 to 5 lead to the scanner, and slot 5 holds the bag to
    /// judge. Slot 6 takes clean bags and slot 7 dirty bags leaving slot 5. Slots 8 and 9 lie two
    /// slots past 6 and 7.
    /// </summary>
    public Transform[] LuggageSlots;
    /// <summary>
    /// Parallel to LuggageSlots: entry i is the bag in slot i, or null. FillSlots adds one entry
    /// per slot, so the indexes match the slot array.
    /// </summary>
    public List<GameObject> Luggage = new List<GameObject>(4);

    public GameObject LuggageHolder;
    public GameObject LuggageObject;
    /// <summary>
    /// Bags waiting for reuse. SpawnNewBag takes from the front and only instantiates a bag when
    /// this list is empty.
    /// </summary>
    public List<GameObject> ReadyBags = new List<GameObject>();

    public GameObject PlayerCharacter;
    public GameObject badButton;
    public GameObject goodButton;

    public bool bGameStarted = false;
    public GameObject backgroundVideo;

    public int CurrentScore = 0;
    public Text CurrentScoreText;
    public GameObject GameOverCanvas;
    public GameObject ReviveCanvas;

    private int scoreToIncreaseLevel;
    private int currentLevel = 1;
    private int levelIncreaseModifier;
    private float badBagSpawnProbability;
    private float progressSliderDecreaseTime;
    public GameObject GameStartedObjets;
    public GameObject ProgressMeter;
    private int maxBadBagsInRow;
    private int maxGoodBagsInRow;

    /// <summary>
    /// Score above which the meter drains. Update only drains while CurrentScore is greater than
    /// this, so both a new run and a revive hold the meter until the next correct press.
    /// </summary>
    private int currentScoreCheck = 0;
    /// <summary>
    /// Set when the revive screen is offered, so GameOver offers it at most once per run; StartGame
    /// clears it.
    /// </summary>
    private bool bHadReviveChance = false;

    public GameObject m_pauseCanvas;
    /// <summary>
    /// Meter gain per correct press, overwritten from Settings in UpdateSettings.
    /// </summary>
    private float sliderIncreaseAmount = 0.1f;
    /// <summary>
    /// Meter fill from 0 to 1; reaching 0 ends the run.
    /// </summary>
    private float progressMeterAmount = 1;
    private bool m_isGamePaused = false;
    /// <summary>
    /// Lengths of the current streak of clean (goods) or dirty (bads) bags spawned. Raising one
    /// resets the other, and IsLuggageClean reads them to cap streaks.
    /// </summary>
    int m_currentGoods = 0;
    int m_currentBads = 0;

    [Header("Animators")]
    public Animator m_tapIndicatorsAnim;
    public Animator LeftBeltAnim;
    public Animator RightBeltAnim;
    public Animator m_pauseBtnAnim;

    private bool m_isTrackingTimeAfterRevive = false;
    private float m_timePlayedAfterRevive = 0;
    public bool m_IsTrackingTimeAfterRevive
    {
        get
        {
            return m_isTrackingTimeAfterRevive;
        }
        set
        {
            // if tracking was just turned on
            // reset count
            if(value)
            {
                m_timePlayedAfterRevive = 0;
            }
            // save new value
            m_isTrackingTimeAfterRevive = value;
        }
    }

	private void Awake()
	{
		m_instance = this;
        // The background video player draws onto the main camera found when this object wakes.
        backgroundVideo.GetComponent<UnityEngine.Video.VideoPlayer>().targetCamera = Camera.main;
	}

	private void Start()
    {
        currentLevel = 1;
        UpdateSettings();
        UpdateParameters();
        progressMeterAmount = 1;
        // FillSlots runs after UpdateSettings and UpdateParameters, so the first bags use the
        // Settings streak limits and level 1's bad-bag probability.
        FillSlots();
    }

    /// <summary>
    /// Places the starting bags. Slots 6 and 7 stay empty. Slots 0 to 5 get scanned bags stored in
    /// Luggage. Slots 8 and 9 get unscanned bags that go only into ReadyBags, so the pool starts
    /// with them.
    /// </summary>
    private void FillSlots()
    {
        for (int i = 0; i < LuggageSlots.Length; i++)
        {
            // Grows Luggage by one before any write, so Luggage[i] is a valid index for this slot.
            Luggage.Add(null);
            if (i != 6 && i != 7)
            {
                var newBag = Instantiate(LuggageObject);
                newBag.transform.SetParent(LuggageHolder.transform, false);
                newBag.transform.position = LuggageSlots[i].transform.position;

                newBag.GetComponent<scr_Luggage>().Initialize(IsLuggageClean());

                if (i != 8 && i != 9)
                {
                    Luggage[i] = newBag;
                }

                // Only bags on the scanner belt update the streak counters that IsLuggageClean
                // reads for the next bag.
                if (i <= 5)
                {
                    if(newBag.GetComponent<scr_Luggage>().bIsClean)
                    {
                        m_currentGoods++;
                        m_currentBads = 0;
                    }
                    else
                    {
                        m_currentBads++;
                        m_currentGoods = 0;
                    }

                    newBag.GetComponent<scr_Luggage>().bIsBeingScanned = true;
                }
                else
                {
                    newBag.GetComponent<scr_Luggage>().bIsBeingScanned = false;
                    ReadyBags.Add(newBag);
                }
            }
        }
    }

    /// <summary>
    /// Copies per-run tuning from the Settings asset; level-dependent values come from
    /// UpdateParameters instead.
    /// </summary>
    void UpdateSettings()
    {
        levelIncreaseModifier = Settings.levelIncreaseModifier;
        sliderIncreaseAmount = Settings.sliderIncreaseAmount;
        maxGoodBagsInRow = Settings.maxGoodBagsInRow;
        maxBadBagsInRow = Settings.maxBadBagsInRow;

    }

    /// <summary>
    /// Each frame, shows the gameplay objects only while a run is on, drains the meter once a press
    /// has been scored, and picks the tap hint from the colour of the bag in slot 5.
    /// </summary>
    void Update()
    {
        GameStartedObjets.SetActive(bGameStarted);
        if (bGameStarted)
        {
            // Example: at the start of a run CurrentScore and currentScoreCheck are both 0, so the
            // meter holds and the hint shows which side to tap. After the first correct press the
            // score is 1, the meter drains and the hint hides.
            if(CurrentScore > currentScoreCheck && !m_isGamePaused)
            {
                DecreaseSlider();

                // The hint only plays when slot 5 holds a bag.
                if(Luggage[5])
                {
                    if(Luggage[5].GetComponent<scr_Luggage>().bIsClean)
                    {
                        m_tapIndicatorsAnim.Play("GreenTapHide");
                    }
                    else
                    {
                        m_tapIndicatorsAnim.Play("RedTapHide");
                    }
                }
            }
            else
            {
                if(Luggage[5])
                {
                    if(Luggage[5].GetComponent<scr_Luggage>().bIsClean)
                    {
                        m_tapIndicatorsAnim.Play("TapGreenSide");
                    }
                    else
                    {
                        m_tapIndicatorsAnim.Play("TapRedSide");
                    }
                }
            }

            if(m_isTrackingTimeAfterRevive)
            {
                // Accumulates only after a revive, because the setter zeroes the count when
                // tracking is switched on; SpawnGameOver saves it.
                m_timePlayedAfterRevive += Time.deltaTime;
            }
        }
        else
        {
            m_tapIndicatorsAnim.Play("HIDE");
        }

        // Runs even outside a run, so the display follows meter resets made by StartGame or
        // Revive.
        UpdateMeterDisplay();
    }

    /// <summary>
    /// Resets the per-run state and starts play; the main menu's PlayGame calls it.
    /// </summary>
    public void StartGame()
    {
        m_pauseBtnAnim.Play("MoveIn");

        bHadReviveChance = false;
        m_IsTrackingTimeAfterRevive = false;
        currentScoreCheck = 0;
        timeStartedPlaying = 0;
        PlayerCharacter = GameObject.FindGameObjectWithTag("Player");
        progressMeterAmount = 1;
        CurrentScore = 0;
        if(LuggageSlots[2].transform.childCount > 0)
        {
            Destroy(LuggageSlots[2].gameObject.transform.GetChild(0).gameObject);
        }
        // The first level-up threshold is one modifier above the reset score, e.g. with a modifier
        // of 10, level 2 starts at score 10.
        scoreToIncreaseLevel = CurrentScore + levelIncreaseModifier;
        currentLevel = 1;
        // Restores level 1's spawn odds and drain time before play begins.
        UpdateParameters();
        bGameStarted = true;
        UpdateCurrentScoreText();

        // Records the character chosen by the saved SelectedIndex as the one played.
        scr_PlayerPref_Manager.m_instance.SaveAlienPlayedAs(CharacterDatabase.m_instance.characters[PlayerPrefs.GetInt("SelectedIndex")].characterID);

        scr_AudioManager.m_instance.PlayBGM(scr_AudioManager.m_instance.m_gameplayBGM);
    }

    void DecreaseSlider()
    {
        // Drains a full meter in progressSliderDecreaseTime seconds. With 5 seconds, a 60 fps
        // frame of about 0.0167 s removes about 0.0033.
        progressMeterAmount -= Time.deltaTime / progressSliderDecreaseTime;
        if(progressMeterAmount <= 0)
        {
            // GameOver clears bGameStarted, so Update stops calling this once the meter hits 0.
            GameOver();
        }
    }

    void UpdateMeterDisplay()
    {
        // Drawn as 14 segments: a fill of 0.5 lights 7, and 0.96 gives 13.44, which rounds to 13.
        // Children past the 14th are never lit.
        int litSegments = Mathf.RoundToInt(14 * progressMeterAmount);
        for (int i = 0; i < ProgressMeter.transform.childCount; i++)
        {
            if (i < litSegments)
                ProgressMeter.transform.GetChild(i).gameObject.SetActive(true);
            else
                ProgressMeter.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles one press: true means the player calls the slot 5 bag clean, false means dirty.
    /// Presses are ignored outside a run or while paused.
    /// </summary>
    public void CheckLuggage(bool bCleanCheck)
    {
        if(bGameStarted && !m_isGamePaused)
        {
            scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_checkLuggage);

            // 0 marks that this run has no press yet, so the play timer starts at the first press
            // rather than at StartGame.
            if(timeStartedPlaying == 0)
            {
                timeStartedPlaying = Time.time;
            }

            PlayAnimation((bCleanCheck ? "GOOD" : "BAD"));
            // Reads slot 5 without a null check, so a bag must sit there whenever presses are
            // accepted.
            if (Luggage[5].GetComponent<scr_Luggage>().bIsClean == bCleanCheck)
            {
                CorrectInput(bCleanCheck);
            }
            else
            {
                if(bCleanCheck)
                {
                    // Only wrong clean presses feed this statistic.
                    scr_PlayerPref_Manager.m_instance.SaveTotalLossesWithGreenPress(scr_PlayerPref_Manager.m_instance.LoadTotalLossesWithGreenPress() + 1);
                }

                GameOver();
            }
        }
    }

    void PlayAnimation(string input)
    {
        // Builds the character's state name from the input, giving GOOD PRESS or BAD PRESS. Any
        // input other than BAD animates the good button.
        PlayerCharacter.GetComponent<Animator>().Play(input + " PRESS");
        if (input == "BAD")
        {
            badButton.GetComponent<Animator>().Play("PRESS");
        }
        else
        {
            goodButton.GetComponent<Animator>().Play("PRESS");
        }
    }

    void CorrectInput(bool isClean)
    {
        scr_PlayerPref_Manager.m_instance.SaveTotalInspections(scr_PlayerPref_Manager.m_instance.LoadTotalInspections() + 1);

        // The belt must move before SpawnNewBag: shifting empties Luggage[0], which the new bag
        // then takes.
        MoveBelt();
        CurrentScore += 1;
        UpdateCurrentScoreText();
        SpawnNewBag();

        // The refill is capped at 1: with an increase of 0.1, a meter at 0.95 goes to 1, not 1.05.
        progressMeterAmount += sliderIncreaseAmount;
        if (progressMeterAmount > 1)
        {
            progressMeterAmount = 1;
        }

        // The threshold rises by the modifier each level, so a modifier of 10 gives level-ups at
        // 10, 20 and 30. The exact equality works because the score rises one point at a time.
        if (CheckForNextLevel())
        {
            currentLevel++;
            scoreToIncreaseLevel += levelIncreaseModifier;
            UpdateParameters();
        }
    }

    /// <summary>
    /// Shifts each tracked bag one step, walking from the last slot down so every bag moves into a
    /// slot its occupant has already left. Walking upward would move a bag twice in one press.
    /// </summary>
    void MoveBelt()
    {
        LeftBeltAnim.Play("BeltMovingAnimation");
        RightBeltAnim.Play("BeltMovingAnimation");

        for (int i = LuggageSlots.Length - 1; i >= 0; i--)
        {
            if (Luggage[i] != null)
            {
                scr_Luggage bag = Luggage[i].GetComponent<scr_Luggage>();

                if (i == 9 || i == 8)
                {
                    Luggage[i] = null;
                }
                else if(i == 7 || i == 6)
                {
                    ReadyBags.Add(Luggage[i]);
                    bag.targetPos = LuggageSlots[i + 2];
                    bag.bMoveToTarget = true;
                    bag.bIsBeingScanned = false;
                    Luggage[i] = null;
                }
                else if(i == 5)
                {
                    if(bag.bIsClean)
                    {
                        Luggage[6] = Luggage[i];
                        bag.targetPos = LuggageSlots[6];
                    }
                    else
                    {
                        Luggage[7] = Luggage[i];
                        bag.targetPos = LuggageSlots[7];
                    }
                    bag.bMoveToTarget = true;
                    bag.bIsBeingScanned = false;
                    Luggage[i] = null;
                }
                else if (i < 5)
                {
                    bag.targetPos = LuggageSlots[i + 1];
                    bag.bMoveToTarget = true;
                    Luggage[i + 1] = Luggage[i];
                    bag.bIsBeingScanned = true;
                    Luggage[i] = null;
                }
            }
        }
    }

    /// <summary>
    /// Puts a bag at slot 0, reusing the oldest pooled bag when there is one and instantiating one
    /// otherwise. The bag is placed at once, not slid.
    /// </summary>
    void SpawnNewBag()
    {
        GameObject newBag = null;
        if (ReadyBags.Count <= 0)
        {
            Debug.Log("spawning new bag");
            newBag = Instantiate(LuggageObject);
            newBag.transform.SetParent(LuggageHolder.transform, false);
        }
        else
        {
            newBag = ReadyBags[0];
            ReadyBags.RemoveAt(0);
        }

        newBag.transform.position = LuggageSlots[0].transform.position;
        Luggage[0] = newBag;
        // Initialize re-rolls whether a reused bag is clean and picks a fresh item sprite.
        newBag.GetComponent<scr_Luggage>().Initialize(IsLuggageClean());
        newBag.GetComponent<scr_Luggage>().bMoveToTarget = false;
        // Clearing the target keeps a reused bag from sliding back toward slot 8 or 9.
        newBag.GetComponent<scr_Luggage>().targetPos = null;

        // Same streak bookkeeping as FillSlots: clean, clean, dirty leaves goods at 0 and bads at
        // 1.
        if(newBag.GetComponent<scr_Luggage>().bIsClean)
        {
            m_currentGoods++;
            m_currentBads = 0;
        }
        else
        {
            m_currentBads++;
            m_currentGoods = 0;

        }
    }

    /// <summary>
    /// Flips pause; pausing also opens a pause screen, whose Resume button calls this again and
    /// then closes itself.
    /// </summary>
    public void TogglePauase()
    {
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_uiSelect);
        m_isGamePaused = !m_isGamePaused;
        if(m_isGamePaused)
        {
            m_pauseBtnAnim.Play("MoveOut");
            Instantiate(m_pauseCanvas, this.transform.position, this.transform.rotation);
        }
        else
        {
            m_pauseBtnAnim.Play("MoveIn");
        }
    }

    bool CheckForNextLevel()
    {
        return (CurrentScore == scoreToIncreaseLevel);
    }

    void UpdateParameters()
    {
        // Level n reads entry n - 1. Past the last entry the old values stay, so with three
        // entries, level 4 onward keeps level 3's odds and drain time.
        if (currentLevel - 1 < Settings.levelSettings.Length)
        {
            badBagSpawnProbability = Settings.levelSettings[currentLevel - 1].badBagSpawnProbablity;
            progressSliderDecreaseTime = Settings.levelSettings[currentLevel - 1].progressSliderDecreaseTime;
        }
    }

    /// <summary>
    /// Streak caps come first: with maxBadBagsInRow at 3, three dirty bags in a row force the next
    /// bag clean. Otherwise a draw at or below badBagSpawnProbability gives a dirty bag, so 0.3
    /// makes about 30% dirty.
    /// </summary>
    bool IsLuggageClean()
    {
        // play it fair, spawn a luggage bag if the last few bags equal the force spawn number
        if (m_currentBads >= maxBadBagsInRow)
            return true;
        else if (m_currentGoods >= maxGoodBagsInRow)
            return false;

        // play the probability game
        if (Random.Range(0.0f, 1.0f) <= badBagSpawnProbability)
            return false;
        else
            return true;
    }

    void UpdateCurrentScoreText()
    {
        CurrentScoreText.text = CurrentScore.ToString();
    }

    /// <summary>
    /// Ends the run: saves the time since the first press, plays the death animation and sound,
    /// then offers the revive screen or the game over screen.
    /// </summary>
    void GameOver()
    {
        scr_PlayerPref_Manager.m_instance.SaveTotalTimePlayed(Time.time - timeStartedPlaying);
        // Zeroed so that a revived run restarts timing at its next press.
        timeStartedPlaying = 0;

        PlayerCharacter.GetComponent<Animator>().Play("DEATH");
        scr_AudioManager.m_instance.PlaySFX(scr_AudioManager.m_instance.m_deathZap);
        // The revive is offered once per run, only when a rewarded video is ready and the score is
        // above 20: 21 qualifies, 20 does not.
        if(CurrentScore > 20 && !bHadReviveChance && Advertisement.IsReady("rewardedVideo"))
        {
            bHadReviveChance = true;
            var ReviveCanvasInstantiated = Instantiate(ReviveCanvas, this.transform.position, this.transform.rotation);
            ReviveCanvasInstantiated.GetComponent<scr_Revive>().Initialize(CurrentScore); 
        }
        else
        {
            SpawnGameOver();
        }
        // Clearing this stops input and meter drain while either screen is up.
        bGameStarted = false;
    }

    /// <summary>
    /// The revive screen calls this after a finished ad. Play resumes with the score and belt kept
    /// and a full meter, which holds until the next correct press because currentScoreCheck now
    /// equals the score.
    /// </summary>
    public void Revive()
    {
        PlayerCharacter.GetComponent<Animator>().Play("IDLE");
        bGameStarted = true;
        currentScoreCheck = CurrentScore;
        progressMeterAmount = 1;
        m_IsTrackingTimeAfterRevive = true;
    }

    /// <summary>
    /// Shows the game over screen and writes the end-of-run statistics. GameOver reaches it
    /// directly, and the revive screen reaches it when its countdown runs out.
    /// </summary>
    public void SpawnGameOver()
    {
        GameObject tempGameOverCanvas = Instantiate(GameOverCanvas, this.transform.position, this.transform.rotation);
        CheckForNewBestScore();
        tempGameOverCanvas.GetComponent<scr_GameOver>().Initialize(CurrentScore);

        // Compares with the previous game over's saved exact score before overwriting it, so the
        // back-to-back flag needs the same score in two consecutive game overs.
        if (CurrentScore == scr_PlayerPref_Manager.m_instance.LoadExactScore())
        {
            if (CurrentScore == 237)
            {
                scr_PlayerPref_Manager.m_instance.SaveBackToBackScore237(1);
            }
        }
        scr_PlayerPref_Manager.m_instance.SaveExactScore(CurrentScore);

        scr_PlayerPref_Manager.m_instance.SaveTimesGameOver(scr_PlayerPref_Manager.m_instance.LoadTimesGameOver() + 1);

        // The thresholds overlap: a score of 160 increments both the 100 and the 150 counters.
        if (CurrentScore >= 100)
        {
            scr_PlayerPref_Manager.m_instance.SaveNumberTimes100(scr_PlayerPref_Manager.m_instance.LoadNumberTimes100() + 1);
        }

        if (CurrentScore >= 150)
        {
            scr_PlayerPref_Manager.m_instance.SaveNumberTimes150(scr_PlayerPref_Manager.m_instance.LoadNumberTimes150() + 1);
        }

        if (CurrentScore == 27)
        {
            scr_PlayerPref_Manager.m_instance.SaveNumberTimes27(scr_PlayerPref_Manager.m_instance.LoadNumberTimes27() + 1);
        }

        // save time played after revive if player used a revive
        if(m_timePlayedAfterRevive != 0)
        {
            scr_PlayerPref_Manager.m_instance.SaveTimePlayedAfterRevive(m_timePlayedAfterRevive); 
            // Unlock checks run only after a revived run, once its time is saved.
            CharacterDatabase.m_instance.CheckForNewCharacterUnlocks();
            // Reset so a later run without a revive does not save this time again.
            m_timePlayedAfterRevive = 0;
        }
    }

    /// <summary>
    /// A new best also increments both new-best counters.
    /// </summary>
    void CheckForNewBestScore()
    {
        if(CurrentScore > scr_PlayerPref_Manager.m_instance.LoadBestScore())
        {
            scr_PlayerPref_Manager.m_instance.SaveBestScore(CurrentScore);

            scr_PlayerPref_Manager.m_instance.SaveNumberOfNewBestScores(scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScores() + 1);
            scr_PlayerPref_Manager.m_instance.SaveNumberOfNewBestScoresInOneDay(scr_PlayerPref_Manager.m_instance.LoadNumberOfNewBestScoresInOneDay() + 1);
        }
    }

    public bool GetIsPaused()
    {
        return m_isGamePaused;
    }

    /// <summary>
    /// Sets pause directly, without the sound, button animation or pause screen that TogglePauase
    /// adds.
    /// </summary>
    public void SetGameIsPaused(bool isGamePaused)
    {
        m_isGamePaused = isGamePaused;
    }
}
