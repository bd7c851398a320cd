using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The money panel: shows the wallet (Player.coin). Bonuses and purchases go through
/// EffectCoinMoneyPanel, which counts the text to the new sum; coins picked up or won in a kill,
/// which change Player.coin directly, are shown as soon as no count is running.
/// </summary>
public class AddCoin : MonoBehaviour
{
    public static AddCoin instance;

    public Text moneyTxt;
    // Seconds (real time) the text takes to count to a new sum.
    public float timeCount = 0.5f;

    int shownCoin;
    float endCountTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        ShowCoin(Player.instance.coin);
    }

    void Update()
    {
        if (Time.unscaledTime >= endCountTime && shownCoin != Player.instance.coin)
        {
            ShowCoin(Player.instance.coin);
        }
    }

    /// <summary>
    /// Adds amount (negative to pay) to the wallet, saved at once, and counts the text from what it
    /// shows to the new sum. Counts that overlap all head for the latest sum.
    /// </summary>
    public IEnumerator EffectCoinMoneyPanel(int amount)
    {
        Player.instance.coin += amount;
        int from = shownCoin;
        float start = Time.unscaledTime;
        endCountTime = start + timeCount;
        while (Time.unscaledTime - start < timeCount)
        {
            float t = (Time.unscaledTime - start) / timeCount;
            ShowCoin(Mathf.RoundToInt(Mathf.Lerp(from, Player.instance.coin, t)));
            yield return null;
        }
        ShowCoin(Player.instance.coin);
    }

    void ShowCoin(int value)
    {
        shownCoin = value;
        moneyTxt.text = value.ToString();
    }
}
