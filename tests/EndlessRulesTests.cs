/*
 * Checks the endless run's rules by rewriting level 0's object designs, starting a run through the
 * UI, stepping frames, and then reading live objects and DataManager state. Design writes one
 * edited design back by its enum index. Quiet pushes every spawn timer out of reach, and Every
 * turns on one kind with a fixed timer, count and row. Tests call Quiet before Every, because
 * Every edits only one kind. New compares the live components before and after an action to
 * isolate what that action created. GroundGaps walks the laid columns to find missing ground
 * tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules of the endless run: building, spawns, weather, pick-ups, missions.</summary>
public class EndlessRulesTests : Play
{
    /// <summary>
    /// Shorthand for the DataManager singleton that every helper and test reads and edits.
    /// </summary>
    static DataManager Dm => DataManager.instance;

    /// <summary>
    /// Applies change to level 0's design for kind and stores the returned value back at index
    /// (int)kind. Callers therefore edit and return the design rather than relying on an in-place
    /// change.
    /// </summary>
    static void Design(TypeObjectDesign kind, Func<ObjectDesign, ObjectDesign> change)
    {
        var designs = Dm.scriptableObject.levelDesigns[0].objectDesigns;
        designs[(int)kind] = change(designs[(int)kind]);
    }

    /// <summary>Level 0 with every timer out of reach: only ground is built.</summary>
    static void Quiet()
    {
        // Both random-time bounds are set to 1000 for every kind, far beyond any wait used here.
        // Unless a test re-enables a kind afterwards, only ground is built.
        foreach (TypeObjectDesign k in Enum.GetValues(typeof(TypeObjectDesign)))
            Design(k, d => { d.minRandomTime = d.maxRandomTime = 1000; return d; });
    }

    /// <summary>
    /// Fixes one kind's timer and count and makes it always appear. p1 and p2 are the chances of
    /// landing on rows 1 and 2. As the first test shows, (0, 0) leaves every spawn to row 3.
    /// </summary>
    static void Every(TypeObjectDesign kind, float time, int count = 1, float p1 = 1, float p2 = 0)
    {
        Design(kind, d => { d.minRandomTime = d.maxRandomTime = time; d.minCount = d.maxCount = count; d.probabilityAppear = 1; d.probabilityOnPlatform1 = p1; d.probabilityOnPlatform2 = p2; return d; });
    }

    /// <summary>
    /// Places the item prefab at this index on the hero and steps one frame so it is picked up
    /// before the caller checks the effect. In these tests index 1 heals and index 2 is the shield.
    /// </summary>
    static void Eat(int item)
    {
        Spawn<Item>(Dm.items[item], Player.instance.transform.position.x, Player.instance.transform.position.y);
        Engine.Frame();
    }

    /// <summary>
    /// Returns only the components of type T that appeared during spawn, by removing the ones that
    /// were live before. Objects destroyed in between are not counted.
    /// </summary>
    static List<T> New<T>(Action spawn) where T : Component
    {
        var before = Live<T>().ToList();
        spawn();
        return Live<T>().Except(before).ToList();
    }

    /// <summary>
    /// Calls SpawnItemEndless(0) n times and returns the items created, so the weighting tests can
    /// count kinds over a batch.
    /// </summary>
    static List<Item> Items(int n) => New<Item>(() => { for (int i = 0; i < n; i++) Dm.SpawnItemEndless(0); });

    /// <summary>
    /// Reseeds Unity's generator with 0, 1, 2 and so on before each SpawnPlatform. Each call
    /// therefore rolls the same outcome on every run, which the weather tests depend on.
    /// </summary>
    static void Platforms(int seeds)
    {
        for (int s = 0; s < seeds; s++) { UnityEngine.Random.InitState(s); Dm.SpawnPlatform(); }
    }

    /// <summary>
    /// Counts the active weather objects; the weather tests expect this to be 1.
    /// </summary>
    static int Weathers() => new[] { Dm.rain, Dm.snow, Dm.wind }.Count(g => g.activeSelf);

    /// <summary>
    /// Matches a Platform-tagged object on the ground row within 0.01 of x. The tolerance absorbs
    /// float drift from the repeated 0.75 column steps.
    /// </summary>
    static bool GroundAt(float x) => Live<PlatformController>().Any(p =>
        p.CompareTag("Platform") && p.transform.position.y == GameScene.GroundY && Mathf.Abs(p.transform.position.x - x) < 0.01f);

    /// <summary>Columns laid so far (1 = first) without a ground tile.</summary>
    static int[] GroundGaps()
    {
        float x0 = Dm.startPosPlatform1.x;
        // Column c sits at x0 + 0.75·c, and the column count is the laid distance divided by 0.75,
        // rounded. For example, a build position 3.0 past the start checks 4 columns: 0.75, 1.5,
        // 2.25 and 3.0.
        return Enumerable.Range(1, Mathf.RoundToInt((Dm.curPosPlatform1.x - x0) / 0.75f)).Where(c => !GroundAt(x0 + 0.75f * c)).ToArray();
    }

    [Fact]
    public void SpawnRollPutsCreepsOnTheRowOfItsBand()
    {
        var fly = Dm.flyCreep.GetComponent<FlyCreep>();
        // Each case gives the row-1 and row-2 chances and the height every fly creep must appear
        // at: (1,0) gives row 1, (0,1) gives row 2, and (0,0) gives row 3.
        foreach (var (p1, p2, y) in new[] { (1f, 0f, fly.PointAppearPlatform1Y), (0f, 1f, fly.PointAppearPlatform2Y), (0f, 0f, fly.PointAppearPlatform3Y) })
        {
            Quiet();
            Every(TypeObjectDesign.FlyCreep, 0.1f, p1: p1, p2: p2);
            Run("click UIManager.PressedEndlessBtn", "wait 50");
            var ys = Live<FlyCreep>().Select(c => c.transform.position.y).ToList();
            // Requires at least five creeps from the 0.1 timer, so the Assert.All check below
            // cannot pass on an empty list.
            Assert.True(ys.Count >= 5);
            Assert.All(ys, v => Assert.Equal(y, v, 3));
        }
    }

    [Fact]
    public void CreepSpawnOverAGapIsDropped()
    {
        Quiet();
        Every(TypeObjectDesign.Deep, 0.9f, count: 5); // a gap after 45 frames
        Run("click UIManager.PressedEndlessBtn", "wait 40");
        // Tries a creep on row 1 at the current build position, so the outcome depends on whether
        // a ground tile was just laid there.
        Action spawn = () => Dm.SpawnCreepOnPlatform(Dm.normalCreep, (int)TypePlatform.PLATFORM_1);
        Assert.True(GroundAt(Dm.curPosPlatform1.x));
        Assert.Single(New<NormalCreep>(spawn));
        // Twenty frames later the gap has reached the build position, and the same call must
        // create no creep.
        Run("wait 20");
        Assert.False(GroundAt(Dm.curPosPlatform1.x));
        Assert.Empty(New<NormalCreep>(spawn));
    }

    [Fact]
    public void AGapLeavesNoGroundTileForItsCount()
    {
        Quiet();
        Every(TypeObjectDesign.Deep, 0.3f, count: 3);
        Run("click UIManager.PressedEndlessBtn", "wait 25");
        // A count of 3 must leave three missing columns. The check gaps[2] == gaps[0] + 2 makes
        // them consecutive, such as columns 7, 8 and 9.
        int[] gaps = GroundGaps();
        Assert.Equal(3, gaps.Length);
        Assert.Equal(gaps[0] + 2, gaps[2]);
    }

    [Fact]
    public void LevelRisesWithDistanceAndStopsAtTheLast()
    {
        var levels = Dm.scriptableObject.levelDesigns;
        // Level i ends at distance 2·(i+1). With three levels, for example, the bounds are 2, 4
        // and 6.
        for (int i = 0; i < levels.Count; i++) { var l = levels[i]; l.maxDistance = 2 * (i + 1); levels[i] = l; }
        Run("click UIManager.PressedEndlessBtn");
        // Cumulative totals of 10, 40, 65 and 115 frames are checked against levels 0, 1, 2 and 2.
        // The last step shows curLevel stays on the final index once distance passes its bound.
        foreach (var (frames, level) in new[] { (10, 0), (30, 1), (25, 2), (50, 2) })
        {
            Engine.Frames(frames);
            Assert.Equal(level, Dm.curLevel);
        }
        // Distance keeps growing past the final bound of 2·Count, so reaching the last level does
        // not stop the run.
        Assert.True(Dm.curTime > 2 * levels.Count);
    }

    [Fact]
    public void ItemPickIsWeightedByProbabilityAppear()
    {
        Quiet();
        Run("click UIManager.PressedEndlessBtn");
        // Weights are 0 for index 0 and 1 for indexes 1 to 4. SlowDownItem must never be drawn,
        // and all four other kinds must show up in 40 draws.
        for (int i = 0; i < 5; i++) Dm.items[i].GetComponent<Item>().probabilityAppear = i == 0 ? 0 : 1;
        var kinds = Items(40).Select(i => i.GetType()).ToList();
        Assert.DoesNotContain(typeof(SlowDownItem), kinds);
        Assert.Equal(4, kinds.Distinct().Count());
        // Only index 2 has weight (3), and all 20 draws must be ShieldItem. The pick therefore
        // depends on relative weight, not on a weight of 1.
        for (int i = 0; i < 5; i++) Dm.items[i].GetComponent<Item>().probabilityAppear = i == 2 ? 3 : 0;
        var sole = Items(20);
        Assert.Equal(20, sole.Count);
        Assert.All(sole, i => Assert.IsType<ShieldItem>(i));
    }

    [Fact]
    public void CoinsCycleThroughTheFivePrefabs()
    {
        // Gives each coin prefab its own name and height, so a spawned clone shows which prefab
        // was used and that its height was kept.
        for (int i = 0; i < 5; i++)
        {
            Dm.coins[i].name = "Coin" + i;
            Dm.coins[i].transform.position = new Vector3(0, -2 + 0.25f * i, 0);
        }
        Run("click UIManager.PressedEndlessBtn");
        // Twelve spawns check that the order wraps around: spawn i uses prefab i % 5, so spawns 5
        // and 10 reuse Coin0 at y = -2.
        for (int i = 0; i < 12; i++)
        {
            // Picks the single Coin-tagged transform among all transforms the spawn created.
            var coin = New<Transform>(Dm.SpawnCoin).Single(t => t.CompareTag("Coin"));
            Assert.Equal("Coin" + i % 5 + "(Clone)", coin.name);
            Assert.Equal(-2 + 0.25f * (i % 5), coin.position.y, 3);
        }
    }

    [Fact]
    public void OnlyOneWeatherAtATime()
    {
        Quiet();
        Run("click UIManager.PressedEndlessBtn");
        // Rain is started directly, and then the seeded rolls include wind. The wind must not come
        // on while rain is active.
        Dm.ActiveEffectRain();
        Platforms(200); // seeds 16 and 81 roll wind, 83 rain, 192 snow
        Assert.False(Dm.wind.activeSelf);
        Run("wait 60");
        Assert.True(Dm.rain.activeSelf);
        Assert.False(Dm.snow.activeSelf || Dm.wind.activeSelf);
        // After 600 more frames the rain has ended, and a second batch of rolls must leave exactly
        // one weather active.
        Run("wait 600");
        Assert.False(Dm.rain.activeSelf);
        Platforms(200);
        Run("wait 60");
        Assert.Equal(1, Weathers());
    }

    [Fact]
    public void NewRunStartsClearOfTheLastRunsGapAndWeather()
    {
        Quiet();
        Every(TypeObjectDesign.Deep, 2, count: 3);
        Run("click UIManager.PressedEndlessBtn", "wait 101", "click UIManager.PressedHomeBtn"); // left with a gap drawn
        // Starts the next run from the handler directly and lays 30 platforms straight away,
        // before any frame runs.
        UIManager.instance.PressedEndlessBtn();
        Platforms(30);
        Assert.Empty(GroundGaps()); // else the hero falls at once
        Relaunch();
        Quiet();
        Run("click UIManager.PressedEndlessBtn");
        Dm.ActiveEffectRain();
        Run("wait 10", "click UIManager.PressedHomeBtn"); // left during the rain's fade-in
        // The run was left during the rain's fade-in. The new run's rolled wind must not overlap a
        // leftover rain.
        UIManager.instance.PressedEndlessBtn();
        Platforms(200); // seed 16 rolls wind
        Run("wait 60");
        Assert.Equal(1, Weathers());
        Run("click UIManager.PressedHomeBtn"); // left during the wind
        // The run was left while the wind was active. The next run's rolls must be able to turn
        // the wind on again, with no frame stepped in between.
        UIManager.instance.PressedEndlessBtn();
        Platforms(200);
        Assert.True(Dm.wind.activeSelf);
    }

    [Fact]
    public void HealthPickupHealsTwoUpToTheMaxOfTheHeroInUse()
    {
        PlayerPrefs.SetInt("Player1", 1);
        PlayerPrefs.SetInt("Player", 1); // hero 1, maxHp 6, in use
        Relaunch();
        Quiet();
        Run("click UIManager.PressedEndlessBtn");
        var p = Player.instance;
        // Case (1, 6): one hit takes hp from 6 to 5, and the heal of 2 is capped at hero 1's max
        // of 6. Case (4, 4): four hits take hp from 6 to 2, and the heal brings it to 4.
        foreach (var (hits, healed) in new[] { (1, 6), (4, 4) })
        {
            for (int i = 0; i < hits; i++) p.OnAttackedByHit();
            Eat(1);
            Assert.Equal(healed, p.curHp);
        }
    }

    [Fact]
    public void MissionPaysOnceAndAllThreeRaiseTheLevelOnce()
    {
        var groups = Dm.scriptableObjectMission.dataMissions;
        var picks = new[] { (TypeMission.EatHealItem, 1), (TypeMission.EatShieldItem, 1), (TypeMission.RunDistance, 3) };
        for (int g = 0; g < 3; g++) // one mission a group, two levels: 60/60/50 coins, then 150 each
        {
            // Takes the first mission of the wanted type from any group, keeps its first two
            // levels with the count replaced, and makes it the only mission of group g.
            var m = groups.SelectMany(d => d.levelMissions).First(x => x.typeMission == picks[g].Item1);
            m.contentMissions = m.contentMissions.Take(2).Select(c => { c.count = picks[g].Item2; return c; }).ToList();
            groups[g] = new DataMission { levelMissions = new List<Mission> { m } };
        }
        Quiet();
        Run("click UIManager.PressedEndlessBtn");
        var p = Player.instance;
        // One heal completes group 0's first-level mission and pays 60. Only mission 0's text gets
        // the check mark.
        Eat(1);
        Assert.Equal(60, p.coin);
        Assert.StartsWith("\u2713", Text("missionInGameTxt0"));
        Assert.DoesNotContain("\u2713", Text("missionInGameTxt1"));
        // A second heal, a direct CheckMissionItem call and then a shield add only the shield's
        // 60, for 120 in total. The level stays 1 while the distance mission is still open.
        Eat(1);
        p.CheckMissionItem();
        Eat(2);
        Assert.Equal(120, p.coin);
        Assert.Equal(1, p.level);
        // The distance mission then pays 50, for 170. With all three done, the level rises once to
        // 2 and is saved under LevelPlayer.
        Run("wait 90");
        Assert.Equal(170, p.coin);
        Assert.Equal(2, p.level);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelPlayer"));
        // The new run uses the second-level entries at 150 each: 170 + 3·150 = 620. Only two
        // levels were kept, so the level stays at 2.
        Run("click UIManager.PressedHomeBtn", "click UIManager.PressedEndlessBtn");
        Eat(1); Eat(2);
        Run("wait 60");
        Assert.Equal(620, p.coin);
        Assert.Equal(2, p.level);
    }

    [Fact]
    public void EachCreepWakesNearTheCameraAndAttacksItsWay()
    {
        Quiet();
        // With the hero stopped, the spawn offsets from x stay fixed throughout the waits.
        Player.instance.speedMove = 0;
        Run("click UIManager.PressedEndlessBtn", "wait 30");
        float x = Player.instance.transform.position.x, ground = GameScene.GroundY + 0.75f;
        // The creep at x + 20 must not be alive after 30 frames, while the six nearer creeps must
        // be.
        var far = Spawn<NormalCreep>(Dm.normalCreep, x + 20, ground);
        var big = Spawn<BigCreep1>(Dm.bigCreep, x + 6, ground);
        var fly = Spawn<FlyCreep>(Dm.flyCreep, x + 3, GameScene.GroundY + 4.5f);
        var archer = Spawn<ArcherCreep>(Dm.archerCreep, x + 7, ground);
        var diver = Spawn<FlyAttackCreep>(Dm.flyAttackCreep, x + 2.5f, GameScene.GroundY + 3.3f);
        var walker = Spawn<MovingCreep>(Dm.movingCreep, x + 4, ground);
        var shield = Spawn<ShieldCreep>(Dm.shieldCreep, x + 8, ground);
        Run("wait 30");
        Assert.False(far.isAlive);
        Assert.All(new CreepController[] { big, fly, archer, diver, walker, shield }, c => Assert.True(c.isAlive));
        // The checks require one bullet moving left at 7 and one moving straight down at 7, plus
        // an enemy arrow in flight. The diver must be below its start height and the walker left
        // of its start.
        Assert.Contains(Live<BulletController>(), b => b.horizontalSpeed == -7 && b.verticalSpeed == 0);
        Assert.Contains(Live<BulletController>(), b => b.horizontalSpeed == 0 && b.verticalSpeed == -7);
        Assert.Contains(Live<ArrowController>(), a => a.ownArrow == OwnArrow.Enemy && a.isFly);
        Assert.True(diver.transform.position.y < GameScene.GroundY + 3.3f);
        Assert.True(walker.transform.position.x < x + 4);
        Run("wait 45");
        // After 45 more frames the shield creep's animation history must contain roar, and the
        // hero must be below max hp.
        Assert.Contains("roar", shield.creep.state.history);
        Assert.True(Player.instance.curHp < Player.instance.maxHp[0]);
    }

    [Fact]
    public void EachCreepKillCountsForItsOwnMission()
    {
        // Each mission name also names a Player field, countKill plus that name, which is read and
        // written by reflection.
        var kinds = new (GameObject prefab, string mission)[] { (Dm.normalCreep, "NormalCreep"), (Dm.flyCreep, "FlyCreep"),
            (Dm.archerCreep, "ArcherCreep"), (Dm.bigCreep, "BigCreep"), (Dm.flyAttackCreep, "FlyAttackCreep"),
            (Dm.movingCreep, "MovingCreep"), (Dm.shieldCreep, "ShieldCreep") };
        foreach (var kind in kinds)
        {
            foreach (var k in kinds)
            {
                // Every counter is reset to 5 before each kind, so earlier decrements do not carry
                // over.
                typeof(Player).GetField("countKill" + k.mission).SetValue(Player.instance, 5);
            }
            Player.instance.countKillAnyCreep = 5;
            // Spawned far off at (30, 0), with CountMission called directly instead of killing the
            // creep.
            Spawn<CreepController>(kind.prefab, 30, 0).CountMission();
            // One kill lowers the any-creep counter and that kind's own counter from 5 to 4. Every
            // other kind's counter stays at 5.
            Assert.Equal(4, Player.instance.countKillAnyCreep);
            foreach (var k in kinds)
            {
                Assert.Equal(k.mission == kind.mission ? 4 : 5, typeof(Player).GetField("countKill" + k.mission).GetValue(Player.instance));
            }
        }
    }
}
