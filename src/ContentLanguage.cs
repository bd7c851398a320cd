/*
 * Holds one display string per UI label for a single language, grouped by panel; being
 * Serializable lets Unity store and edit a whole set of these strings as one field value in the
 * Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct ContentLanguage
{
    /// <summary>
    /// These fields carry no Header attribute, so they appear ungrouped above the panel sections in
    /// the Inspector.
    /// </summary>
    public string back;
    public string sound;
    public string audio;
    public string yourScore;
    public string bestScore;
    public string combo;
    public string creepKill;
    public string youHaveCoin;
    public string doubleCoin;
    public string reset;

    /// <summary>
    /// Header only adds a caption in the Inspector before the next field; it does not change how
    /// the struct serializes, so it has no effect on saved data.
    /// </summary>
    [Header("Main Panel")]
    public string modeEndless;
    public string modeBirdHunting;

    [Header("DailyBonus Panel")]
    public string dailyBonus;
    /// <summary>
    /// Five separate day strings, day1 to day5, rather than an array, so each appears as its own
    /// Inspector field.
    /// </summary>
    public string day1;
    public string day2;
    public string day3;
    public string day4;
    public string day5;
    public string today;
    public string claim;

    [Header("Setting Panel")]
    public string setting;
    public string control;
    public string controlLeft;
    public string controlRight;
    public string language;
    public string credit;

    [Header("Shop Panel")]
    public string powerUp;
    public string hero;
    public string purchase;
    public string timeWizard;
    public string slowDown;
    public string explosiveArrow;
    public string blowUp;
    public string trippleShot;
    public string threeArrow;
    public string shield;
    public string protectPlayer;
    public string vikingMan;
    public string warriorGuy;
    public string assasingal;
    public string readyToPlay;
    public string usingTxt;
    public string buyTxt;
    public string use;
    public string pinchOfCoins;
    public string pileOfCoins;
    public string stackOfCoins;
    public string pouchOfCoins;
    public string bagOfCoins;
    public string chestOfCoins;

    [Header("PauseEndless Panel")]
    public string mission;
    public string pause;
    public string jumpOnControl;

    [Header("End Endless Panel")]
    public string distance;

    [Header("Revive Panel")]
    public string watchAVideo;
    public string useCoin;
    public string noThank;

    [Header("End BirdHunting Panel")]
    public string time;

    [Header("Rate Panel")]
    public string likeThisGame;
    public string rateForUs;
    public string rateNow;
    public string no;
    public string later;

    [Header("NotEnoughCoin Panel")]
    public string notEnoughMoney;
    public string goToShop;
}
