/*
 * Plays each feature the way a player would: Run clicks UI handlers by name and waits a set number
 * of frames. The tests then check the game singletons (Manager, Player, DataManager, ShopManager,
 * UIManager) and label texts found by object name. Some tests first set state directly, such as
 * coins, PlayerPrefs entries or a spawn timer. Relaunch is used where a test checks what survives
 * a fresh start. The aiming test drives the mouse through Input and steps Engine frames by hand
 * between moves.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does (run, hunt, aim, creeps, pick-ups, keys, missions, shop, language, rate, hero, sound, pause), each started the way a player starts it.</summary>
public class GameTests : Play
{
    [Fact]
    public void EndlessRunBuildsTheLevelAndEndsWithItsPanel()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 30");
        Vector3 next = DataManager.instance.curPosPlatform1;   // a coin where the next ground tile goes
        // Puts a coin exactly on the next ground column before the tile is laid there.
        Spawn<Transform>(DataManager.instance.coins[0], next.x + 0.75f, next.y);
        Run("wait 20");
        // Ground building must carry on past that spot even though a coin occupies it.
        Assert.True(DataManager.instance.curPosPlatform1.x > next.x + 1);
        Run("wait 550");
        var hero = Player.instance.transform.position;
        Assert.Contains(Live<PlatformController>(), p => p.CompareTag("Platform") && p.transform.position.x > hero.x + 8);
        Assert.True(DataManager.instance.curTime > 20);
        // The label floors curTime and appends m, so 23.7 shows as 23m.
        Assert.Equal(Mathf.FloorToInt(DataManager.instance.curTime) + "m", Text("distanceTxt"));
        Assert.NotEmpty(Live<CreepController>());

        // Hits the hero until the run ends, at most five times. The loop stops once isGameRun is
        // false, and the one-frame wait lets the end panel appear.
        for (int i = 0; i < 5 && Manager.instance.isGameRun; i++)
        {
            Player.instance.OnAttackedByHit();
        }
        Run("wait 1");
        Assert.False(Manager.instance.isGameRun);
        Assert.True(Find("endEndlessPanel").activeSelf);
        Assert.Equal(Mathf.FloorToInt(DataManager.instance.curTime) + "m", Text("distanceEndlessTxt"));
    }

    [Fact]
    public void BirdHuntSendsBirdsAndEndsOnTheClock()
    {
        Run("click UIManager.PressedBirdHuntingBtn", "wait 490");
        Assert.True(Live<FlyCreep>().Count() >= 3);
        // The hunt clock must read 0:51 after 490 frames, and the hunt must be over after 2600
        // more.
        Assert.Equal("0:51", Text("timeTxt"));
        Run("wait 2600");
        Assert.False(Manager.instance.isGameRun);
        Assert.True(Find("endBirdHuntingPanel").activeSelf);
    }

    [Fact]
    public void DragAimsWithHintDotsAndTheArrowKillsACreep()
    {
        Run("click UIManager.PressedBirdHuntingBtn");
        // Places a bird at x 3 at the torso's height and starts it with OnStartBirdHunting(0, 0),
        // as a hunt would.
        var bird = Spawn<FlyCreep>(DataManager.instance.flyCreep, 3, Manager.instance.torsoTarget[0].position.y);
        bird.OnStartBirdHunting(0, 0);
        Input.SetMousePosition(new Vector3(960, 540, 0));
        Input.SetMouseButton(0, true);
        Engine.Frame();
        // Presses at the screen centre and drags 300 px left. After two held frames the aim must
        // show 6 HintFire dots.
        Input.SetMousePosition(new Vector3(660, 540, 0));
        Engine.Frames(2);
        Assert.Equal(6, Live<Transform>().Count(t => t.CompareTag("HintFire")));

        int coins = Player.instance.coin;
        // Releasing the button fires the arrow. Within 20 frames the bird must be dead, the kill
        // count and combo must be 1, the coins must rise by the bird's gold, the dots must be
        // gone, and a hit effect must exist.
        Input.SetMouseButton(0, false);
        Engine.Frames(20);
        Assert.False(bird.isAlive);
        Assert.Equal(1, Player.instance.killCount);
        Assert.Equal(1, Player.instance.combo);
        Assert.Equal(coins + bird.gold, Player.instance.coin);
        Assert.DoesNotContain(Live<Transform>(), t => t.CompareTag("HintFire"));
        Assert.Contains(Live<Transform>(), t => t.name.StartsWith("EffectHit"));

        Player.instance.isTrippleArrow = true;
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Input.SetMousePosition(new Vector3(960, 540, 0));
        Engine.Frames(2);
        // With triple arrow on, the next aim must show 18 dots, which is 3 arrows × 6.
        Assert.Equal(18, Live<Transform>().Count(t => t.CompareTag("HintFire")));
    }

    [Fact]
    public void CreepHitsCostHpUnlessShielded()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 20");
        var hero = Player.instance.transform.position;
        Spawn<NormalCreep>(DataManager.instance.normalCreep, hero.x + 1, hero.y);
        Run("wait 20");
        // One hit takes hp from 5 to 4, so the bar's fill is 4 / 5 = 0.8.
        Assert.Equal(4, Player.instance.curHp);
        Assert.Equal(0.8f, Find("healthBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

        // With the shield set, a second creep at the same offset must leave hp at 4.
        Player.instance.isShield = true;
        hero = Player.instance.transform.position;
        Spawn<NormalCreep>(DataManager.instance.normalCreep, hero.x + 1, hero.y);
        Run("wait 20");
        Assert.Equal(4, Player.instance.curHp);
    }

    [Fact]
    public void PickUpsHealAndSlowTimeUntilTheirTimerEnds()
    {
        // Only the items this test puts in the hero's way.
        var designs = DataManager.instance.scriptableObject.levelDesigns[0].objectDesigns;
        var itemTimer = designs[(int)TypeObjectDesign.Item];
        itemTimer.minRandomTime = itemTimer.maxRandomTime = 1000;
        // The edited design is assigned back at its index so the changed timer takes effect.
        designs[(int)TypeObjectDesign.Item] = itemTimer;
        Run("click UIManager.PressedEndlessBtn", "wait 20");
        Player.instance.curHp = 2;
        var hero = Player.instance.transform.position;
        // OnStart is called on each placed item before the hero runs into it.
        Spawn<HpItem>(DataManager.instance.items[1], hero.x + 3, hero.y).OnStart();
        Spawn<SlowDownItem>(DataManager.instance.items[0], hero.x + 4, hero.y).OnStart();
        Run("wait 60");
        // The heal takes hp from 2 to 4. The slow-down sets both time scale and player audio pitch
        // to 0.6, and both items must be used up.
        Assert.Equal(4, Player.instance.curHp);
        Assert.Equal(0.6f, Time.timeScale, 3);
        Assert.Equal(0.6f, AudioManager.instance.audioSourcePlayer.pitch, 3);
        Assert.Empty(Live<Item>());

        // After 500 more frames the slow-down has ended, and the time scale, curTimeScale and
        // pitch must all be back at 1.
        Run("wait 500");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Player.instance.curTimeScale);
        Assert.Equal(1f, AudioManager.instance.audioSourcePlayer.pitch);
    }

    [Fact]
    public void KeysJumpAndUseOwnedPowerUps()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 20");
        float ground = Player.instance.transform.position.y;
        Run("jump");
        Assert.True(Player.instance.transform.position.y > ground + 1);

        Player.instance.countBombArrow = 1;
        // With one bomb arrow owned, two S presses must end with the bomb arrow active, a count of
        // 0 and a label of 0.
        Run("key S", "key S");
        Assert.True(Player.instance.isBombArrow);
        Assert.Equal(0, Player.instance.countBombArrow);
        Assert.Equal("0", Text("bombArrowCountTxt"));

        // The test gives no shields, and F must leave isShield false.
        Run("key F");
        Assert.False(Player.instance.isShield);
    }

    [Fact]
    public void MissionsShowCountDownAndPayTheirBonus()
    {
        var groups = DataManager.instance.scriptableObjectMission.dataMissions;
        var kills = groups[0];
        // Group 0 keeps only its kill-any-creep missions, so mission 0 is the kill mission.
        kills.levelMissions = kills.levelMissions.Where(m => m.typeMission == TypeMission.KillAnyCreep).ToList();
        groups[0] = kills;
        Run("click LanguageManager.ChangeLanguage 1", "click UIManager.PressedEndlessBtn", "wait 20");
        var missions = DataManager.instance.missions;
        Assert.Equal(3, missions.Count);
        // The shown entry is the one for the player's level minus 1. name[1] is its text in
        // language 1, which was selected above, shown upper-cased.
        ContentMission killMission = missions[0].contentMissions[Player.instance.level - 1];
        Assert.Equal(killMission.name[1].ToUpper(), Text("missionInGameTxt0"));
        Assert.Equal(killMission.name[1].ToUpper(), Text("missionPausePanelTxt0"));
        Assert.Equal("+" + killMission.coinBonus, Text("coinBonusPreenPanelTxt0"));
        // The kill counter starts at the mission's count and counts down with each kill.
        Assert.Equal(killMission.count, Player.instance.countKillAnyCreep);

        // The counter is set to 1 so one kill completes the mission. An arrow launched 1.5 ahead
        // at speed 10 must kill the creep at 3 and pay its gold plus the mission bonus.
        Player.instance.countKillAnyCreep = 1;
        int coins = Player.instance.coin;
        var hero = Player.instance.transform.position;
        var creep = Spawn<NormalCreep>(DataManager.instance.normalCreep, hero.x + 3, hero.y);
        var arrow = Spawn<ArrowController>(Manager.instance.arrow, hero.x + 1.5f, hero.y);
        arrow.OnStartPlayer();
        arrow.horizontalSpeed = 10;
        Run("wait 30");
        Assert.False(creep.isAlive);
        Assert.Equal(coins + creep.gold + killMission.coinBonus, Player.instance.coin);
        Assert.StartsWith("\u2713", Text("missionInGameTxt0"));
    }

    [Fact]
    public void ShopSellsPowerUpsAndHeroesForCoins()
    {
        Player.instance.coin = 10100;
        Run("click UIManager.PressedShopBtn");
        Assert.True(ShopManager.instance.shopPanel.activeSelf);
        Assert.True(ShopManager.instance.chooseGO[0].activeSelf);

        // The shield purchase with argument 100 must cost 100 of the 10100 coins and add 5
        // shields.
        Run("click ShopManager.PressedBuyShieldItemBtn 100", "wait 40");
        Assert.Equal(5, Player.instance.countShield);
        Assert.Equal(10000, Player.instance.coin);
        Assert.Equal("10000", Text("moneyTxt"));

        // Hero 1 must take the remaining 10000, become the hero in use and show the using caption.
        Run("click ShopManager.PressedButtonHero 1", "wait 40");
        Assert.Equal(0, Player.instance.coin);
        Assert.Equal(1, Manager.instance.player);
        Assert.True(Manager.instance.playerGraphic[1].activeSelf);
        Assert.Equal(UIManager.instance.usingTxt, ShopManager.instance.heroBtnTxt[1].text);

        // With 0 coins the slow-down purchase is refused. Going to the shop opens tab 2, and the
        // coin pack purchase must leave the coins at 0.
        Run("click ShopManager.PressedBuySlowDownItemBtn 100");
        Assert.True(ShopManager.instance.notEnoughCoinPanel.activeSelf);
        Run("click ShopManager.PressedGoToShopBtn");
        Assert.True(ShopManager.instance.chooseGO[2].activeSelf);
        Run("click ShopManager.PressedBtnPurchase coins_pack_1");
        Assert.Equal(0, Player.instance.coin);
    }

    [Fact]
    public void LanguageChangesEveryLabelAndIsRestored()
    {
        // Language 1 must change the menu and panel labels to its upper-cased texts and the
        // setting label to RUS.
        Run("click LanguageManager.ChangeLanguage 1");
        var russian = LanguageManager.instance.scriptableObjectLanguage.listLanguages[1].contentLanguages;
        Assert.Equal(russian.modeEndless.ToUpper(), Text("endlessMode"));
        Assert.Equal(russian.goToShop.ToUpper(), Text("goToShopNotEnoughPanel"));
        Assert.Equal("RUS", Text("languageTxtSettingPanel"));

        // After Relaunch the label and UIManager's stored buy text must still be in language 1.
        Relaunch();
        Assert.Equal(russian.modeEndless.ToUpper(), Text("endlessMode"));
        Assert.Equal(russian.buyTxt, UIManager.instance.buy);
    }

    [Fact]
    public void RateNowOpensTheStoreAndClosesThePanel()
    {
        Run("click RateManager.PressedRateNowRatePanel");
        // The opened URL must be the store address followed by Application.identifier, and the
        // rate panel must close.
        Assert.Equal("http://play.google.com/store/apps/details?id=" + Application.identifier, Application.lastOpenedURL);
        Assert.False(Find("ratePanel").activeSelf);
    }

    [Fact]
    public void SavedHeroIsShownAtLaunch()
    {
        // Owns hero 2 and selects it before Relaunch. Only hero 2's in-game graphic and menu hero
        // must be shown.
        PlayerPrefs.SetInt("Player2", 1);
        PlayerPrefs.SetInt("Player", 2);
        Relaunch();
        Assert.Equal(2, Manager.instance.player);
        Assert.True(Manager.instance.playerGraphic[2].activeSelf);
        Assert.False(Manager.instance.playerGraphic[0].activeSelf);
        Assert.True(Find("MenuHero2").activeSelf);
        Assert.False(Find("MenuHero0").activeSelf);
    }

    [Fact]
    public void SoundEffectsPlayOnlyWhileTheSettingIsOn()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 20");
        // Toggling audio off saves 0 under Audio. A creep attacking right beside the hero must
        // play no clip.
        Run("click UIManager.PressedAudioBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
        var hero = Player.instance.transform.position;
        var silent = Spawn<NormalCreep>(DataManager.instance.normalCreep, hero.x + 1, hero.y);
        Run("wait 5");
        Assert.Empty(silent.audioSource.played);

        // Toggling again shows ON, and the next creep's audio source must have played its attack
        // clip.
        Run("click UIManager.PressedAudioBtn");
        Assert.Equal("ON", Text("audioTxtSettingPanel"));
        hero = Player.instance.transform.position;
        var loud = Spawn<NormalCreep>(DataManager.instance.normalCreep, hero.x + 1, hero.y);
        Run("wait 5");
        Assert.Contains(loud.audioSource.played, c => c.name == "attack");
    }

    [Fact]
    public void PauseFreezesTheRunUntilResumeGivesBackItsTimeScale()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 200");
        var creep = Spawn<MovingCreep>(DataManager.instance.movingCreep, Player.instance.transform.position.x + 6, GameScene.GroundY + 0.75f);
        SlowDownItem slowDown = DataManager.instance.items[0].GetComponent<SlowDownItem>();
        // Applies the slow-down directly so the pause can be checked to restore 0.6 rather than 1.
        slowDown.Affect(false);
        Run("click UIManager.PressedPauseBtn");
        float distance = DataManager.instance.curTime;
        Vector3 creepAt = creep.transform.position;
        // Neither 300 paused frames nor a drag may change anything. The time scale must stay 0,
        // the distance and creep position must be frozen, and no arrow may be fired.
        Run("wait 300", "drag 900 500 700 400");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Find("pauseEndlessPanel").activeSelf);
        Assert.True(Find("hudPanel").activeSelf);
        Assert.Equal(Text("missionInGameTxt0"), Text("missionPausePanelTxt0"));
        Assert.Equal(distance, DataManager.instance.curTime);
        Assert.Equal(creepAt, creep.transform.position);
        Assert.Empty(Live<ArrowController>());

        // Resume must return to the slow-down's 0.6 in both time scale and pitch, and distance and
        // creep movement must continue.
        Run("click UIManager.PressedResumeBtn", "wait 20");
        Assert.Equal(0.6f, Time.timeScale, 3);
        Assert.Equal(0.6f, AudioManager.instance.audioSourcePlayer.pitch, 3);
        Assert.False(Find("pauseEndlessPanel").activeSelf);
        Assert.True(DataManager.instance.curTime > distance);
        Assert.NotEqual(creepAt, creep.transform.position);

        // In a bird hunt, pausing must freeze the clock label until resume.
        Run("click UIManager.PressedHomeBtn", "click UIManager.PressedBirdHuntingBtn", "wait 100", "click UIManager.PressedPauseBtn");
        string clock = Text("timeTxt");
        Run("wait 300");
        Assert.True(Find("pauseBirdHuntingPanel").activeSelf);
        Assert.Equal(clock, Text("timeTxt"));
        Run("click UIManager.PressedResumeBtn", "wait 100");
        Assert.NotEqual(clock, Text("timeTxt"));
    }
}
