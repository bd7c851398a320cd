/*
 * Checks the rules for bird hunting, aiming, the shop and language by simulating mouse drags and
 * UI clicks. Pull presses at a point mirrored from the screen centre, drags through the centre to
 * the opposite point, releases, and steps up to eight frames until player arrows appear, then
 * returns that volley. Mouse is the move, hold and step action that Pull and the other tests build
 * on. Shop tests first seed coins or PlayerPrefs entries, then check counts, prices, captions and
 * panels. Relaunch checks what is kept.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Rules of the bird hunt and aiming, the shop and the language.</summary>
public class HuntShopRulesTests : Play
{
    // Drags (dx, dy) world units (108 px each) over the screen centre; the arrows it fired, as spawned.
    static List<ArrowController> Pull(float dx, float dy)
    {
        var before = Live<ArrowController>().ToList();
        // Presses at centre − 54·(dx, dy) and drags to centre + 54·(dx, dy). For example, Pull(-6,
        // 2) goes from (1284, 432) to (636, 648).
        Mouse(960 - dx * 54, 540 - dy * 54, true, 1);
        Mouse(960 + dx * 54, 540 + dy * 54, true, 2);
        Input.SetMouseButton(0, false);
        var fired = new List<ArrowController>();
        // Stops at the first frame that shows new player arrows, so a volley comes back whole and
        // a drag that fires nothing comes back empty.
        for (int i = 0; i < 8 && fired.Count == 0; i++)
        {
            Engine.Frame();
            fired = Live<ArrowController>().Except(before).Where(a => a.ownArrow == OwnArrow.Player).ToList();
        }
        return fired;
    }

    static ShopManager Shop => ShopManager.instance;

    /// <summary>
    /// Moves the pointer, sets button 0 to held or released, and steps the given number of frames
    /// so the game sees the change.
    /// </summary>
    static void Mouse(float x, float y, bool held, int frames)
    {
        Input.SetMousePosition(new Vector3(x, y, 0));
        Input.SetMouseButton(0, held);
        Engine.Frames(frames);
    }

    [Fact]
    public void LongDragFiresWithSpeedCappedAndRatioKept()
    {
        Run("click UIManager.PressedBirdHuntingBtn");
        // drag -> speeds: longer axis capped to maxForce 3, times ratio 6
        foreach (float[] c in new[] { new[] { -6f, 2, 18, -6 }, new[] { -1f, -6, 3, 18 }, new[] { -2f, 1, 12, -6 } })
        {
            // Case (-6, 2): the long axis 6 is capped to 3 by a factor of 0.5, and ×6 with the
            // sign flipped gives 18 and -6. For (-2, 1) no cap applies, so the speeds are 12 and
            // -6.
            ArrowController arrow = Assert.Single(Pull(c[0], c[1]));
            Assert.Equal(c[2], arrow.horizontalSpeed, 2);
            Assert.Equal(c[3], arrow.verticalSpeed, 2);
        }
    }

    [Fact]
    public void EndlessRightwardReleaseFiresOnlyInsideTheAngleWindowAndShortDragFiresNothing()
    {
        Run("click UIManager.PressedEndlessBtn", "wait 5");
        Assert.Single(Pull(1, -1.8f));   // flight angle 119, inside (0, 120)
        Assert.Empty(Pull(1, -1.6f));    // 122
        Assert.Empty(Pull(1, 0.5f));     // -153
        // Bomb and triple together must fire three arrows, all of them bombs.
        Player.instance.isBombArrow = Player.instance.isTrippleArrow = true;
        var volley = Pull(1, -1.8f);
        Assert.Equal(3, volley.Count);
        Assert.All(volley, a => Assert.True(a.isBombArrow));
        Player.instance.isBombArrow = Player.instance.isTrippleArrow = false;

        Transform torso = Manager.instance.torsoTarget[0];
        Vector3 rest = torso.localPosition;
        var flying = Live<ArrowController>().ToList();
        Mouse(960, 540, true, 1);
        // Dragging 1 unit left and 0.5 unit up must move the torso aim.
        Mouse(852, 594, true, 2);
        Assert.NotEqual(rest, torso.localPosition);
        // Back at 10 px from the press point, which is under 0.1 unit, and released there: no
        // arrow is fired, the torso returns to rest, the dots go away and the run animation plays.
        Mouse(950, 540, true, 1);   // back to under 0.15 units, released there
        Mouse(950, 540, false, 8);
        Assert.DoesNotContain(Live<ArrowController>().Except(flying), a => a.ownArrow == OwnArrow.Player);
        Assert.Equal(rest, torso.localPosition);
        Assert.DoesNotContain(Live<Transform>(), t => t.CompareTag("HintFire"));
        Assert.Equal("run", Manager.instance.playerGraphic[0].GetComponent<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
    }

    [Fact]
    public void HuntShotUsesUpBombTripleAndSlowDown()
    {
        // Three of each power-up. Each pass turns on all three. The volley must carry exactly one
        // bomb arrow, and every flag and the slow-down must end after the shot, for a drag in
        // either direction.
        Player.instance.countSlowDown = Player.instance.countBombArrow = Player.instance.countTrippleArrow = 3;
        Run("click UIManager.PressedBirdHuntingBtn");
        foreach (float dx in new[] { -2f, 2f })
        {
            Run("click UIManager.PressedSlowDownItem", "click UIManager.PressedBombArrowItem", "click UIManager.PressedTrippleArrowItem");
            Assert.Equal(0.6f, Time.timeScale, 3);
            var fired = Pull(dx, 1);
            Assert.Equal(3, fired.Count);
            Assert.Single(fired, a => a.isBombArrow);
            Assert.False(Player.instance.isBombArrow);
            Assert.False(Player.instance.isTrippleArrow);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, AudioManager.instance.audioSourcePlayer.pitch);
        }
        // The last slow-down alone still fires a single arrow, and the time scale must return to 1
        // after it.
        Run("click UIManager.PressedSlowDownItem");
        Assert.Single(Pull(-2, 1));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HuntVolleyIdsCountOneTwoThree()
    {
        Player.instance.countTrippleArrow = 3;
        Run("click UIManager.PressedBirdHuntingBtn");
        // Volleys must get ids 1, 2 and 3 in order. The single shot between them gets 0 and does
        // not advance the count, and missTrippleArrows must keep the ids of the three volleys.
        foreach (int id in new[] { 1, 0, 2, 3 })
        {
            Run(id > 0 ? "click UIManager.PressedTrippleArrowItem" : "# a single shot between volleys");
            var fired = Pull(-2, 1);
            Assert.Equal(id > 0 ? 3 : 1, fired.Count);
            Assert.All(fired, a => Assert.Equal(id, a.id));
        }
        Assert.Equal(new[] { 1, 2, 3 }, Manager.instance.missTrippleArrows.Select(v => v.id));
    }

    [Fact]
    public void VolleyCostsOneMissOnlyWhenAllThreeMissAndASingleMissCostsOne()
    {
        Player.instance.countTrippleArrow = 2;
        DataManager.instance.timeRecallCreep = 1000;   // no birds spawn
        Run("click UIManager.PressedBirdHuntingBtn", "click UIManager.PressedTrippleArrowItem");
        // With no birds, a volley of three misses costs one: curMissArrow must be 9 afterwards,
        // and a single miss then takes it to 8.
        Assert.Equal(3, Pull(-3, 0).Count);
        Run("wait 100");
        Assert.Equal(9, DataManager.instance.curMissArrow);

        Assert.Single(Pull(-3, 0));
        Run("wait 100");
        Assert.Equal(8, DataManager.instance.curMissArrow);

        Run("click UIManager.PressedTrippleArrowItem");
        ArrowController middle = Pull(-3, 0).OrderBy(a => a.horizontalSpeed).Last();
        Run("wait 15");
        // Places a bird on the middle arrow's path ahead of it. That arrow hits, so the volley
        // costs no miss and the count stays at 8.
        Vector3 p = middle.transform.position + new Vector3(middle.horizontalSpeed, middle.verticalSpeed) * 0.06f;
        var bird = Spawn<FlyCreep>(DataManager.instance.flyCreep, p.x, p.y);   // on its path, 3 frames ahead
        bird.OnStartBirdHunting(0, 0);
        Run("wait 100");
        Assert.False(bird.isAlive);
        Assert.Equal(8, DataManager.instance.curMissArrow);
    }

    [Fact]
    public void HuntEndsOnMissesAndOnTimeWithItsPanel()
    {
        // With two misses allowed, the first miss leaves the hunt running and the second ends it
        // with its panel.
        DataManager.instance.amountMissArrow = 2;
        DataManager.instance.timeRecallCreep = 1000;
        Run("click UIManager.PressedBirdHuntingBtn");
        Pull(-3, 0);
        Run("wait 100");
        Assert.True(Manager.instance.isGameRun);
        Pull(-3, 0);
        Run("wait 100");
        Assert.False(Manager.instance.isGameRun);
        Assert.True(Find("endBirdHuntingPanel").activeSelf);

        // A new hunt must still be running after 2990 frames and ended within 20 more, with the
        // time label at 1:00.
        Run("click UIManager.PressedBirdHuntingBtn", "wait 2990");
        Assert.True(Manager.instance.isGameRun);
        Assert.False(Find("endBirdHuntingPanel").activeSelf);
        Run("wait 20");
        Assert.False(Manager.instance.isGameRun);
        Assert.True(Find("endBirdHuntingPanel").activeSelf);
        Assert.Equal("1:00", Text("timeBirdHuntingTxt"));
    }

    [Fact]
    public void HuntBirdsComeFromBothSidesFacingAndFlyingTheirWay()
    {
        Run("click UIManager.PressedBirdHuntingBtn");
        // Birds must appear 1.5 units beyond the right screen edge or mirrored on the left.
        // Right-side birds are unrotated, and left-side birds are turned 180° about y.
        float edge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x + 1.5f;
        var start = new Dictionary<FlyCreep, float>();
        for (int f = 0; f < 600 && start.Values.Select(System.Math.Sign).Distinct().Count() < 2; f++)
        {
            Engine.Frame();
            foreach (FlyCreep bird in Live<FlyCreep>().Where(b => !start.ContainsKey(b)))
            {
                float x = start[bird] = bird.transform.position.x;
                Assert.Equal(x > 0 ? edge : -edge, x, 3);
                Assert.True(bird.transform.rotation == (x > 0 ? Quaternion.identity : new Quaternion(0, 1, 0, 0)));
            }
        }
        Assert.Equal(2, start.Values.Select(System.Math.Sign).Distinct().Count());
        Run("wait 10");
        // start·(x − start) < 0 means the bird moved toward the centre. For example, a bird that
        // starts at 10 and is now at 9 gives 10·(−1) < 0.
        Assert.All(Live<FlyCreep>().Where(start.ContainsKey), b => Assert.True(start[b] * (b.transform.position.x - start[b]) < 0));
    }

    [Fact]
    public void ShopTabsShowOneTabAndGoToShopLandsOnTabTwo()
    {
        Run("click UIManager.PressedShopBtn");
        foreach (int i in new[] { 1, 2, 0 })
        {
            Run("click ShopManager.PressedBtnChoose " + i);
            // Choosing tab i must show only chooseGO[i].
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, Shop.chooseGO.Select(g => g.activeSelf));
        }
        // Buying without coins followed by going to the shop must close the refusal panel and land
        // on tab 2.
        Run("click ShopManager.PressedBuyShieldItemBtn 100", "click ShopManager.PressedGoToShopBtn");
        Assert.False(Shop.notEnoughCoinPanel.activeSelf);
        Assert.Equal(new[] { false, false, true }, Shop.chooseGO.Select(g => g.activeSelf));
    }

    [Fact]
    public void PowerUpPurchaseAddsFiveForItsCostOrShowsNotEnoughCoins()
    {
        Player.instance.coin = 400;
        Run("click UIManager.PressedShopBtn");
        var items = new[] { "SlowDown", "TrippleArrow", "BombArrow", "Shield" };
        foreach (string item in items)
        {
            // Each of the four power-ups must cost 100 of the 400 coins, save 5 under Count plus
            // its name and show 5.
            Run("click ShopManager.PressedBuy" + item + "ItemBtn 100", "wait 40");
            Assert.Equal(5, PlayerPrefs.GetInt("Count" + item));
            Assert.Equal("5", Text("count" + item + "Txt"));
            Assert.False(Shop.notEnoughCoinPanel.activeSelf);
        }
        Assert.Equal(0, Player.instance.coin);
        Assert.Equal("0", Text("moneyTxt"));

        foreach (string item in items)
        {
            // With 0 coins each purchase must be refused, leaving the saved count at 5 and the
            // coins at 0.
            Run("click ShopManager.PressedGoToShopBtn", "click ShopManager.PressedBuy" + item + "ItemBtn 100", "wait 40");
            Assert.True(Shop.notEnoughCoinPanel.activeSelf);
            Assert.Equal(5, PlayerPrefs.GetInt("Count" + item));
            Assert.Equal(0, Player.instance.coin);
        }
    }

    [Fact]
    public void HeroesCostTenAndTwentyThousandAndAreRefusedWithoutTheCoins()
    {
        Player.instance.coin = 15000;
        // Hero 2 costs 20000, so 15000 is refused and nothing changes. Hero 1 costs 10000 and
        // leaves 5000, and adding 15000 then buys hero 2 for exactly 20000.
        Run("click UIManager.PressedShopBtn", "click ShopManager.PressedButtonHero 2", "wait 40");
        Assert.True(Shop.notEnoughCoinPanel.activeSelf);
        Assert.Equal(15000, Player.instance.coin);
        Assert.Equal(0, PlayerPrefs.GetInt("Player2"));
        Assert.Equal(0, Manager.instance.player);

        Run("click ShopManager.PressedButtonHero 1", "wait 40");
        Assert.Equal(5000, Player.instance.coin);
        Assert.Equal(1, PlayerPrefs.GetInt("Player1"));
        Assert.Equal(1, Manager.instance.player);

        Player.instance.coin += 15000;
        Run("click ShopManager.PressedButtonHero 2", "wait 40");
        Assert.Equal(0, Player.instance.coin);
        Assert.Equal(2, PlayerPrefs.GetInt("Player"));
        Assert.True(Manager.instance.playerGraphic[2].activeSelf);
    }

    [Fact]
    public void HeroCaptionsSayUsingUseBuyAndReadyInTheCurrentLanguage()
    {
        PlayerPrefs.SetInt("Player1", 1);
        var ru = LanguageManager.instance.scriptableObjectLanguage.listLanguages[1].contentLanguages;
        Run("click LanguageManager.ChangeLanguage 1", "click UIManager.PressedShopBtn");
        // With hero 0 in use and hero 1 owned, the captions must read using, use and buy. Only the
        // owned heroes show their ready text, and only hero 2 keeps its price.
        Assert.Equal(new[] { ru.usingTxt, ru.use, ru.buyTxt }, Shop.heroBtnTxt.Select(t => t.text));
        Assert.Equal(new[] { true, true, false }, Shop.heroTxt.Select(t => t.gameObject.activeSelf));
        Assert.Equal(ru.readyToPlay, Shop.heroTxt[1].text);
        Assert.False(Find("HeroPrice1").activeSelf);
        Assert.True(Find("HeroPrice2").activeSelf);

        // Choosing hero 1 must swap the first two captions and move the in-use marker to hero 1.
        Run("click ShopManager.PressedButtonHero 1");
        Assert.Equal(new[] { ru.use, ru.usingTxt, ru.buyTxt }, Shop.heroBtnTxt.Select(t => t.text));
        Assert.Equal(new[] { false, true, false }, Shop.useHero.Select(g => g.activeSelf));
    }

    [Fact]
    public void LanguageIsSavedAndRestoredAndBillingAnswersUnpaid()
    {
        var vie = LanguageManager.instance.scriptableObjectLanguage.listLanguages[2].contentLanguages;
        Run("click LanguageManager.ChangeLanguage 2");
        // The same language-2 labels must appear before and after a Relaunch.
        for (int launch = 0; launch < 2; launch++)
        {
            Assert.Equal("VIE", Text("languageTxtSettingPanel"));
            Assert.Equal(vie.modeBirdHunting.ToUpper(), Text("birdHunting"));
            Assert.Equal(vie.notEnoughMoney.ToUpper(), Text("notEnoughNotEnoughPanel"));
            Assert.Equal(vie.usingTxt, UIManager.instance.usingTxt);
            Relaunch();
        }

        Player.instance.coin = 500;
        // Buying the chest must record its SKU but pay nothing, so the coins and label stay at
        // 500.
        Run("click ShopManager.PressedBtnPurchase chest_of_coins", "wait 40");
        Assert.Equal("chest_of_coins", GameServices.instance.InappPurchase.lastSku);
        Assert.Equal(500, Player.instance.coin);
        Assert.Equal("500", Text("moneyTxt"));
    }
}
