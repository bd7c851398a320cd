/*
 * Drives the hero through a run and keeps its saved and per-run state. In the endless mode, Update
 * turns input and gravity into a move through Controller2D each frame and ends the run on a fall
 * below killHeight. OnAttackedByHit ends the run when health runs out, and EndRun hands the result
 * to UIManager's end panel for the current mode. The wallet and power-up counts are loaded once in
 * Awake and written to PlayerPrefs on each change through their properties. ResetPlayer runs
 * before each run; during an endless run CheckMissionRun and CheckMissionItem pay each mission
 * slot once, and raise the saved level when all slots are done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero: runs, jumps and takes hits in the endless run, stands still in the hunt. Holds the
/// wallet, the bought power-ups, the power-up flags, this run's stats and the mission counters.
/// </summary>
[RequireComponent(typeof(Controller2D))]
public class Player : MonoBehaviour
{
    public static Player instance;

    /// <summary>
    /// Health per hero, indexed by Manager.instance.player, so it needs an entry for every hero
    /// that can be selected.
    /// </summary>
    public int[] maxHp;
    public int curHp;
    public float speedMove;
    /// <summary>
    /// The time scale the run should have while not paused; PressedResumeBtn restores
    /// Time.timeScale from it, so a slow-down survives a pause.
    /// </summary>
    public float curTimeScale = 1;
    public float diffAngleTrippleArrow;

    public bool isShield;
    public bool isBombArrow;
    public bool isTrippleArrow;

    public GameObject effectHeal;
    public GameObject effectShield;

    [SerializeField] float gravity;
    [SerializeField] float maxJumpVelocity;
    [SerializeField] float minJumpVelocity;
    [SerializeField] float killHeight;

    // This run's stats, shown on the end panels.
    public int killCount;
    public int combo;
    public int maxCombo;
    public int coinWon;

    // Missions: level is 1-based and indexes contentMissions[level - 1].
    public int level;
    /// <summary>
    /// Each isCount flag marks a mission type live in this run, and its count holds what is still
    /// needed; ReachMission clears the flag when the count reaches zero, or for ComboKill when
    /// combo reaches it.
    /// </summary>
    public bool isCountKillAnyCreep;
    public int countKillAnyCreep;
    public bool isCountRunDistance;
    public float countRunDistance;
    public bool isCountComboKill;
    public int countComboKill;
    public bool isCountEatShieldItem;
    public int countEatShieldItem;
    public bool isCountEatHealItem;
    public int countEatHealItem;
    public bool isCountEatTrippleShotItem;
    public int countEatTrippleShotItem;
    public bool isCountKillArcherCreep;
    public int countKillArcherCreep;
    public bool isCountKillBigCreep;
    public int countKillBigCreep;
    public bool isCountKillFlyAttackCreep;
    public int countKillFlyAttackCreep;
    public bool isCountKillFlyCreep;
    public int countKillFlyCreep;
    public bool isCountKillMovingCreep;
    public int countKillMovingCreep;
    public bool isCountKillNormalCreep;
    public int countKillNormalCreep;
    public bool isCountKillShieldCreep;
    public int countKillShieldCreep;

    /// <summary>
    /// Backing fields for the saved properties below; Awake fills them straight from PlayerPrefs,
    /// so loading writes nothing back.
    /// </summary>
    int savedCoin;
    int savedCountSlowDown;
    int savedCountTrippleArrow;
    int savedCountBombArrow;
    int savedCountShield;

    Vector3 startPosition;
    Vector2 directionalInput;
    Vector2 velocity;
    /// <summary>
    /// curTime at the previous CheckMissionRun, so each call subtracts only the distance run since
    /// then.
    /// </summary>
    float lastDistance;
    /// <summary>
    /// Mission slot indexes already paid this run, so a slot rewards at most once per run.
    /// </summary>
    HashSet<int> doneMissionSlots = new HashSet<int>();
    /// <summary>
    /// The running ShowEffect coroutine per effect object, so a repeat call can stop the old timer.
    /// </summary>
    Dictionary<GameObject, Coroutine> effectRoutines = new Dictionary<GameObject, Coroutine>();

    // The wallet and the bought power-ups are saved whenever anyone changes them.
    public int coin
    {
        get { return savedCoin; }
        // Every assignment, including += and --, writes the new value to PlayerPrefs at once.
        set { savedCoin = value; PlayerPrefs.SetInt("Coin", value); }
    }

    public int countSlowDown
    {
        get { return savedCountSlowDown; }
        set { savedCountSlowDown = value; PlayerPrefs.SetInt("CountSlowDown", value); }
    }

    public int countTrippleArrow
    {
        get { return savedCountTrippleArrow; }
        set { savedCountTrippleArrow = value; PlayerPrefs.SetInt("CountTrippleArrow", value); }
    }

    public int countBombArrow
    {
        get { return savedCountBombArrow; }
        set { savedCountBombArrow = value; PlayerPrefs.SetInt("CountBombArrow", value); }
    }

    public int countShield
    {
        get { return savedCountShield; }
        set { savedCountShield = value; PlayerPrefs.SetInt("CountShield", value); }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        startPosition = transform.position;
        savedCoin = PlayerPrefs.GetInt("Coin", 0);
        savedCountSlowDown = PlayerPrefs.GetInt("CountSlowDown", 0);
        savedCountTrippleArrow = PlayerPrefs.GetInt("CountTrippleArrow", 0);
        savedCountBombArrow = PlayerPrefs.GetInt("CountBombArrow", 0);
        savedCountShield = PlayerPrefs.GetInt("CountShield", 0);
        // Clamped to 1 or more so contentMissions[level - 1] never gets a negative index, even
        // from a saved 0.
        level = Mathf.Max(1, PlayerPrefs.GetInt("LevelPlayer", 1));
    }

    void Update()
    {
        if (Manager.instance.isGameRun && Manager.instance.mode == Mode.Endless)
        {
            // Horizontal velocity is the input itself each frame, with no acceleration; vertical
            // velocity accumulates gravity.
            velocity.x = directionalInput.x;
            velocity.y -= gravity * Time.deltaTime;
            Controller2D.instance.Move(velocity * Time.deltaTime);
            // Zeroing a landed fall keeps gravity from piling up while standing. The next frame
            // still moves by a small negative amount (-gravity * dt * dt), so Controller2D keeps
            // casting its rays and IsGrounded stays true; a positive velocity.y skips the rays, so
            // a jump is not cut short here.
            if (Controller2D.instance.IsGrounded() && velocity.y < 0)
            {
                velocity.y = 0;
            }
            // EndRun clears isGameRun, so this check stops on the next frame instead of ending the
            // run again.
            if (transform.position.y < killHeight)
            {
                EndRun();
            }
        }
    }

    public void SetDirectionalInput(Vector2 input)
    {
        directionalInput = input;
    }

    public void OnJumpInputDown()
    {
        // Only from the ground: IsGrounded reflects the last Move, so there is no jump in mid air.
        if (Manager.instance.mode == Mode.Endless && Controller2D.instance.IsGrounded())
        {
            velocity.y = maxJumpVelocity;
        }
    }

    public void OnJumpInputUp()
    {
        // Releasing early caps the rise for a short hop: with max 12 and min 4, a release while
        // rising at 9 drops it to 4, while a release below 4 or while falling leaves velocity
        // alone.
        if (Manager.instance.mode == Mode.Endless && velocity.y > minJumpVelocity)
        {
            velocity.y = minJumpVelocity;
        }
    }

    public void ResetPlayer()
    {
        transform.position = startPosition;
        transform.rotation = Quaternion.identity;
        velocity = Vector2.zero;
        // Needs Manager.instance.player already set to the hero in use.
        curHp = maxHp[Manager.instance.player];

        isShield = false;
        isBombArrow = false;
        isTrippleArrow = false;
        // Stopped coroutines never reach their own Remove or SetActive(false), so the dictionary
        // is cleared and both effects are hidden here by hand.
        foreach (Coroutine routine in effectRoutines.Values)
        {
            StopCoroutine(routine);
        }
        effectRoutines.Clear();
        effectHeal.SetActive(false);
        effectShield.SetActive(false);

        // Both the wanted and the live time scale go back to 1, ending any slow-down left from the
        // last run; the audio pitch is then refreshed.
        curTimeScale = 1;
        Time.timeScale = 1;
        AudioManager.instance.SetPitchAudio();

        killCount = 0;
        combo = 0;
        maxCombo = 0;
        coinWon = 0;

        // PressedEndlessBtn calls this before DataManager.LoadDataMission, so the mission flags
        // start off before that call.
        isCountKillAnyCreep = false;
        isCountRunDistance = false;
        isCountComboKill = false;
        isCountEatShieldItem = false;
        isCountEatHealItem = false;
        isCountEatTrippleShotItem = false;
        isCountKillArcherCreep = false;
        isCountKillBigCreep = false;
        isCountKillFlyAttackCreep = false;
        isCountKillFlyCreep = false;
        isCountKillMovingCreep = false;
        isCountKillNormalCreep = false;
        isCountKillShieldCreep = false;
        doneMissionSlots.Clear();
        // Distance deltas in CheckMissionRun start from zero again.
        lastDistance = 0;
    }

    public void OnAttackedByHit()
    {
        // Hits after the run has ended are ignored.
        if (!Manager.instance.isGameRun)
        {
            return;
        }
        curHp--;
        UIManager.instance.SetHealthBarPlayer();
        if (curHp <= 0)
        {
            curHp = 0;
            EndRun();
        }
    }

    void EndRun()
    {
        // Cleared first, so Update, hits and the item buttons stop acting on the run before the
        // end panel is built.
        Manager.instance.isGameRun = false;
        if (Manager.instance.mode == Mode.Endless)
        {
            UIManager.instance.OnEndGameEndless();
        }
        else
        {
            UIManager.instance.OnEndGameBirdHunting();
        }
    }

    /// <summary>
    /// Shows the effect for duration (scaled time); with isShield true the shield ends with it.
    /// A new call for the same effect restarts its timer.
    /// </summary>
    public void ActiveEffect(GameObject effect, float duration, bool isShield)
    {
        // Keyed by the effect object: a repeat call stops the running timer, so with 5 s picked at
        // 0 s and again at 3 s, the effect lasts until 8 s instead of vanishing at 5 s.
        Coroutine running;
        if (effectRoutines.TryGetValue(effect, out running))
        {
            StopCoroutine(running);
        }
        effectRoutines[effect] = StartCoroutine(ShowEffect(effect, duration, isShield));
    }

    IEnumerator ShowEffect(GameObject effect, float duration, bool endsShield)
    {
        effect.SetActive(true);
        // Scaled time, so a slow-down stretches the effect and a pause (timeScale 0) holds it.
        yield return new WaitForSeconds(duration);
        effect.SetActive(false);
        if (endsShield)
        {
            isShield = false;
        }
        // Drops its own entry once finished, so the next ActiveEffect finds no finished coroutine
        // to stop.
        effectRoutines.Remove(effect);
    }

    public void OnBuySlowDownItem(int amount)
    {
        // Goes through the property, so the purchase is saved at once.
        countSlowDown += amount;
    }

    public void OnBuyTrippleArrowItem(int amount)
    {
        countTrippleArrow += amount;
    }

    public void OnBuyBombArrowItem(int amount)
    {
        countBombArrow += amount;
    }

    public void OnBuyShieldItem(int amount)
    {
        countShield += amount;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // A coin goes into both the saved wallet and this run's tally for the end panel.
        if (collision.gameObject.CompareTag("Coin"))
        {
            coin++;
            coinWon++;
            collision.gameObject.Recycle();
        }
    }

    public void CheckMissionItem()
    {
        CheckMissions();
    }

    /// <summary>
    /// Called by DataManager every frame of an endless run: counts the distance down, then checks.
    /// </summary>
    public void CheckMissionRun()
    {
        // curTime holds the distance run in the endless mode. With lastDistance 10 and distance
        // 10.4, 0.4 comes off countRunDistance, so 50 becomes 49.6.
        float distance = DataManager.instance.curTime;
        if (isCountRunDistance)
        {
            countRunDistance -= distance - lastDistance;
        }
        lastDistance = distance;
        CheckMissions();
    }

    void CheckMissions()
    {
        List<Mission> missions = DataManager.instance.missions;
        for (int i = 0; i < missions.Count; i++)
        {
            // ReachMission clears the flag it matches, and doneMissionSlots keeps a slot from
            // paying twice.
            if (!doneMissionSlots.Contains(i) && ReachMission(missions[i].typeMission))
            {
                doneMissionSlots.Add(i);
                // The bonus comes from the current level's content, so it is read before the level
                // rises below.
                StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(missions[i].contentMissions[level - 1].coinBonus));
                UIManager.instance.MarkMissionDone(i);
                // The level rises once all slots are done in this run, and stops at
                // MaxMissionLevel so level - 1 stays within every mission's content.
                if (doneMissionSlots.Count == missions.Count && level < MaxMissionLevel())
                {
                    level++;
                    PlayerPrefs.SetInt("LevelPlayer", level);
                }
            }
        }
    }

    /// <summary>
    /// True once for a mission type whose count is reached; its flag is cleared so it is not done again.
    /// </summary>
    bool ReachMission(TypeMission type)
    {
        switch (type)
        {
            case TypeMission.KillAnyCreep:
                // These counts tick down toward zero, so a value of 0 or less means reached.
                return Reach(ref isCountKillAnyCreep, countKillAnyCreep <= 0);
            case TypeMission.RunDistance:
                return Reach(ref isCountRunDistance, countRunDistance <= 0);
            case TypeMission.ComboKill:
                // ComboKill compares the current combo with a target instead of counting down.
                return Reach(ref isCountComboKill, combo >= countComboKill);
            case TypeMission.EatShieldItem:
                return Reach(ref isCountEatShieldItem, countEatShieldItem <= 0);
            case TypeMission.EatHealItem:
                return Reach(ref isCountEatHealItem, countEatHealItem <= 0);
            case TypeMission.EatTrippleShotItem:
                return Reach(ref isCountEatTrippleShotItem, countEatTrippleShotItem <= 0);
            case TypeMission.KillArcherCreep:
                return Reach(ref isCountKillArcherCreep, countKillArcherCreep <= 0);
            case TypeMission.KillBigCreep:
                return Reach(ref isCountKillBigCreep, countKillBigCreep <= 0);
            case TypeMission.KillFlyAttackCreep:
                return Reach(ref isCountKillFlyAttackCreep, countKillFlyAttackCreep <= 0);
            case TypeMission.KillFlyCreep:
                return Reach(ref isCountKillFlyCreep, countKillFlyCreep <= 0);
            case TypeMission.KillMovingCreep:
                return Reach(ref isCountKillMovingCreep, countKillMovingCreep <= 0);
            case TypeMission.KillNormalCreep:
                return Reach(ref isCountKillNormalCreep, countKillNormalCreep <= 0);
            case TypeMission.KillShieldCreep:
                return Reach(ref isCountKillShieldCreep, countKillShieldCreep <= 0);
        }
        return false;
    }

    bool Reach(ref bool isCount, bool reached)
    {
        // Only a live mission reports reached, and clearing its flag makes it report once.
        if (isCount && reached)
        {
            isCount = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The highest level every mission of every group has content for.
    /// </summary>
    int MaxMissionLevel()
    {
        // The smallest content count over all missions: counts of 5, 3 and 4 give 3. With no
        // missions at all it stays int.MaxValue.
        int max = int.MaxValue;
        foreach (DataMission group in DataManager.instance.scriptableObjectMission.dataMissions)
        {
            foreach (Mission mission in group.levelMissions)
            {
                max = Mathf.Min(max, mission.contentMissions.Count);
            }
        }
        return max;
    }
}
