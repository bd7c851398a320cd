/*
 * Applies one of three languages to the game's UI. ChangeLanguage takes an index and records the
 * choice in PlayerPrefs and on UIManager's settings label. It then copies that index's strings
 * from the ScriptableObjectLanguage asset into every Text label wired up in the Inspector, grouped
 * by panel. Most strings are upper-cased, while some keep the asset's own casing. A second group
 * of strings goes into plain fields on UIManager rather than onto labels. Awake publishes the
 * first instance through the static field, and ChangeLanguage needs UIManager.instance to be set
 * before it runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {
	/// <summary>
	/// Static handle set in Awake. Only the first LanguageManager to wake is stored, and later
	/// instances leave it unchanged.
	/// </summary>
	public static LanguageManager instance;
	/// <summary>
	/// Asset holding one content entry per language. The same int passed to ChangeLanguage indexes
	/// its listLanguages, so entry 0 must be English, 1 Russian and 2 Vietnamese to match the
	/// switch cases.
	/// </summary>
	public ScriptableObjectLanguage scriptableObjectLanguage;
	/// <summary>
	/// Written only by ChangeLanguage for indices 0 to 2. Until the first such call it keeps
	/// whatever value the Inspector serialized, and nothing in this class reads it back.
	/// </summary>
	public TypeLanguage typeLanguage;

	/// <summary>
	/// Header attributes only group the following Text fields in the Inspector. Every field that
	/// ChangeLanguage writes must be assigned there, or the call stops with a
	/// NullReferenceException at the first missing label.
	/// </summary>
	[Header ("Main Panel")]
	public Text endlessMode;
	public Text birdHunting;

	[Header ("Daily Bonus Panel")]
	public Text dailuBonus;
	public Text day1;
	public Text day2;
	public Text day3;
	public Text day4;
	public Text day5;
	public Text claim;

	[Header ("Setting Panel")]
	public Text settingSettingPanel;
	public Text backSetting;
	public Text soundSetting;
	public Text audioSetting;
	public Text controlSetting;
	public Text leftRightSetting;
	public Text languageSetting;
	public Text creditSetting;

	[Header ("Shop Panel")]
	public Text backShop;
	public Text powerUpShop;
	public Text heroShop;
	public Text purchaseShop;
	public Text timeWizardShop;
	public Text slowDownShop;
	public Text explosiveArrowShop;
	public Text blowUpShop;
	public Text trippleShotShop;
	public Text threeArrowShop;
	public Text shieldShop;
	public Text protectShop;
	public Text vikingManShop;
	public Text warriorGuyShop;
	public Text assasingalShop;
	public Text readyPlayShop1;
	public Text readyPlayShop2;
	public Text readyPlayShop3;
	public Text useShop1;
	public Text useShop2;
	public Text useShop3;
	public Text pinchOfCoinShop;
	public Text pilesOfCoinShop;
	public Text stackOfCoinShop;
	public Text pouchOfCoinShop;
	public Text bagOfCoinShop;
	public Text chestOfCoinShop;

	[Header ("PauseEndless Panel")]
	public Text missionPauseEndlessPanel;
	public Text pausePauseEndlessPanel;
	public Text soundPauseEndlessPanel;
	public Text audioPauseEndlessPanel;
	public Text controlPauseEndlessPanel;

	[Header ("End Endless Panel")]
	public Text yourScoreEndEndlessPanel;
	public Text bestScoreEndEndlessPanel;
	public Text distanceEndEndlessPanel;
	public Text comboEndEndlessPanel;
	public Text creepKillEndEndlessPanel;
	public Text youHaveWonEndEndlessPanel;
	public Text doubleCoinEndEndlessPanel;

	[Header ("Revive Panel")]
	public Text watchAdsRevivePanel;
	public Text useCoinRevivePanel;
	public Text noThankRevivePanel;

	[Header ("PauseBirdHunting Panel")]
	public Text pausePauseBirdHuntingPanel;
	public Text soundPauseBirdHuntingPanel;
	public Text audioPauseBirdHuntingPanel;

	[Header ("End BirdHunting Panel")]
	public Text yourScoreEndBirdHuntingPanel;
	public Text bestScoreEndBirdHuntingPanel;
	public Text timeEndBirdHuntingPanel;
	public Text comboEndBirdHuntingPanel;
	public Text creepKillEndBirdHuntingPanel;
	public Text youHaveWonEndBirdHuntingPanel;
	public Text doubleCoinEndBirdHuntingPanel;

	[Header ("Rate Panel")]
	public Text likeThisGameRatePanel;
	public Text rateForUsRatePanel;
	public Text rateNowRatePanel;
	public Text noRatePanel;
	public Text laterRatePanel;

	[Header ("Not Enough Panel")]
	public Text notEnoughNotEnoughPanel;
	public Text goToShopNotEnoughPanel;

	private void Awake () {
		// The null check makes the first instance win. A second LanguageManager in a later scene
		// neither replaces the reference nor is destroyed here.
		if (LanguageManager.instance == null) {
			LanguageManager.instance = this;
		}
	}

	/// <summary>
	/// Call this only after Awake has run on both this object and UIManager, because every branch
	/// and the trailing assignments dereference UIManager.instance.
	/// </summary>
	public void ChangeLanguage (int language) {
		// Each case sets the enum, stores the index under the "Language" key and writes a short
		// code to the settings label. A value outside 0 to 2 matches no case, so none of that
		// happens. The lookups below still use the raw value, so it must be a valid index into
		// listLanguages, or the indexer throws before any label changes.
		switch (language) {
			case 0:
				language = 0;
				typeLanguage = TypeLanguage.English;
				// The choice is saved before any label is updated. If a later assignment throws on
				// a missing label or a null string, the new language is still persisted.
				PlayerPrefs.SetInt ("Language", 0);
				UIManager.instance.languageTxtSettingPanel.text = "ENG";
				break;

			case 1:
				language = 1;
				typeLanguage = TypeLanguage.Russia;
				PlayerPrefs.SetInt ("Language", 1);
				UIManager.instance.languageTxtSettingPanel.text = "RUS";
				break;

			case 2:
				language = 2;
				typeLanguage = TypeLanguage.Vietnamese;
				PlayerPrefs.SetInt ("Language", 2);
				UIManager.instance.languageTxtSettingPanel.text = "VIE";
				break;
		}

		//Main panel
		endlessMode.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.modeEndless.ToUpper ();
		// ToUpper is called on each entry, so every string used this way must be non-null in the
		// asset. A null entry throws and leaves the remaining labels in the previous language.
		birdHunting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.modeBirdHunting.ToUpper ();

		//Daily Bonus Panel
		dailuBonus.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.dailyBonus.ToUpper ();
		day1.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.day1.ToUpper ();
		day2.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.day2.ToUpper ();
		day3.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.day3.ToUpper ();
		day4.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.day4.ToUpper ();
		day5.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.day5.ToUpper ();
		claim.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.claim.ToUpper ();

		//Setting Panel
		settingSettingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.setting.ToUpper ();
		// The same back entry also feeds the shop's back label, so changing it in the asset
		// changes both places.
		backSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.back.ToUpper ();
		soundSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.sound.ToUpper ();
		audioSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.audio.ToUpper ();
		controlSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.control.ToUpper ();
		languageSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.language.ToUpper ();
		creditSetting.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.credit.ToUpper ();

		//Shop panel
		backShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.back.ToUpper ();
		// The names of the four power-ups, three heroes and coin packs are upper-cased. Their
		// descriptions, such as slowDown, blowUp, threeArrow and protectPlayer, are assigned as
		// stored and keep the asset's casing.
		powerUpShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.powerUp.ToUpper ();
		heroShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.hero.ToUpper ();
		purchaseShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.purchase.ToUpper ();
		timeWizardShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.timeWizard.ToUpper ();
		slowDownShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.slowDown;
		explosiveArrowShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.explosiveArrow.ToUpper ();
		blowUpShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.blowUp;
		trippleShotShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.trippleShot.ToUpper ();
		threeArrowShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.threeArrow;
		shieldShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.shield.ToUpper ();
		protectShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.protectPlayer;
		vikingManShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.vikingMan.ToUpper ();
		warriorGuyShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.warriorGuy.ToUpper ();
		assasingalShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.assasingal.ToUpper ();
		// All three use labels receive the identical string, so they can't be given different
		// wording through this asset.
		useShop1.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.use.ToUpper ();
		useShop2.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.use.ToUpper ();
		useShop3.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.use.ToUpper ();
		pinchOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.pinchOfCoins.ToUpper ();
		pilesOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.pileOfCoins.ToUpper ();
		stackOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.stackOfCoins.ToUpper ();
		pouchOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.pouchOfCoins.ToUpper ();
		bagOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.bagOfCoins.ToUpper ();
		chestOfCoinShop.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.chestOfCoins.ToUpper ();

		//PauseEndless Panel
		missionPauseEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.mission.ToUpper ();
		pausePauseEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.pause.ToUpper ();
		soundPauseEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.sound.ToUpper ();
		audioPauseEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.audio.ToUpper ();
		// This label takes jumpOnControl as stored, not the control entry that the settings panel
		// upper-cases. The settings and pause panels can therefore show different words for their
		// control labels.
		controlPauseEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.jumpOnControl;

		//End Endless Panel
		yourScoreEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.yourScore.ToUpper ();
		bestScoreEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.bestScore.ToUpper ();
		// Distance, combo and creepKill keep the asset's casing, while the score and reward lines
		// around them are upper-cased. The bird hunting end panel below follows the same pattern,
		// with time in place of distance.
		distanceEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.distance;
		comboEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.combo;
		creepKillEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.creepKill;
		youHaveWonEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.youHaveCoin.ToUpper ();
		doubleCoinEndEndlessPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.doubleCoin.ToUpper ();

		//Revive Panel
		watchAdsRevivePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.watchAVideo.ToUpper ();
		useCoinRevivePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.useCoin.ToUpper ();
		noThankRevivePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.noThank.ToUpper ();

		//PauseBirdHunting Panel
		pausePauseBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.pause.ToUpper ();
		soundPauseBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.sound.ToUpper ();
		audioPauseBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.audio.ToUpper ();

		//End BirdHunting Panel
		yourScoreEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.yourScore.ToUpper ();
		bestScoreEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.bestScore.ToUpper ();
		timeEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.time;
		comboEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.combo;
		creepKillEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.creepKill;
		youHaveWonEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.youHaveCoin.ToUpper ();
		doubleCoinEndBirdHuntingPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.doubleCoin.ToUpper ();

		//Rate Panel
		likeThisGameRatePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.likeThisGame.ToUpper ();
		// rateForUs is the only Rate panel string left as stored, while the others are
		// upper-cased.
		rateForUsRatePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.rateForUs;
		rateNowRatePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.rateNow.ToUpper ();
		noRatePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.no.ToUpper ();
		laterRatePanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.later.ToUpper ();

		//Not Enough Panel
		notEnoughNotEnoughPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.notEnoughMoney.ToUpper ();
		goToShopNotEnoughPanel.text = scriptableObjectLanguage.listLanguages[language].contentLanguages.goToShop.ToUpper ();

		// From here on the strings go into plain fields on UIManager, not Text components, so
		// nothing on screen changes from these lines. Only code that later reads these fields sees
		// the new language. The control words are upper-cased, but jumpOnTap and combo are copied
		// unchanged.
		UIManager.instance.leftControl = scriptableObjectLanguage.listLanguages[language].contentLanguages.controlLeft.ToUpper ();
		UIManager.instance.rightControl = scriptableObjectLanguage.listLanguages[language].contentLanguages.controlRight.ToUpper ();
		UIManager.instance.jumpOnTap = scriptableObjectLanguage.listLanguages[language].contentLanguages.jumpOnControl;
		UIManager.instance.combo = scriptableObjectLanguage.listLanguages[language].contentLanguages.combo;

		UIManager.instance.yourScore = scriptableObjectLanguage.listLanguages[language].contentLanguages.yourScore.ToUpper ();
		UIManager.instance.highScore = scriptableObjectLanguage.listLanguages[language].contentLanguages.bestScore.ToUpper ();
		UIManager.instance.youHaveWon = scriptableObjectLanguage.listLanguages[language].contentLanguages.youHaveCoin.ToUpper ();

		// These shop button words are copied without ToUpper. If upper case is wanted, it has to
		// come from whatever reads them or from the asset itself.
		UIManager.instance.readyToPlay = scriptableObjectLanguage.listLanguages[language].contentLanguages.readyToPlay;
		UIManager.instance.use = scriptableObjectLanguage.listLanguages[language].contentLanguages.use;
		UIManager.instance.buy = scriptableObjectLanguage.listLanguages[language].contentLanguages.buyTxt;
		UIManager.instance.usingTxt = scriptableObjectLanguage.listLanguages[language].contentLanguages.usingTxt;
		UIManager.instance.reset = scriptableObjectLanguage.listLanguages[language].contentLanguages.reset;
		// The coin field receives the doubleCoin entry, the same text placed on both end panels'
		// double coin labels above.
		UIManager.instance.coin = scriptableObjectLanguage.listLanguages[language].contentLanguages.doubleCoin;
	}
}
