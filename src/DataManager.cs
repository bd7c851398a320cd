/*
 * Generates the level as the player advances and runs the round logic for two game modes. In
 * endless mode, Update runs every frame while the game is running. It adds one ground tile at a
 * time ahead of the player at the spawn cursor curPosPlatform1. It advances a set of frame-counted
 * timers that decide how many gap columns and upper-row tiles come next and when creeps, coins and
 * items appear, and every spawn uses the cursor's current x. In the other mode it sends fly creeps
 * in from a screen edge on a fixed interval until a time limit, then ends the round. Weather and
 * decoration effects start from SpawnPlatform, and their flags block new ones until coroutines and
 * DOTween fades clear them. ResetDataEndless and ResetDataBirdHunting restore the shared state
 * between rounds, and LoadDataMission hands mission targets to Player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Scene-wide spawner and round state, reached by other scripts through the static instance.
/// </summary>
public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while still null, so if a second DataManager wakes later, instance keeps
    /// pointing at the first one.
    /// </summary>
    public static DataManager instance;

    /// <summary>
    /// Level design table: levelDesigns is indexed by curLevel, and each level's objectDesigns is
    /// indexed by a TypeObjectDesign value cast to int.
    /// </summary>
    public ScriptableObjectTableClass scriptableObject;
    public ScriptableObjectMission scriptableObjectMission;
    /// <summary>
    /// Replaced with an empty list in Start and refilled by LoadDataMission with one entry per
    /// dataMissions entry.
    /// </summary>
    public List<Mission> missions;

    [HideInInspector] public float startTime;
    /// <summary>
    /// Read here but not advanced here. Endless mode compares it with the level's maxDistance, and
    /// the other mode compares it with timeBirdHunting * 60. Both reset methods set it to 0.
    /// </summary>
    [HideInInspector] public float curTime;

    /// <summary>
    /// Index into scriptableObject.levelDesigns. It is loaded from the "Level" PlayerPrefs key in
    /// Start, set to 0 by ResetDataEndless, and kept below levelDesigns.Count by the level-up check
    /// in Update.
    /// </summary>
    public int curLevel;

    /// <summary>
    /// One element is picked at random for each ground tile.
    /// </summary>
    public GameObject[] platform1s;
    /// <summary>
    /// Prefabs for both upper rows. Row 3 tiles are also drawn from this array, placed at the
    /// prefab's PointAppearPlatform3Y instead of PointAppearPlatform2Y. SpawnTrap reads the heights
    /// from element 0.
    /// </summary>
    public GameObject[] platform2s;
    /// <summary>
    /// Read only by SpawnTrap.
    /// </summary>
    public GameObject[] traps;
    public GameObject[] items;
    /// <summary>
    /// SpawnCoin cycles through elements 0 to 4 by indexCoin % 5, so the array needs at least five
    /// entries.
    /// </summary>
    public GameObject[] coins;
    /// <summary>
    /// Cursor value restored by Start and ResetDataEndless.
    /// </summary>
    public Vector3 startPosPlatform1;
    /// <summary>
    /// x of the most recently filled ground column. SpawnPlatform moves it right by 0.75 for each
    /// column. Creeps, items, coins and upper tiles are all placed at its x, so they appear at the
    /// newest column.
    /// </summary>
    public Vector3 curPosPlatform1;

    /// <summary>
    /// Parent transform passed to every ObjectPoolExtensions.Spawn call.
    /// </summary>
    public Transform pool;

    /// <summary>
    /// Layers tested by the spawn-slot and ground raycasts in Update, SpawnCreepOnPlatform,
    /// SpawnBigCreep and SpawnTrap.
    /// </summary>
    public LayerMask layerMaskCheckSpawn;

    /// <summary>
    /// Each creep prefab needs a CreepController, whose PointAppearPlatform1Y/2Y/3Y give the spawn
    /// height for each row. flyCreep also needs a FlyCreep component for the other mode.
    /// </summary>
    public GameObject normalCreep;
    public GameObject flyCreep;
    public GameObject archerCreep;
    public GameObject bigCreep;
    public GameObject flyAttackCreep;
    public GameObject movingCreep;
    public GameObject shieldCreep;

    [Header("Effect BackGround Spawn")]
    public GameObject buom;
    /// <summary>
    /// Spawned by SpawnEffectSmoke at the prefab's own y and z.
    /// </summary>
    public GameObject smoke;

    [Header("Effect BackGround Active")]
    public GameObject rain;
    /// <summary>
    /// Set as soon as rain starts fading in and cleared only after it fades out. While it is set,
    /// SpawnPlatform starts no weather and no decoration effects.
    /// </summary>
    private bool isRain;
    /// <summary>
    /// Faded to alpha 1 before the rain shows and back to alpha 0 after it ends. ResetDataEndless
    /// forces alpha 0.
    /// </summary>
    [SerializeField] private SpriteRenderer maskRain;
    /// <summary>
    /// Hidden while rain is shown; DestroyRain and ResetDataEndless show it again.
    /// </summary>
    [SerializeField] private GameObject sun;
    /// <summary>
    /// Stays active for 3 to 6 seconds per ActiveEffectWind call; isWind stays set until
    /// DeactiveEffect clears it.
    /// </summary>
    public GameObject wind;
    private bool isWind;
    /// <summary>
    /// Prefab spawned by SpawnEffectBird, at its own y and z.
    /// </summary>
    public GameObject trym;
    /// <summary>
    /// Same role as isRain, but for the snow effect; it does not touch the sun.
    /// </summary>
    private bool isSnow;
    public GameObject snow;
    [SerializeField] private SpriteRenderer maskSnow;

    /// <summary>
    /// Gap timer. Each group of four fields below works the same way: startTime counts up, isCount
    /// is true while waiting, the Rd value is the wait target, and Count is how many upcoming
    /// columns are affected. deepCount columns get no ground tile.
    /// </summary>
    private float startTimeDeep;
    private bool isCountDeep;
    private float deepRd;
    private int deepCount;

    private float startTimeTrap;
    private bool isCountTrap;
    private float trapTimeRd;
    private int trapCount;

    /// <summary>
    /// platform2Count is the number of upcoming columns that also get a row 2 tile; SpawnPlatform
    /// decrements it per column.
    /// </summary>
    private float startTimePlatform2;
    private bool isCountPlatform2;
    private float platform2Rd;
    private int platform2Count;

    /// <summary>
    /// Same as the row 2 group, for row 3 tiles.
    /// </summary>
    private float startTimePlatform3;
    private bool isCountPlatform3;
    private float platform3Rd;
    private int platform3Count;

    /// <summary>
    /// Creep timers only decide whether to spawn one creep when they fire; their Count fields are
    /// not used for spawning.
    /// </summary>
    private float startTimeNormalCreep;
    private bool isCountNormalCreep;
    private float normalCreepTimeRd;
    private int normalCreepCount;

    private float startTimeFlyCreep;
    private bool isCountFlyCreep;
    private float flyCreepTimeRd;
    private int flyCreepCount;

    private float startTimeArcherCreep;
    private bool isCountArcherCreep;
    private float archerCreepTimeRd;
    private int archerCreepCount;

    private float startTimeBigCreep;
    private bool isCountBigCreep;
    private float bigCreepTimeRd;
    private int bigCreepCount;

    private float startTimeFlyAttackCreep;
    private bool isCountFlyAttackCreep;
    private float flyAttackCreepTimeRd;
    private int flyAttackCreepCount;

    private float startTimeMovingCreep;
    private bool isCountMovingCreep;
    private float movingCreepTimeRd;
    private int movingCreepCount;

    private float startTimeShieldCreep;
    private bool isCountShieldCreep;
    private float shieldCreepTimeRd;
    private int shieldCreepCount;

    /// <summary>
    /// Coin timer; every time it fires, one coin group is spawned.
    /// </summary>
    private float startTimeCoin;
    private bool isCountCoin;
    private float coinTimeRd;
    private int coinCount;
    /// <summary>
    /// Coin prefab selector used modulo 5. ResetDataEndless does not reset it, so the cycle
    /// continues across rounds.
    /// </summary>
    private int indexCoin;

    /// <summary>
    /// Item timer; when it fires, one item is spawned on a row picked by the design's row
    /// probabilities.
    /// </summary>
    private float startTimeItem;
    private bool isCountItem;
    private float itemTimeRd;
    private int itemCount;

    [Header("BirdHunting")]
    public float minSpeed;
    public float maxSpeed;
    /// <summary>
    /// Gap between fly creep spawns in the other mode, measured in the same units as curTime.
    /// </summary>
    public float timeRecallCreep;
    /// <summary>
    /// Starting value copied into curMissArrow by ResetDataBirdHunting.
    /// </summary>
    public int amountMissArrow;
    public int curMissArrow;

    /// <summary>
    /// isRecall false means the next running frame records curTime as the start of a new interval.
    /// </summary>
    private float startTimeRecall;
    private bool isRecall;

    private void Awake()
    {
        // Only the first instance registers; a later one is left running but is not reachable
        // through instance.
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Starts an empty list, replacing any entries set in the Inspector, before LoadDataMission
        // can fill it.
        missions = new List<Mission>();
        // Column placement starts from the configured origin.
        curPosPlatform1 = startPosPlatform1;
        // The level index starts from the saved "Level" key, which is 0 if the key has never been
        // written.
        curLevel = PlayerPrefs.GetInt("Level");
    }

    private void Update()
    {
        // Nothing here runs while the game is stopped, so every timer below holds its progress
        // until the game runs again.
        if (Manager.instance.isGameRun)
        {
            // Everything down to the else branch is endless mode; the other mode is handled after
            // it.
            if (Manager.instance.mode == Mode.Endless)
            {
                // The distance display is refreshed every frame.
                UIManager.instance.SetDistanceText();

                // Load and spawn platform
                if ( curPosPlatform1.x + 0.75f < Player.instance.transform.position.x + 17)
                {
                    // With a zero direction this tests only the point where the next tile would
                    // go. A tile is built only when no platform is found there, so an occupied slot
                    // never gets a second tile.
                    RaycastHit2D hitDown = Physics2D.Raycast(new Vector2(curPosPlatform1.x + 0.75f, curPosPlatform1.y), Vector2.zero, 0, layerMaskCheckSpawn);
                    // At most one tile is added per frame. With the player at x = 0 and the cursor
                    // at 16.25, the next slot would be at 17.0, which is not below 17, so filling
                    // stops until the player moves on. When the slot is occupied, nothing is added
                    // this frame and the cursor does not move.
                    if (!hitDown)
                    {
                        SpawnPlatform();
                    }
                }

                // Mission progress is checked every running frame.
                Player.instance.CheckMissionRun();

                // Up level endless mode
                if (curTime > scriptableObject.levelDesigns[curLevel].maxDistance )
                {
                    // Moves to the next design once curTime passes maxDistance. At the last index
                    // the level stays put, so the index never goes past levelDesigns.Count - 1.
                    if (curLevel + 1 < scriptableObject.levelDesigns.Count)
                    {
                        curLevel++;
                    }
                }    

                // Spawn deep and upper platforms
                if (!isCountDeep)
                {
                    // On the first frame after a reset, or after the previous wait ended, a new
                    // wait is drawn from [minRandomTime, maxRandomTime] using the float overload,
                    // which includes both ends.
                    deepRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Deep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Deep].maxRandomTime);
                    startTimeDeep = 0;
                    isCountDeep = true;
                }
                if (isCountDeep)
                {
                    // The count grows by 0.02 * timeScale per frame instead of deltaTime, so waits
                    // are measured in frames. A target of 2 needs roughly 100 frames at timeScale
                    // 1 and about 200 at timeScale 0.5, and it never finishes while timeScale is
                    // 0.
                    startTimeDeep += 0.02f * Time.timeScale;
                    if (startTimeDeep > deepRd)
                    {
                        isCountDeep = false;
                        // Gaps have no appearance probability; every time this fires, a count is
                        // set. The int overload excludes maxCount, so minCount 2 and maxCount 5
                        // give 2, 3 or 4 columns. Any gap columns still left are overwritten.
                        deepCount = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Deep].minCount, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Deep].maxCount);
                    }
                }

                if (!isCountPlatform2)
                {
                    platform2Rd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform2].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform2].maxRandomTime);
                    startTimePlatform2 = 0;
                    isCountPlatform2 = true;
                }
                if (isCountPlatform2)
                {
                    startTimePlatform2 += 0.02f * Time.timeScale;
                    if (startTimePlatform2 > platform2Rd)
                    {
                        isCountPlatform2 = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        // A failed roll leaves platform2Count as it was, and the timer draws a new
                        // wait on the next frame.
                        if (rate < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform2].probabilityAppear)
                        {
                            // Integer range again: maxCount itself is never picked.
                            platform2Count = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform2].minCount, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform2].maxCount);
                        }
                    }
                }

                if (!isCountPlatform3)
                {
                    platform3Rd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform3].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform3].maxRandomTime);
                    startTimePlatform3 = 0;
                    isCountPlatform3 = true;
                }
                if (isCountPlatform3)
                {
                    startTimePlatform3 += 0.02f * Time.timeScale;
                    if (startTimePlatform3 > platform3Rd)
                    {
                        isCountPlatform3 = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        // Row 3 uses its own design entry and its own count, so row 2 and row 3
                        // tiles can appear in the same column.
                        if (rate < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform3].probabilityAppear)
                        {
                            platform3Count = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform3].minCount, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Platform3].maxCount);
                        }
                    }
                }

                // Spawn Creep on Platform
                if (!isCountNormalCreep)
                {
                    normalCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].maxRandomTime);
                    startTimeNormalCreep = 0;
                    isCountNormalCreep = true;
                }
                if (isCountNormalCreep)
                {
                    startTimeNormalCreep += 0.02f * Time.timeScale;
                    if (startTimeNormalCreep > normalCreepTimeRd)
                    {
                        isCountNormalCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        // Creep rolls use <=, unlike the < used for upper tiles, so
                        // probabilityAppear 0 still passes when the roll is exactly 0.
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0,1f);
                            // The row is chosen from cumulative probabilities. With
                            // probabilityOnPlatform1 0.5 and probabilityOnPlatform2 0.3, a roll of
                            // 0.4 gives row 1, 0.6 gives row 2 and 0.85 gives row 3. Whatever is
                            // left over always goes to row 3.
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].probabilityOnPlatform1)
                            {
                                // The creep appears only if a platform sits under its spawn point
                                // at the cursor, so a roll that lands over a gap spawns nothing.
                                SpawnCreepOnPlatform(normalCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.NormalCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepOnPlatform(normalCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepOnPlatform(normalCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }

                if (!isCountFlyCreep)
                {
                    flyCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].maxRandomTime);
                    startTimeFlyCreep = 0;
                    isCountFlyCreep = true;
                }
                if (isCountFlyCreep)
                {
                    startTimeFlyCreep += 0.02f * Time.timeScale;
                    if (startTimeFlyCreep > flyCreepTimeRd)
                    {
                        isCountFlyCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].probabilityOnPlatform1)
                            {
                                // Fly creeps use SpawnCreepFlyEndless, which does not check for a
                                // platform, so they appear over gaps too.
                                SpawnCreepFlyEndless(flyCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepFlyEndless(flyCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepFlyEndless(flyCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }

                if (!isCountArcherCreep)
                {
                    archerCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].maxRandomTime);
                    startTimeArcherCreep = 0;
                    isCountArcherCreep = true;
                }
                if (isCountArcherCreep)
                {
                    startTimeArcherCreep += 0.02f * Time.timeScale;
                    if (startTimeArcherCreep > archerCreepTimeRd)
                    {
                        isCountArcherCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].probabilityOnPlatform1)
                            {
                                // Archer creeps use the same ground check as normal creeps.
                                SpawnCreepOnPlatform(archerCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ArcherCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepOnPlatform(archerCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepOnPlatform(archerCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }

                if (!isCountBigCreep)
                {
                    bigCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].maxRandomTime);
                    startTimeBigCreep = 0;
                    isCountBigCreep = true;
                }
                if (isCountBigCreep)
                {
                    startTimeBigCreep += 0.02f * Time.timeScale;
                    if (startTimeBigCreep > bigCreepTimeRd)
                    {
                        isCountBigCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].probabilityOnPlatform1)
                            {
                                // Big creeps go through the general ground-checked spawn with
                                // their own row roll, not SpawnBigCreep.
                                SpawnCreepOnPlatform(bigCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.BigCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepOnPlatform(bigCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepOnPlatform(bigCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }                

                if (!isCountMovingCreep)
                {
                    movingCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].maxRandomTime);
                    startTimeMovingCreep = 0;
                    isCountMovingCreep = true;
                }
                if (isCountMovingCreep)
                {
                    startTimeMovingCreep += 0.02f * Time.timeScale;
                    if (startTimeMovingCreep > movingCreepTimeRd)
                    {
                        isCountMovingCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].probabilityOnPlatform1)
                            {
                                // Moving creeps also need a platform under the spawn point.
                                SpawnCreepOnPlatform(movingCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.MovingCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepOnPlatform(movingCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepOnPlatform(movingCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }

                if (!isCountShieldCreep)
                {
                    shieldCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].maxRandomTime);
                    startTimeShieldCreep = 0;
                    isCountShieldCreep = true;
                }
                if (isCountShieldCreep)
                {
                    startTimeShieldCreep += 0.02f * Time.timeScale;
                    if (startTimeShieldCreep > shieldCreepTimeRd)
                    {
                        isCountShieldCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].probabilityOnPlatform1)
                            {
                                // Shield creeps follow the same ground-checked path.
                                SpawnCreepOnPlatform(shieldCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.ShieldCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepOnPlatform(shieldCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepOnPlatform(shieldCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }


                if (!isCountFlyAttackCreep)
                {
                    flyAttackCreepTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].maxRandomTime);
                    startTimeFlyAttackCreep = 0;
                    isCountFlyAttackCreep = true;
                }
                if (isCountFlyAttackCreep)
                {
                    startTimeFlyAttackCreep += 0.02f * Time.timeScale;
                    if (startTimeFlyAttackCreep > flyAttackCreepTimeRd)
                    {
                        isCountFlyAttackCreep = false;
                        float rate = UnityEngine.Random.Range(0f, 1f);
                        if (rate <= scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].probabilityAppear)
                        {
                            float rate2 = UnityEngine.Random.Range(0, 1f);
                            if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].probabilityOnPlatform1)
                            {
                                // Fly attack creeps spawn without a platform check, like flyCreep.
                                SpawnCreepFlyEndless(flyAttackCreep, (int)TypePlatform.PLATFORM_1);
                            }
                            else if (rate2 < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].probabilityOnPlatform1
                                + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.FlyAttackCreep].probabilityOnPlatform2)
                            {
                                SpawnCreepFlyEndless(flyAttackCreep, (int)TypePlatform.PLATFORM_2);
                            }
                            else
                            {
                                SpawnCreepFlyEndless(flyAttackCreep, (int)TypePlatform.PLATFORM_3);
                            }
                        }
                    }
                }

                // SpawnCoin
                if (!isCountCoin)
                {
                    coinTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Gold].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Gold].maxRandomTime);
                    startTimeCoin = 0;
                    isCountCoin = true;
                }
                if (isCountCoin)
                {
                    startTimeCoin += 0.02f * Time.timeScale;
                    if (startTimeCoin > coinTimeRd)
                    {
                        isCountCoin = false;
                        // Coins have no probability roll; every time the timer fires, one coin
                        // group is spawned.
                        SpawnCoin();
                    }
                }

                // SpawnItem
                if (!isCountItem)
                {
                    itemTimeRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Item].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Item].maxRandomTime);
                    startTimeItem = 0;
                    isCountItem = true;
                }
                if (isCountItem)
                {
                    startTimeItem += 0.02f * Time.timeScale;
                    if (startTimeItem > itemTimeRd)
                    {
                        isCountItem = false;
                        float rate = UnityEngine.Random.Range(0, 1f);
                        // Items skip the probabilityAppear roll and use only the row split, so
                        // every time the timer fires, one item is spawned.
                        if (rate < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Item].probabilityOnPlatform1)
                        {
                            SpawnItemEndless((int)TypePlatform.PLATFORM_1);
                        }
                        else if (rate < scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Item].probabilityOnPlatform1
                            + scriptableObject.levelDesigns[curLevel].objectDesigns[(int)TypeObjectDesign.Item].probabilityOnPlatform2)
                        {
                            SpawnItemEndless((int)TypePlatform.PLATFORM_2);
                        }
                        else
                        {
                            SpawnItemEndless((int)TypePlatform.PLATFORM_3);
                        }
                    }
                }
            }
            else
            {
                // Other mode: the round lasts while curTime is below timeBirdHunting * 60; for
                // example, timeBirdHunting 2 gives a limit of 120.
                if (instance.curTime < Manager.instance.timeBirdHunting *60)
                {
                    UIManager.instance.SetTimeText();
                    if (!isRecall)
                    {
                        isRecall = true;
                        // The first frame of an interval only records its start; spawning waits
                        // until timeRecallCreep has passed.
                        startTimeRecall = curTime;
                    }
                    else
                    {
                        if (curTime - startTimeRecall > timeRecallCreep)
                        {
                            // The int overload excludes the upper bound, so rd is 1 or 2. It is
                            // passed as platformAppear, so only TypePlatform cases whose int value
                            // is 1 or 2 can be chosen here.
                            int rd = UnityEngine.Random.Range(1, 3);
                            SpawnCreepFlyBirdHunting(rd);
                            // Clearing the flag makes the next frame start a new interval from the
                            // current curTime.
                            isRecall = false;
                        }
                    }
                }
                else
                {
                    // The end call repeats every frame for as long as isGameRun stays true after
                    // the limit.
                    UIManager.instance.OnEndGameBirdHunting();
                }
            }
        }
    }

    /// <summary>
    /// Fills one new column at cursor x + 0.75. It places a ground tile unless a gap is pending,
    /// adds row 2 and row 3 tiles while their counts last, and may start weather or decoration
    /// effects. Update calls it only when the slot ahead is empty, and it does nothing while the
    /// game is stopped.
    /// </summary>
    public void SpawnPlatform()
    {
        if (Manager.instance.isGameRun)
        {
            // rdShowEffect is 0 to 9 and rdShowEffectDecor is 0 to 19; both upper rows reuse the
            // same decor roll.
            int rdShowEffect = UnityEngine.Random.Range(0, 10);
            int rdShowEffectDecor = UnityEngine.Random.Range(0, 20);
            int rdPlatform1 = UnityEngine.Random.Range(0, platform1s.Length);
            // The cursor moves before anything is placed, so every spawn in this call, and any
            // spawn later in Update, uses the new column's x.
            curPosPlatform1 += new Vector3(0.75f, 0, 0);
            if (deepCount > 0)
            {
                // A gap column gets no ground tile and no weather or ground-level decoration.
                deepCount--;
            }
            else
            {
                // New weather starts only while neither rain nor snow is active, and only while no
                // wind is active, so this path starts at most one weather at a time.
                if (!isRain && !isSnow)
                {
                    if (!isWind)
                    {
                        // Weather chances per column: rdShowEffect == 0 is 1 in 10. Then decor 2
                        // or 3 (2 in 20) gives rain or snow, each half the time, for 1 in 100
                        // overall; decor 0, 10 or 11 (3 in 20) gives wind, for 3 in 200.
                        if (rdShowEffect == 0)
                        {
                            if (rdShowEffectDecor == 2 || rdShowEffectDecor == 3)
                            {
                                int rdFilter = UnityEngine.Random.Range(0, 2);
                                if (rdFilter == 0)
                                {
                                    ActiveEffectRain();
                                }
                                else
                                {
                                    ActiveEffectSnow();
                                }
                            }
                            else if (rdShowEffectDecor == 0 || rdShowEffectDecor == 10 || rdShowEffectDecor == 11)
                            {
                                ActiveEffectWind();
                            }
                        }
                    }
                    // These decorations are checked apart from the wind and effect rolls, each
                    // with a 1 in 20 chance: 6 for butterfly, 1 for smoke, 5 for bird.
                    if (rdShowEffectDecor == 6)
                    {
                        SpawnEffectButterFly(new Vector3(curPosPlatform1.x, buom.transform.position.y, buom.transform.position.z));
                    }
                    else if (rdShowEffectDecor == 1)
                    {
                        SpawnEffectSmoke(new Vector3(curPosPlatform1.x, smoke.transform.position.y, smoke.transform.position.z));
                    }
                    else if (rdShowEffectDecor == 5)
                    {
                        SpawnEffectBird(new Vector3(curPosPlatform1.x, trym.transform.position.y, trym.transform.position.z));
                    }
                }
                // The ground tile is a random platform1s prefab placed at the cursor's full
                // position, including its y and z.
                ObjectPoolExtensions.Spawn(platform1s[rdPlatform1], pool, curPosPlatform1);
            }

            int rdPlatform2 = UnityEngine.Random.Range(0, platform2s.Length);
            // A row 2 tile is added while the count from the Platform2 timer is positive.
            if (platform2Count > 0)
            {
                if (!isRain && !isSnow)
                {
                    // Upper-row decoration uses the shared roll: 0 to 3 for butterfly (4 in 20), 4
                    // to 6 for bird (3 in 20), 7 to 9 for smoke (3 in 20), and nothing above 9.
                    if (rdShowEffectDecor < 4)
                    {
                        SpawnEffectButterFly(new Vector3(curPosPlatform1.x, buom.transform.position.y, buom.transform.position.z));
                    }
                    else if (rdShowEffectDecor >= 4 && rdShowEffectDecor < 7)
                    {
                        SpawnEffectBird(new Vector3(curPosPlatform1.x, trym.transform.position.y, trym.transform.position.z));
                    }
                    else if (rdShowEffectDecor >= 7 && rdShowEffectDecor < 10)
                    {
                        SpawnEffectSmoke(new Vector3(curPosPlatform1.x, smoke.transform.position.y, smoke.transform.position.z));
                    }

                }
                // Height comes from the chosen prefab's PlatformController.PointAppearPlatform2Y,
                // with z set to 0.
                ObjectPoolExtensions.Spawn(platform2s[rdPlatform2], pool, new Vector3(curPosPlatform1.x, platform2s[rdPlatform2].GetComponent<PlatformController>().PointAppearPlatform2Y, 0));
                platform2Count--;
            }

            // Row 3 also picks from platform2s.
            int rdPlatform3 = UnityEngine.Random.Range(0, platform2s.Length);
            if (platform3Count > 0)
            {
                // When both upper rows are active, this second block can spawn another copy of the
                // same decoration in the same column.
                if (!isRain && !isSnow)
                {
                    if (rdShowEffectDecor < 4)
                    {
                        SpawnEffectButterFly(new Vector3(curPosPlatform1.x, buom.transform.position.y, buom.transform.position.z));
                    }
                    else if (rdShowEffectDecor >= 4 && rdShowEffectDecor < 7)
                    {
                        SpawnEffectBird(new Vector3(curPosPlatform1.x, trym.transform.position.y, trym.transform.position.z));
                    }
                    else if (rdShowEffectDecor >= 7 && rdShowEffectDecor < 10)
                    {
                        SpawnEffectSmoke(new Vector3(curPosPlatform1.x, smoke.transform.position.y, smoke.transform.position.z));
                    }

                }
                // Row 3 uses the prefab's PointAppearPlatform3Y.
                ObjectPoolExtensions.Spawn(platform2s[rdPlatform3], pool, new Vector3(curPosPlatform1.x, platform2s[rdPlatform3].GetComponent<PlatformController>().PointAppearPlatform3Y, 0));
                platform3Count--;
            }
        }
    }

    /// <summary>
    /// Spawns a creep on the chosen row at the cursor's x. A 1-unit downward ray from the creep's
    /// spawn point must hit a collider tagged "Platform"; otherwise the call does nothing. Unknown
    /// row values do nothing.
    /// </summary>
    public void SpawnCreepOnPlatform(GameObject obj, int platformAppear)
    {
        switch (platformAppear)
        {
            case (int)TypePlatform.PLATFORM_1:
                // The height is read from the prefab's CreepController, not from any spawned tile.
                RaycastHit2D hit = Physics2D.Raycast(new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform1Y, 0), Vector2.down, 1f, layerMaskCheckSpawn);
                if (hit.collider != null && hit.collider.tag.Equals("Platform"))
                {
                    ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform1Y, 0));
                }
                break;

            case (int)TypePlatform.PLATFORM_2:
                hit = Physics2D.Raycast(new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform2Y, 0), Vector2.down, 1f, layerMaskCheckSpawn);
                if (hit.collider != null && hit.collider.tag.Equals("Platform"))
                {
                    ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform2Y, 0));
                }
                break;

            case (int)TypePlatform.PLATFORM_3:
                hit = Physics2D.Raycast(new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform3Y, 0), Vector2.down, 1f, layerMaskCheckSpawn);
                if (hit.collider != null && hit.collider.tag.Equals("Platform"))
                {
                    ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform3Y, 0));
                }
                break;
        }
    }

    /// <summary>
    /// Row 1 version of the ground-checked spawn, fixed to bigCreep.
    /// </summary>
    public void SpawnBigCreep()
    {
        RaycastHit2D hitPlatform1 = Physics2D.Raycast(new Vector3(curPosPlatform1.x, bigCreep.GetComponent<CreepController>().PointAppearPlatform1Y, 0), Vector2.down, 1f, layerMaskCheckSpawn);
        if (hitPlatform1.collider != null && hitPlatform1.collider.tag.Equals("Platform"))
        {
            ObjectPoolExtensions.Spawn(bigCreep, pool, new Vector3(curPosPlatform1.x, bigCreep.GetComponent<CreepController>().PointAppearPlatform1Y, 0));
        }
    }    

    /// <summary>
    /// Places a random trap at the row 2 or row 3 height taken from platform2s[0]. A zero-length
    /// ray is a point test, and any collider in the mask counts. PLATFORM_1 has no case, so it does
    /// nothing.
    /// </summary>
    public void SpawnTrap(int platformAppear)
    {
        int rd = UnityEngine.Random.Range(0, traps.Length);
        switch (platformAppear)
        {
            case (int)TypePlatform.PLATFORM_2:
                RaycastHit2D hitPlatform2 = Physics2D.Raycast(new Vector3(curPosPlatform1.x, platform2s[0].GetComponent<PlatformController>().PointAppearPlatform2Y, 0), Vector2.zero, 0, layerMaskCheckSpawn);
                if (hitPlatform2.collider != null)
                {
                    ObjectPoolExtensions.Spawn(traps[rd], pool, new Vector3(curPosPlatform1.x, platform2s[0].GetComponent<PlatformController>().PointAppearPlatform2Y, 0));
                }
                break;

            case (int)TypePlatform.PLATFORM_3:
                RaycastHit2D hitPlatform3 = Physics2D.Raycast(new Vector3(curPosPlatform1.x, platform2s[0].GetComponent<PlatformController>().PointAppearPlatform3Y, 0), Vector2.zero, 0, layerMaskCheckSpawn);
                if (hitPlatform3.collider != null)
                {
                    ObjectPoolExtensions.Spawn(traps[rd], pool, new Vector3(curPosPlatform1.x, platform2s[0].GetComponent<PlatformController>().PointAppearPlatform3Y, 0));
                }
                break;
        }
    }
    /// <summary>
    /// Builds a weighted list in which each item appears probabilityAppear times, then picks one
    /// entry. Weights 3 and 1 give the first item 3 chances in 4. At least one item needs a
    /// positive weight; with an empty list, itemList[rd] throws.
    /// </summary>
    public void SpawnItemEndless(int platformAppear)
    {
        List<GameObject> itemList = new List<GameObject>();
        for (int i = 0; i < items.Length; i++)
        {
            for (int j = 0; j < items[i].GetComponent<Item>().probabilityAppear; j++)
            {
                itemList.Add(items[i]);
            }
        }
        int rd = UnityEngine.Random.Range(0, itemList.Count);

        switch (platformAppear)
        {
            case (int)TypePlatform.PLATFORM_1:
                // OnStart runs after every spawn, since the pool may hand back an object that was
                // used before.
                GameObject itemp1 = ObjectPoolExtensions.Spawn(itemList[rd], pool, new Vector3(curPosPlatform1.x, itemList[rd].GetComponent<Item>().PointAppearPlatform1Y, 0));
                itemp1.GetComponent<Item>().OnStart();
                break;

            case (int)TypePlatform.PLATFORM_2:
                GameObject itemp2 = ObjectPoolExtensions.Spawn(itemList[rd], pool, new Vector3(curPosPlatform1.x, itemList[rd].GetComponent<Item>().PointAppearPlatform2Y, 0));
                itemp2.GetComponent<Item>().OnStart();
                break;

            case (int)TypePlatform.PLATFORM_3:
                GameObject itemp3 = ObjectPoolExtensions.Spawn(itemList[rd], pool, new Vector3(curPosPlatform1.x, itemList[rd].GetComponent<Item>().PointAppearPlatform3Y, 0));
                itemp3.GetComponent<Item>().OnStart();
                break;
        }
    }

    /// <summary>
    /// Coin groups keep the prefab's own y and follow a fixed cycle: indexCoin 7 spawns coins[2].
    /// </summary>
    public void SpawnCoin()
    {
        ObjectPoolExtensions.Spawn(coins[indexCoin % 5], pool, new Vector3(curPosPlatform1.x, coins[indexCoin % 5].transform.position.y, 0));
        indexCoin++;
    }

    /// <summary>
    /// Spawns a flying creep at the row height with no ground check. Unknown row values do nothing.
    /// </summary>
    public void SpawnCreepFlyEndless(GameObject obj, int platformAppear)
    {
        switch (platformAppear)
        {
            case (int)TypePlatform.PLATFORM_1:
                ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform1Y, 0));
                break;

            case (int)TypePlatform.PLATFORM_2:
                ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform2Y, 0));
                break;

            case (int)TypePlatform.PLATFORM_3:
                ObjectPoolExtensions.Spawn(obj, pool, new Vector3(curPosPlatform1.x, obj.GetComponent<CreepController>().PointAppearPlatform3Y, 0));
                break;
        }
    }

    /// <summary>
    /// Runs the same draw-wait-count steps as Update's timer blocks, but against Time.time and
    /// using its parameters; all of them are passed by value, so changes stay inside the call.
    /// </summary>
    public void LoadDataPlatform(float startTimeCount, bool isCount, float pfRd, int pfCount, int typePf)
    {
        if (!isCount)
        {
            pfRd = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[typePf].minRandomTime, scriptableObject.levelDesigns[curLevel].objectDesigns[typePf].maxRandomTime);
            startTimeCount = Time.time;
            isCount = true;
        }
        if (isCount)
        {
            Debug.Log(Time.time);
            if (Time.time - startTimeCount > pfRd)
            {
                isCount = false;
                pfCount = UnityEngine.Random.Range(scriptableObject.levelDesigns[curLevel].objectDesigns[typePf].minCount, scriptableObject.levelDesigns[curLevel].objectDesigns[typePf].maxCount);
            }
        }
    }

    /// <summary>
    /// Returns endless mode to its starting state. Every timer flag is cleared so each one draws a
    /// new wait on the next running frame; the cursor, level and pending counts go back to their
    /// starting values; and all weather is shut off.
    /// </summary>
    public void ResetDataEndless()
    {
        curTime = 0;
        curLevel = 0;

        isCountArcherCreep = false;
        isCountBigCreep = false;
        isCountCoin = false;
        isCountDeep = false;
        isCountFlyAttackCreep = false;
        isCountFlyCreep = false;
        isCountItem = false;
        isCountMovingCreep = false;
        isCountNormalCreep = false;
        isCountPlatform2 = false;
        isCountPlatform3 = false;
        isCountShieldCreep = false;
        isCountTrap = false;

        curPosPlatform1 = startPosPlatform1;
        deepCount = 0;
        platform2Count = 0;
        platform3Count = 0;

        // Stops every coroutine this component started. That includes pending DeactiveEffect waits
        // and the DestroyEffect waits that would recycle decoration objects.
        StopAllCoroutines();
        // DOKill removes the running fades without completing them, so their OnComplete callbacks
        // are not run after the reset.
        maskRain.DOKill();
        maskSnow.DOKill();
        // Both overlays are forced to transparent, because a killed fade can leave them partly
        // visible.
        maskRain.color = new Color(1, 1, 1, 0);
        maskSnow.color = new Color(1, 1, 1, 0);

        wind.SetActive(false);
        isWind = false;
        rain.SetActive(false);
        isRain = false;
        // The sun is shown again in case rain had hidden it.
        sun.SetActive(true);
        snow.SetActive(false);
        isSnow = false;
    }

    /// <summary>
    /// Resets the other mode's clock, restores the arrow allowance, and makes the next frame start
    /// a fresh spawn interval.
    /// </summary>
    public void ResetDataBirdHunting()
    {
        curTime = 0;
        curMissArrow = amountMissArrow;
        isRecall = false;
    }

    /// <summary>
    /// Picks one random mission from each dataMissions entry, shows the first three in the UI, and
    /// turns on Player's matching counters. There must be at least three entries; Player.level must
    /// be 1 or more because it is used as level - 1; and "Language" must be a valid name index (it
    /// defaults to 0).
    /// </summary>
    public void LoadDataMission()
    {
        missions.Clear();
        for(int i = 0; i < scriptableObjectMission.dataMissions.Count;i++)
        {
            // Integer range, so each entry's last mission can also be picked.
            int rd = UnityEngine.Random.Range(0, scriptableObjectMission.dataMissions[i].levelMissions.Count);
            missions.Add(scriptableObjectMission.dataMissions[i].levelMissions[rd]);
        }

        int level = Player.instance.level;
        int indexLanguage = PlayerPrefs.GetInt("Language");
        // The same three upper-cased names are pushed to the in-game, pause and second mission
        // panels, and the coin bonuses to that last panel.
        UIManager.instance.SetMissionInGame(missions[0].contentMissions[level-1].name[indexLanguage].ToUpper(), missions[1].contentMissions[level - 1].name[indexLanguage].ToUpper(), missions[2].contentMissions[level - 1].name[indexLanguage].ToUpper());
        UIManager.instance.SetMissionPausePanel(missions[0].contentMissions[level - 1].name[indexLanguage].ToUpper(), missions[1].contentMissions[level - 1].name[indexLanguage].ToUpper(), missions[2].contentMissions[level - 1].name[indexLanguage].ToUpper());
        UIManager.instance.SetMissionPreenPanel(missions[0].contentMissions[level - 1].name[indexLanguage].ToUpper(), missions[1].contentMissions[level - 1].name[indexLanguage].ToUpper(), missions[2].contentMissions[level - 1].name[indexLanguage].ToUpper());
        UIManager.instance.SetCoinBonusMissionPreenPanel(missions[0].contentMissions[level - 1].coinBonus, missions[1].contentMissions[level - 1].coinBonus, missions[2].contentMissions[level - 1].coinBonus);

        // Each mission turns on its Player counter and sets the target for the current level. If
        // two missions share a type, the later one's target wins. A type with no case here sets no
        // counter.
        for (int i = 0; i < missions.Count; i++)
        {
            switch (missions[i].typeMission)
            {
                case TypeMission.ComboKill:
                    Player.instance.isCountComboKill = true;
                    Player.instance.countComboKill = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.EatHealItem:
                    Player.instance.isCountEatHealItem = true;
                    Player.instance.countEatHealItem = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.EatShieldItem:
                    Player.instance.isCountEatShieldItem = true;
                    Player.instance.countEatShieldItem = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.EatTrippleShotItem:
                    Player.instance.isCountEatTrippleShotItem = true;
                    Player.instance.countEatTrippleShotItem = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillAnyCreep:
                    Player.instance.isCountKillAnyCreep = true;
                    Player.instance.countKillAnyCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillArcherCreep:
                    Player.instance.isCountKillArcherCreep = true;
                    Player.instance.countKillArcherCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillBigCreep:
                    Player.instance.isCountKillBigCreep = true;
                    Player.instance.countKillBigCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillFlyAttackCreep:
                    Player.instance.isCountKillFlyAttackCreep = true;
                    Player.instance.countKillFlyAttackCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillFlyCreep:
                    Player.instance.isCountKillFlyCreep = true;
                    Player.instance.countKillFlyCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillMovingCreep:
                    Player.instance.isCountKillMovingCreep = true;
                    Player.instance.countKillMovingCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillNormalCreep:
                    Player.instance.isCountKillNormalCreep = true;
                    Player.instance.countKillNormalCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.KillShieldCreep:
                    Player.instance.isCountKillShieldCreep = true;
                    Player.instance.countKillShieldCreep = missions[i].contentMissions[level - 1].count;
                    break;

                case TypeMission.RunDistance:
                    Player.instance.isCountRunDistance = true;
                    Player.instance.countRunDistance = missions[i].contentMissions[level - 1].count;
                    break;
            }
        }
    }

    /// <summary>
    /// Spawns one fly creep just off the right or left of the screen and starts it moving across.
    /// xcreateFly is the world x of the screen's right edge plus 1.5; the left spawn uses its
    /// negative, which mirrors around x = 0. For example, a right edge at 8.9 gives spawn points at
    /// 10.4 and -10.4.
    /// </summary>
    public void SpawnCreepFlyBirdHunting(int platformAppear)
    {
        float xcreateFly = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x + 1.5f;
        float speedRandom = UnityEngine.Random.Range(minSpeed, maxSpeed);
        // Even split between the two sides: 0 starts at the right edge moving right to left, and 1
        // starts at the left edge moving left to right.
        int rd = UnityEngine.Random.Range(0, 2);
        switch (platformAppear)
        {
            case (int)TypePlatform.PLATFORM_1:
                if (rd == 0)
                {
                    // Height comes from the prefab's FlyCreep component, and speedRandom is drawn
                    // once per call from [minSpeed, maxSpeed].
                    GameObject flyCreepRight = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform1Y, 0));
                    flyCreepRight.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.RIGHT_TO_LEFT, speedRandom);
                }
                else
                {
                    GameObject flyCreepLeft = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(-xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform1Y, 0));
                    flyCreepLeft.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.LEFT_TO_RIGHT, speedRandom);
                }                
                break;

            case (int)TypePlatform.PLATFORM_2:
                if (rd == 0)
                {
                    GameObject flyCreepRight = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform2Y, 0));
                    flyCreepRight.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.RIGHT_TO_LEFT, speedRandom);
                }
                else
                {
                    GameObject flyCreepLeft = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(-xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform2Y, 0));
                    flyCreepLeft.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.LEFT_TO_RIGHT, speedRandom);
                }
                break;

            case (int)TypePlatform.PLATFORM_3:
                if (rd == 0)
                {
                    GameObject flyCreepRight = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform3Y, 0));
                    flyCreepRight.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.RIGHT_TO_LEFT, speedRandom);
                }
                else
                {
                    GameObject flyCreepLeft = ObjectPoolExtensions.Spawn(flyCreep, pool, new Vector3(-xcreateFly, flyCreep.GetComponent<FlyCreep>().PointAppearPlatform3Y, 0));
                    flyCreepLeft.GetComponent<FlyCreep>().OnStartBirdHunting((int)TypeFlyMove.LEFT_TO_RIGHT, speedRandom);
                }
                break;
        }
    }

    /// <summary>
    /// Same weighted pick as SpawnItemEndless, but only items at indices 0, 3 and 4 can enter the
    /// list. At least one of them must have a positive weight, or the empty-list pick throws.
    /// </summary>
    public void SpawnItemBirdHunting(Vector3 posAppear)
    {
        List<GameObject> itemList = new List<GameObject>();
        for (int i = 0; i < items.Length; i++)
        {
            if (i == 0 || i == 3 || i == 4)
            {
                for (int j = 0; j < items[i].GetComponent<Item>().probabilityAppear; j++)
                {
                    itemList.Add(items[i]);
                }
            }
        }
        int rd = UnityEngine.Random.Range(0, itemList.Count);

        GameObject itemFly = ObjectPoolExtensions.Spawn(itemList[rd], pool, posAppear);
        // OnStart readies the pooled item at the given position.
        itemFly.GetComponent<Item>().OnStart();
    }

    /// <summary>
    /// Spawns a butterfly effect and recycles it after 6 seconds of scaled time.
    /// </summary>
    public void SpawnEffectButterFly(Vector3 posSpawn)
    {
        GameObject objEffect = ObjectPoolExtensions.Spawn(buom, pool, posSpawn);
        StartCoroutine(DestroyEffect(objEffect, 6));
    }

    /// <summary>
    /// Smoke follows the same 6-second spawn-and-recycle cycle.
    /// </summary>
    public void SpawnEffectSmoke(Vector3 posSpawn)
    {
        GameObject objEffect = ObjectPoolExtensions.Spawn(smoke, pool, posSpawn);
        StartCoroutine(DestroyEffect(objEffect, 6));
    }

    /// <summary>
    /// Bird effect, same 6-second cycle.
    /// </summary>
    public void SpawnEffectBird(Vector3 posSpawn)
    {
        GameObject objEffect = ObjectPoolExtensions.Spawn(trym, pool, posSpawn);
        StartCoroutine(DestroyEffect(objEffect, 6));
    }

    /// <summary>
    /// Int overload, so the wind lasts 3, 4, 5 or 6 seconds before DeactiveEffect hides it and
    /// clears isWind.
    /// </summary>
    public void ActiveEffectWind()
    {
        wind.SetActive(true);
        isWind = true;
        float timeDestroy = UnityEngine.Random.Range(3, 7);
        StartCoroutine(DeactiveEffect(wind, timeDestroy));
    }

    public void ActiveEffectRain()
    {
        // The flag is set before the fade starts, so no weather or decoration can begin during the
        // one-second fade-in.
        isRain = true;
        // Fades the overlay to alpha 1 over one second, then starts the rain.
        maskRain.DOColor(new Color(1, 1, 1, 1), 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => InitialRain());
    }

    public void ActiveEffectSnow()
    {
        isSnow = true;
        // Snow uses its own overlay and the same one-second fade-in.
        maskSnow.DOColor(new Color(1, 1, 1, 1), 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => InitialSnow());
    }    

    public void InitialRain()
    {
        // Rain hides the sun; snow does not.
        rain.SetActive(true);
        sun.SetActive(false);

        // Int overload, so the rain lasts 8 or 9 seconds.
        float timeDestroy = UnityEngine.Random.Range(8, 10);
        StartCoroutine(DeactiveEffect(rain, timeDestroy));
    }

    public void InitialSnow()
    {
        snow.SetActive(true);

        // Int overload, so the snow lasts 12, 13 or 14 seconds.
        float timeDestroy = UnityEngine.Random.Range(12, 15);
        StartCoroutine(DeactiveEffect(snow, timeDestroy));
    }

    /// <summary>
    /// Runs when the rain overlay's fade-out finishes; only then can new weather or decoration
    /// start.
    /// </summary>
    public void DestroyRain()
    {
        isRain = false;
        sun.SetActive(true);
    }

    /// <summary>
    /// Runs when the snow overlay's fade-out finishes.
    /// </summary>
    public void DestroySnow()
    {
        isSnow = false;
    }

    /// <summary>
    /// After the wait, hides the given object, then picks the cleanup from the flags rather than
    /// from obj: rain fade-out first, then snow fade-out, then clearing wind. Through SpawnPlatform
    /// only one of the three is ever set, so the flag matches the object being ended.
    /// </summary>
    public IEnumerator DeactiveEffect(GameObject obj, float timeDestroy)
    {
        yield return new WaitForSeconds(timeDestroy);
        obj.SetActive(false);
        if (isRain)
        {
            maskRain.DOColor(new Color(1, 1, 1, 0), 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => DestroyRain());
        }
        else if (isSnow)
        {
            maskSnow.DOColor(new Color(1, 1, 1, 0), 1).SetEase(Ease.Linear).SetLoops(1).OnComplete(() => DestroySnow());
        }
        else if (isWind)
        {
            isWind = false;
        }
    }

    /// <summary>
    /// Returns a spawned effect to the pool after the given number of seconds of scaled time.
    /// </summary>
    public IEnumerator DestroyEffect(GameObject obj, float timeDestroy)
    {
        yield return new WaitForSeconds(timeDestroy);
        ObjectPoolExtensions.Recycle(obj);
    }
}
