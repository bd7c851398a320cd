/*
 * Runs a three-tab shop panel that sells consumable items and heroes for coins held by Player.
 * Switching tabs turns one tab button white and dims the other two. Buying an item checks the coin
 * balance, starts a coin-deduction effect through AddCoin, adds five items to Player and refreshes
 * the counters. Hero state lives in PlayerPrefs: key "Player" holds the selected hero index, and
 * "Player" plus an index equals 1 for an owned hero. SetValueHeroTxt redraws the hero buttons from
 * those keys after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
  public static ShopManager instance;
  public Transform[] chooseBtn;
  public GameObject[] chooseGO;
  public Color isClickedImg;
  public Color isClickedTxt;
  public Color use;
  public Color usingTxt;
  public GameObject shopPanel;
  public GameObject notEnoughCoinPanel;
  public GameObject[] item;

  [Header("Item")]
  public Text countSlowDownTxt;
  public Text countBombArrowTxt;
  public Text countTrippleArrowTxt;
  public Text countShieldTxt;

  [Header("Hero")]
  public Text[] heroTxt;
  public Text[] heroBtnTxt;
  public GameObject[] value;
  public GameObject[] useHero;

  /// <summary>
  /// Only the first ShopManager to wake becomes the shared instance; later ones leave it unchanged.
  /// </summary>
  void Awake()
  {
    if (instance == null)
      instance = this;
  }

  /// <summary>
  /// Resets the shop to tab 0 and fills the item counts and hero labels from current state.
  /// </summary>
  public void OnStart()
  {
    chooseBtn[0].GetComponent<Image>().color = Color.white;
    chooseBtn[0].GetChild(0).GetComponent<Text>().color = Color.white;
    chooseGO[0].SetActive(true);

    chooseBtn[1].GetComponent<Image>().color = isClickedImg;
    chooseBtn[1].GetChild(0).GetComponent<Text>().color = isClickedTxt;
    chooseGO[1].SetActive(false);

    chooseBtn[2].GetComponent<Image>().color = isClickedImg;
    chooseBtn[2].GetChild(0).GetComponent<Text>().color = isClickedTxt;
    chooseGO[2].SetActive(false);
    SetCountItem();
    SetValueHeroTxt();
  }

  /// <summary>
  /// The other two tabs are reached by modulo 3, so i must be 0, 1 or 2; for i = 2 the dimmed tabs
  /// are 0 and 1.
  /// </summary>
  public void PressedBtnChoose(int i)
  {
    chooseBtn[i].GetComponent<Image>().color = Color.white;
    chooseBtn[i].GetChild(0).GetComponent<Text>().color = Color.white;
    chooseGO[i].SetActive(true);

    chooseBtn[(i+1)%3].GetComponent<Image>().color = isClickedImg;
    chooseBtn[(i+1)%3].GetChild(0).GetComponent<Text>().color = isClickedTxt;
    chooseGO[(i+1)%3].SetActive(false);

    chooseBtn[(i+2)%3].GetComponent<Image>().color = isClickedImg;
    chooseBtn[(i+2)%3].GetChild(0).GetComponent<Text>().color = isClickedTxt;
    chooseGO[(i+2)%3].SetActive(false);
  }

  public void PressedBackButton()
  {
    shopPanel.SetActive(false);
    UIManager.instance.ActiveEffectBG();
  }

  public void PressedBuySlowDownItemBtn(int cost)
  {
    // A cost equal to the balance is accepted. The deduction is passed as a negative amount to the
    // AddCoin coroutine, and both the in-game and shop counters are refreshed.
    if (cost <= Player.instance.coin)
    {
      StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-cost));
      Player.instance.OnBuySlowDownItem(5);
      UIManager.instance.SetCountItemText();
      countSlowDownTxt.text = "" + Player.instance.countSlowDown;
    }
    else
    {
      notEnoughCoinPanel.SetActive(true);
    }
  }

  public void PressedBuyTrippleArrowItemBtn(int cost)
  {
    if (cost <= Player.instance.coin)
    {
      StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-cost));
      Player.instance.OnBuyTrippleArrowItem(5);
      UIManager.instance.SetCountItemText();
      countTrippleArrowTxt.text = "" + Player.instance.countTrippleArrow;
    }
    else
    {
      notEnoughCoinPanel.SetActive(true);
    }
  }

  public void PressedBuyBombArrowItemBtn(int cost)
  {
    if (cost <= Player.instance.coin)
    {
      StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-cost));
      Player.instance.OnBuyBombArrowItem(5);
      UIManager.instance.SetCountItemText();
      countBombArrowTxt.text = "" + Player.instance.countBombArrow;
    }
    else
    {
      notEnoughCoinPanel.SetActive(true);
    }
  }

  public void PressedBuyShieldItemBtn(int cost)
  {
    if (cost <= Player.instance.coin)
    {
      StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-cost));
      Player.instance.OnBuyShieldItem(5);
      UIManager.instance.SetCountItemText();
      countShieldTxt.text = "" + Player.instance.countShield;
    }
    else
    {
      notEnoughCoinPanel.SetActive(true);
    }
  }

  public void SetCountItem()
  {
    countSlowDownTxt.text = "" + Player.instance.countSlowDown;
    countTrippleArrowTxt.text = "" + Player.instance.countTrippleArrow;
    countBombArrowTxt.text = "" + Player.instance.countBombArrow;
    countShieldTxt.text = "" + Player.instance.countShield;
  }

  public void PressedGoToShopBtn()
  {
    notEnoughCoinPanel.SetActive(false);
    shopPanel.SetActive(true);
    SetValueHeroTxt();
    SetCountItem();
    // Opens on tab 2 rather than on tab 0, which OnStart uses.
    PressedBtnChoose(2);
  }

  public void SetValueHeroTxt()
  {
    for (int i = 0; i < 3; i++)
    {
      // PlayerPrefs.GetInt returns 0 for a missing key, so hero 0 counts as selected until a
      // choice is saved.
      if (PlayerPrefs.GetInt("Player") == i)
      {
        heroBtnTxt[i].text = UIManager.instance.usingTxt;
        heroBtnTxt[i].color = usingTxt;
        useHero[i].SetActive(true);
      }
      else
      {
        heroBtnTxt[i].text = UIManager.instance.use;
        heroBtnTxt[i].color = use;
        useHero[i].SetActive(false);
      }
      // This check runs after the selection branch, so an unowned hero's button ends with the buy
      // label even when it is the selected one. value is indexed from hero 1, as value[i - 1], so
      // hero 0 has no price object to hide.
      if (PlayerPrefs.GetInt("Player" + i) == 1)
      {
        heroTxt[i].gameObject.SetActive(true);
        heroTxt[i].text = UIManager.instance.readyToPlay;
        if (i > 0)
        {
          value[i - 1].gameObject.SetActive(false);
        }
      }
      else
      {
        heroTxt[i].gameObject.SetActive(false);
        heroBtnTxt[i].text = UIManager.instance.buy;
      }

    }
  }

  public void PressedButtonHero(int i)
  {
    // Choosing the hero already selected skips straight to the refresh. An owned hero is simply
    // selected and stored in both PlayerPrefs and Manager.
    if (PlayerPrefs.GetInt("Player") != i)
    {
      if (PlayerPrefs.GetInt("Player" + i) == 1)
      {
        PlayerPrefs.SetInt("Player", i);
        Manager.instance.player = i;
      }
      else
      {
        // Only heroes 1 and 2 can be bought, for 10000 and 20000 coins. An unowned hero 0, or any
        // other index, falls through with no change.
        switch (i)
        {
          case 1:
            if (Player.instance.coin >= 10000)
            {
              StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-10000));
              PlayerPrefs.SetInt("Player" + i, 1);
              PlayerPrefs.SetInt("Player", i);
              Manager.instance.player = i;
            }
            else
            {
              notEnoughCoinPanel.SetActive(true);
            }
            break;
          case 2:
            if (Player.instance.coin >= 20000)
            {
              StartCoroutine(AddCoin.instance.EffectCoinMoneyPanel(-20000));
              PlayerPrefs.SetInt("Player" + i, 1);
              PlayerPrefs.SetInt("Player", i);
              Manager.instance.player = i;
            }
            else
            {
              notEnoughCoinPanel.SetActive(true);
            }
            break;
        }
      }
    }
    // Runs on every path, including a failed purchase, redrawing the labels and the graphic for
    // Manager's current hero.
    SetValueHeroTxt();
    Manager.instance.SetPlayerGraphic(Manager.instance.player);
  }

  public void PressedBtnPurchase(string sku)
  {
    GameServices.instance.InappPurchase.BuyProduct(sku);
  }
}
