/*
 * Drives the screens from launch through a run to its end. A main panel button clears the pool,
 * sets Manager's mode, resets DataManager and Player in that order, and then starts the run by
 * setting isGameRun. During a run, per-frame calls update the distance or the clock, items start
 * HUD countdowns whose end callbacks switch power-ups off, and Player's mission checks tick slots
 * off. Player.EndRun calls the end panel for the mode, which stops the timers, scores the run and
 * saves the best score. ShowPanel switches these panels and also cancels the pending auto-hide of
 * the mission preview.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panels and HUD: the main panel's buttons start a run, the HUD follows it (health, distance or
/// clock, power-ups and their timers, missions), the end panels show its result and lead back home.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    // Captions LanguageManager hands over in the current language.
    [HideInInspector] public string leftControl;
    [HideInInspector] public string rightControl;
    [HideInInspector] public string jumpOnTap;
    [HideInInspector] public string combo;
    [HideInInspector] public string yourScore;
    [HideInInspector] public string highScore;
    [HideInInspector] public string youHaveWon;
    [HideInInspector] public string readyToPlay;
    [HideInInspector] public string use;
    [HideInInspector] public string buy;
    [HideInInspector] public string usingTxt;
    [HideInInspector] public string reset;
    [HideInInspector] public string coin;

    [Header("Panels")]
    public GameObject mainPanel;
    public GameObject hudPanel;
    public GameObject preenPanel;
    public GameObject endEndlessPanel;
    public GameObject endBirdHuntingPanel;
    public GameObject pauseEndlessPanel;
    public GameObject pauseBirdHuntingPanel;
    // Seconds the mission preview stays up at the start of an endless run.
    public float timeShowPreenPanel = 3;

    [Header("Main Panel")]
    public GameObject[] menuPlayerGraphics;

    [Header("Setting Panel")]
    public Text languageTxtSettingPanel;
    public Text audioTxtSettingPanel;

    [Header("HUD")]
    public Image healthBar;
    public Text distanceTxt;
    public Text timeTxt;
    public Text slowDownCountTxt;
    public Text bombArrowCountTxt;
    public Text trippleArrowCountTxt;
    public Text shieldCountTxt;
    public Text slowDownTimeTxt;
    public Text bombArrowTimeTxt;
    public Text trippleArrowTimeTxt;
    public Text shieldTimeTxt;
    public Text missionInGameTxt0;
    public Text missionInGameTxt1;
    public Text missionInGameTxt2;

    [Header("Pause Panel")]
    public Text missionPausePanelTxt0;
    public Text missionPausePanelTxt1;
    public Text missionPausePanelTxt2;

    [Header("Preen Panel")]
    public Text missionPreenPanelTxt0;
    public Text missionPreenPanelTxt1;
    public Text missionPreenPanelTxt2;
    public Text coinBonusPreenPanelTxt0;
    public Text coinBonusPreenPanelTxt1;
    public Text coinBonusPreenPanelTxt2;

    [Header("End Endless Panel")]
    public Text scoreEndlessTxt;
    public Text bestScoreEndlessTxt;
    public Text distanceEndlessTxt;
    public Text comboEndlessTxt;
    public Text killEndlessTxt;
    public Text coinWonEndlessTxt;

    [Header("End BirdHunting Panel")]
    public Text scoreBirdHuntingTxt;
    public Text bestScoreBirdHuntingTxt;
    public Text timeBirdHuntingTxt;
    public Text comboBirdHuntingTxt;
    public Text killBirdHuntingTxt;
    public Text coinWonBirdHuntingTxt;

    /// <summary>
    /// Hero x at the start of an endless run; the distance is measured from it.
    /// </summary>
    float startPlayerX;
    /// <summary>
    /// Mission captions from SetMissionInGame, kept so MarkMissionDone can put a tick in front of
    /// them; the slots are 0 to 2.
    /// </summary>
    string[] missionNames = new string[3];
    Coroutine slowDownTimer;
    Coroutine bombArrowTimer;
    Coroutine trippleArrowTimer;
    Coroutine shieldTimer;
    /// <summary>
    /// The pending auto-hide of the preview panel; ShowPanel stops it.
    /// </summary>
    Coroutine preenTimer;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        // Hero 0 is owned from the first launch; ShopManager reads ownership from "Player" + i.
        if (!PlayerPrefs.HasKey("Player0"))
        {
            PlayerPrefs.SetInt("Player0", 1);
        }
        // The language is set first, so the captions are in place before the main panel shows; an
        // unset key reads as 0.
        LanguageManager.instance.ChangeLanguage(PlayerPrefs.GetInt("Language"));
        ShowPanel(mainPanel);
        // Hides all four timer texts at launch.
        StopEffectTimers();
        SetPlayerGraphic(PlayerPrefs.GetInt("Player"));
        SetAudioCaption();
    }

    // ---------- Main panel, shop, setting ----------

    public void PressedEndlessBtn()
    {
        // Order matters: the mode is set before the resets, ResetPlayer puts the hero back at its
        // start before startPlayerX is read, and ResetPlayer clears the mission flags before
        // LoadDataMission.
        Manager.instance.RecyclePool();
        Manager.instance.mode = Mode.Endless;
        DataManager.instance.ResetDataEndless();
        Player.instance.ResetPlayer();
        startPlayerX = Player.instance.transform.position.x;
        DataManager.instance.LoadDataMission();
        ShowHud(true);
        // SetDistanceText runs only during the run, so the caption is reset here by hand.
        distanceTxt.text = "0m";
        // ShowPanel stops preenTimer, so the auto-hide coroutine must start after it, or it would
        // be cancelled at once.
        ShowPanel(preenPanel, true);
        preenTimer = StartCoroutine(HidePreenPanel());
        // Player.Update only moves the hero once this is set, after all the resets above.
        Manager.instance.isGameRun = true;
        SkeletonAnimationController.instance.AnimationPlayerRun();
    }

    public void PressedBirdHuntingBtn()
    {
        Manager.instance.RecyclePool();
        Manager.instance.mode = Mode.BirdHunting;
        DataManager.instance.ResetDataBirdHunting();
        Player.instance.ResetPlayer();
        ShowHud(false);
        // Shows the full time before the first tick of the clock.
        ShowTimeLeft();
        Manager.instance.isGameRun = true;
        SkeletonAnimationController.instance.AnimationPlayerIdle();
    }

    public void PressedShopBtn()
    {
        // The shop hides the main panel; ActiveEffectBG or PressedHomeBtn bring it back.
        ShopManager.instance.shopPanel.SetActive(true);
        ShopManager.instance.OnStart();
        mainPanel.SetActive(false);
    }

    /// <summary>
    /// Brings back the main panel the shop hid (the shop's back button).
    /// </summary>
    public void ActiveEffectBG()
    {
        mainPanel.SetActive(true);
    }

    /// <summary>
    /// The HUD's pause button: the mode's pause panel over the HUD, and the run stands still.
    /// </summary>
    public void PressedPauseBtn()
    {
        // At scale 0, deltaTime-driven movement, the HUD countdowns and the WaitForSeconds timers
        // all stand still.
        Time.timeScale = 0;
        AudioManager.instance.SetPitchAudio();
        // Also hides the mission preview and cancels its auto-hide.
        ShowPanel(Manager.instance.mode == Mode.Endless ? pauseEndlessPanel : pauseBirdHuntingPanel, true);
    }

    /// <summary>
    /// The pause panel's resume button: the run goes on at its own time scale (slow-down keeps 0.6).
    /// </summary>
    public void PressedResumeBtn()
    {
        // curTimeScale rather than 1, so a running slow-down carries on after the pause.
        Time.timeScale = Player.instance.curTimeScale;
        AudioManager.instance.SetPitchAudio();
        ShowPanel(hudPanel);
    }

    /// <summary>
    /// From an end panel, a pause panel or the shop back to the main panel; whatever the run left in the pool goes.
    /// </summary>
    public void PressedHomeBtn()
    {
        Manager.instance.isGameRun = false;
        // Power-ups are left set here; the next run's ResetPlayer clears them. The timers are
        // dropped without their end callbacks, so Time.timeScale is reset by hand.
        Manager.instance.RecyclePool();
        StopEffectTimers();
        Time.timeScale = 1;
        AudioManager.instance.SetPitchAudio();
        ShopManager.instance.shopPanel.SetActive(false);
        ShowPanel(mainPanel);
        SkeletonAnimationController.instance.AnimationPlayerIdle();
    }

    public void PressedAudioBtn()
    {
        // Any stored value other than 1, including a missing key read as 0, becomes 1, and 1
        // becomes 0.
        PlayerPrefs.SetInt("Audio", PlayerPrefs.GetInt("Audio") == 1 ? 0 : 1);
        SetAudioCaption();
    }

    void SetAudioCaption()
    {
        audioTxtSettingPanel.text = PlayerPrefs.GetInt("Audio") == 1 ? "ON" : "OFF";
    }

    public void SetPlayerGraphic(int j)
    {
        // Shows only the graphic at index j; a j outside the array hides them all.
        for (int i = 0; i < menuPlayerGraphics.Length; i++)
        {
            menuPlayerGraphics[i].SetActive(i == j);
        }
    }

    // ---------- HUD ----------

    public void SetHealthBarPlayer()
    {
        // The cast keeps the division in floats: 2 of 3 health fills 0.667, where integer division
        // would give 0.
        healthBar.fillAmount = (float)Player.instance.curHp / Player.instance.maxHp[Manager.instance.player];
    }

    /// <summary>
    /// Every frame of an endless run: the distance run since the start, which DataManager levels by.
    /// </summary>
    public void SetDistanceText()
    {
        // In the endless mode curTime holds the distance, which CheckMissionRun and the end score
        // read.
        DataManager.instance.curTime = Player.instance.transform.position.x - startPlayerX;
        // Floored, so 12.9 shows as 12m.
        distanceTxt.text = Mathf.FloorToInt(DataManager.instance.curTime) + "m";
    }

    /// <summary>
    /// Every frame of the hunt: the clock runs and the HUD shows the time left.
    /// </summary>
    public void SetTimeText()
    {
        DataManager.instance.curTime += Time.deltaTime;
        ShowTimeLeft();
    }

    void ShowTimeLeft()
    {
        // timeBirdHunting is in minutes. With 2 minutes and curTime 37.2, 82.8 s are left, rounded
        // up to 83 and shown as 1:23; past the end it shows 0:00.
        float left = Manager.instance.timeBirdHunting * 60 - DataManager.instance.curTime;
        timeTxt.text = FormatTime(Mathf.Max(0, Mathf.CeilToInt(left)));
    }

    string FormatTime(int seconds)
    {
        // Minutes are unpadded and seconds padded to two digits: 65 gives 1:05.
        return seconds / 60 + ":" + (seconds % 60).ToString("00");
    }

    public void SetCountItemText()
    {
        slowDownCountTxt.text = Player.instance.countSlowDown.ToString();
        bombArrowCountTxt.text = Player.instance.countBombArrow.ToString();
        trippleArrowCountTxt.text = Player.instance.countTrippleArrow.ToString();
        shieldCountTxt.text = Player.instance.countShield.ToString();
    }

    void ShowHud(bool isEndless)
    {
        ShowPanel(hudPanel);
        // Clears timers left from an earlier run before the new run's HUD shows.
        StopEffectTimers();
        SetHealthBarPlayer();
        SetCountItemText();
        // The endless mode shows the distance and the missions, the hunt only its clock.
        distanceTxt.gameObject.SetActive(isEndless);
        timeTxt.gameObject.SetActive(!isEndless);
        foreach (Text mission in MissionInGameTxts())
        {
            mission.gameObject.SetActive(isEndless);
        }
    }

    /// <summary>
    /// Shows panel and hides the other panels this class owns; with overHud the HUD stays.
    /// </summary>
    void ShowPanel(GameObject panel, bool overHud = false)
    {
        // Every panel is set on each call, so among these only the given panel shows, plus the HUD
        // when overHud is true.
        mainPanel.SetActive(panel == mainPanel);
        hudPanel.SetActive(panel == hudPanel || overHud);
        preenPanel.SetActive(panel == preenPanel);
        endEndlessPanel.SetActive(panel == endEndlessPanel);
        endBirdHuntingPanel.SetActive(panel == endBirdHuntingPanel);
        pauseEndlessPanel.SetActive(panel == pauseEndlessPanel);
        pauseBirdHuntingPanel.SetActive(panel == pauseBirdHuntingPanel);
        // Any panel change cancels a pending preview auto-hide, so a timer from an earlier preview
        // cannot hide a later one early.
        if (preenTimer != null)
        {
            StopCoroutine(preenTimer);
            preenTimer = null;
        }
    }

    IEnumerator HidePreenPanel()
    {
        // Scaled time, so a pause holds the preview up.
        yield return new WaitForSeconds(timeShowPreenPanel);
        preenPanel.SetActive(false);
        // Cleared, so ShowPanel does not try to stop a finished coroutine.
        preenTimer = null;
    }

    // ---------- Power-ups ----------

    public void PressedSlowDownItem()
    {
        // Time.timeScale >= 1 blocks a second slow-down while one runs (scale below 1), and blocks
        // any use while paused (scale 0).
        if (Manager.instance.isGameRun && Player.instance.countSlowDown > 0 && Time.timeScale >= 1)
        {
            // The count is spent and the HUD refreshed before the effect starts.
            Player.instance.countSlowDown--;
            SetCountItemText();
            DataManager.instance.items[0].GetComponent<SlowDownItem>().Affect(false);
        }
    }

    public void PressedShieldItem()
    {
        // Blocked while the shield is already up, so a second shield is not spent on it.
        if (Manager.instance.isGameRun && Player.instance.countShield > 0 && !Player.instance.isShield)
        {
            Player.instance.countShield--;
            SetCountItemText();
            DataManager.instance.items[2].GetComponent<ShieldItem>().Affect(false);
        }
    }

    public void PressedBombArrowItem()
    {
        if (Manager.instance.isGameRun && Player.instance.countBombArrow > 0 && !Player.instance.isBombArrow)
        {
            Player.instance.countBombArrow--;
            SetCountItemText();
            DataManager.instance.items[3].GetComponent<BombArrowItem>().Affect(false);
        }
    }

    public void PressedTrippleArrowItem()
    {
        if (Manager.instance.isGameRun && Player.instance.countTrippleArrow > 0 && !Player.instance.isTrippleArrow)
        {
            Player.instance.countTrippleArrow--;
            SetCountItemText();
            DataManager.instance.items[4].GetComponent<TrippleArrowItem>().Affect(false);
        }
    }

    public void ActiveEffectSlowDown(float duration)
    {
        // A second use does not stack: it replaces the countdown with a fresh full duration.
        RestartTimer(ref slowDownTimer, slowDownTimeTxt, duration, EndSlowDown);
    }

    public void ActiveEffectBombArrow(float duration)
    {
        RestartTimer(ref bombArrowTimer, bombArrowTimeTxt, duration, EndBombArrow);
    }

    public void ActiveEffectTrippleArrow(float duration)
    {
        RestartTimer(ref trippleArrowTimer, trippleArrowTimeTxt, duration, EndTrippleArrow);
    }

    /// <summary>
    /// Only the HUD timer: the shield itself ends with Player's shield effect, started for the same
    /// duration.
    /// </summary>
    public void ActiveEffectShield(float duration)
    {
        RestartTimer(ref shieldTimer, shieldTimeTxt, duration, null);
    }

    void EndSlowDown()
    {
        // Both scales go back to 1, so a later resume does not bring the slow-down back.
        Time.timeScale = 1;
        Player.instance.curTimeScale = 1;
        AudioManager.instance.SetPitchAudio();
    }

    void EndBombArrow()
    {
        Player.instance.isBombArrow = false;
    }

    void EndTrippleArrow()
    {
        Player.instance.isTrippleArrow = false;
    }

    void RestartTimer(ref Coroutine timer, Text timeTxt, float duration, System.Action onEnd)
    {
        // The old countdown is stopped so its onEnd cannot switch the power-up off while the new
        // one runs; timer is passed by ref, so the field itself holds the new handle.
        if (timer != null)
        {
            StopCoroutine(timer);
        }
        timer = StartCoroutine(CountDownEffect(timeTxt, duration, onEnd));
    }

    /// <summary>
    /// Seconds left on timeTxt (scaled time, as Player's effects count), then onEnd.
    /// </summary>
    IEnumerator CountDownEffect(Text timeTxt, float duration, System.Action onEnd)
    {
        // A duration of 0 or less skips the loop: the text hides and onEnd runs on the first step.
        timeTxt.gameObject.SetActive(true);
        float left = duration;
        while (left > 0)
        {
            // Rounded up, so 2.3 s left shows 3 and the text reads 1 until it hides.
            timeTxt.text = Mathf.CeilToInt(left).ToString();
            yield return null;
            // Scaled deltaTime: a pause freezes the count and a slow-down stretches it in real
            // time, in step with Player's WaitForSeconds.
            left -= Time.deltaTime;
        }
        timeTxt.gameObject.SetActive(false);
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// Drops the HUD timers without ending their power-ups (a new run resets those).
    /// </summary>
    void StopEffectTimers()
    {
        // onEnd is not called for the stopped timers, so callers reset the effects of the
        // power-ups themselves where needed.
        foreach (Coroutine timer in new[] { slowDownTimer, bombArrowTimer, trippleArrowTimer, shieldTimer })
        {
            if (timer != null)
            {
                StopCoroutine(timer);
            }
        }
        slowDownTimer = null;
        bombArrowTimer = null;
        trippleArrowTimer = null;
        shieldTimer = null;
        slowDownTimeTxt.gameObject.SetActive(false);
        bombArrowTimeTxt.gameObject.SetActive(false);
        trippleArrowTimeTxt.gameObject.SetActive(false);
        shieldTimeTxt.gameObject.SetActive(false);
    }

    // ---------- Missions ----------

    Text[] MissionInGameTxts()
    {
        return new[] { missionInGameTxt0, missionInGameTxt1, missionInGameTxt2 };
    }

    Text[] MissionPausePanelTxts()
    {
        return new[] { missionPausePanelTxt0, missionPausePanelTxt1, missionPausePanelTxt2 };
    }

    public void SetMissionInGame(string a, string b, string c)
    {
        // Stored for MarkMissionDone, which rebuilds the caption with a tick from these names.
        missionNames = new[] { a, b, c };
        SetTexts(MissionInGameTxts(), missionNames);
    }

    public void SetMissionPausePanel(string a, string b, string c)
    {
        SetTexts(MissionPausePanelTxts(), new[] { a, b, c });
    }

    public void SetMissionPreenPanel(string a, string b, string c)
    {
        SetTexts(new[] { missionPreenPanelTxt0, missionPreenPanelTxt1, missionPreenPanelTxt2 }, new[] { a, b, c });
    }

    public void SetCoinBonusMissionPreenPanel(int a, int b, int c)
    {
        SetTexts(new[] { coinBonusPreenPanelTxt0, coinBonusPreenPanelTxt1, coinBonusPreenPanelTxt2 }, new[] { "+" + a, "+" + b, "+" + c });
    }

    /// <summary>
    /// values needs at least as many entries as texts.
    /// </summary>
    void SetTexts(Text[] texts, string[] values)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = values[i];
        }
    }

    /// <summary>
    /// The HUD and the pause panel tick mission slot off.
    /// </summary>
    public void MarkMissionDone(int slot)
    {
        // Written to the HUD and to the pause panel, so both show the tick; slot must be 0, 1 or
        // 2.
        string done = "\u2713 " + missionNames[slot];
        MissionInGameTxts()[slot].text = done;
        MissionPausePanelTxts()[slot].text = done;
    }

    // ---------- End panels ----------

    public void OnEndGameEndless()
    {
        // The panel is already up, so this run has been scored and a second call changes nothing.
        if (endEndlessPanel.activeSelf)
        {
            return;
        }
        // Stops the timers and restores the time scale before scoring.
        EndRun();
        int distance = Mathf.FloorToInt(DataManager.instance.curTime);
        // Ten points per kill on top of whole metres: 123.7 m and 5 kills give 123 + 50 = 173.
        int score = distance + 10 * Player.instance.killCount;
        scoreEndlessTxt.text = score.ToString();
        bestScoreEndlessTxt.text = SaveBestScore("BestScoreEndless", score).ToString();
        distanceEndlessTxt.text = distance + "m";
        comboEndlessTxt.text = Player.instance.maxCombo.ToString();
        killEndlessTxt.text = Player.instance.killCount.ToString();
        coinWonEndlessTxt.text = Player.instance.coinWon.ToString();
        ShowPanel(endEndlessPanel);
    }

    public void OnEndGameBirdHunting()
    {
        if (endBirdHuntingPanel.activeSelf)
        {
            return;
        }
        EndRun();
        // The hunt scores kills only, 10 points each.
        int score = 10 * Player.instance.killCount;
        scoreBirdHuntingTxt.text = score.ToString();
        bestScoreBirdHuntingTxt.text = SaveBestScore("BestScoreBirdHunting", score).ToString();
        // Elapsed time, floored: 95.6 s shows 1:35.
        timeBirdHuntingTxt.text = FormatTime(Mathf.FloorToInt(DataManager.instance.curTime));
        comboBirdHuntingTxt.text = Player.instance.maxCombo.ToString();
        killBirdHuntingTxt.text = Player.instance.killCount.ToString();
        coinWonBirdHuntingTxt.text = Player.instance.coinWon.ToString();
        ShowPanel(endBirdHuntingPanel);
    }

    void EndRun()
    {
        Manager.instance.isGameRun = false;
        // The countdowns stop without onEnd, so the time scale and the pitch are reset here
        // directly.
        StopEffectTimers();
        Time.timeScale = 1;
        AudioManager.instance.SetPitchAudio();
        SkeletonAnimationController.instance.AnimationPlayerIdle();
    }

    int SaveBestScore(string key, int score)
    {
        // A missing key reads 0, so the first score is saved as best. With a best of 150, a score
        // of 173 is saved and returned, while a score of 90 keeps 150.
        int best = Mathf.Max(score, PlayerPrefs.GetInt(key));
        PlayerPrefs.SetInt(key, best);
        return best;
    }
}
