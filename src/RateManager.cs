/*
 * Handles the three buttons of a rating prompt. Each button hides ratePanel, and the rate-now
 * button first opens a store page whose address is built once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour
{
  private const string AndroidRatingURI = "http://play.google.com/store/apps/details?id={0}"; // Android rateing uri
  private const string iOSRatingURI = "itms://itunes.apple.com/us/app/apple-store/{0}?mt=8"; // iOS rateing uri

  [Tooltip("iOS App ID (number), example: 1122334455")]
  public string iOSAppID = string.Empty;
 
  public GameObject ratePanel;
 
  private string url; // Runtime resolved url

  private void Start()
  {
    // Puts the application's bundle identifier into the Android store template. Until Start runs,
    // url stays null, so rate-now only logs a warning.
    url = AndroidRatingURI.Replace("{0}", Application.identifier);
  }

  public void PressedRateNowRatePanel()
  {
    if (string.IsNullOrEmpty(url) == false)
    {
      Application.OpenURL(url);
    }
    else
    {
      Debug.LogWarning("Unable to open URL, invalid OS");
    }
    ratePanel.SetActive(false);
  }

  public void PressedLaterRatePanel()
  {
    ratePanel.SetActive(false);
  }
  
  public void PressedNoRatePanel()
  {
    ratePanel.SetActive(false);
  }
}
