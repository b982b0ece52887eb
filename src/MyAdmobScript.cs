using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Static ad calls. Once No Ads is bought (BuyNoAds == 1) nothing is asked of the ad network.
/// </summary>
public class MyAdmobScript : MonoBehaviour
{
    public static void ShowBanner()
    {
        if (MyGameSaver.BuyNoAds != 1)
            Advertisement.Banner.Show();
    }

    public static void HideBanner()
    {
        if (MyGameSaver.BuyNoAds != 1)
            Advertisement.Banner.Hide();
    }

    public static void ShowAd()
    {
        if (MyGameSaver.BuyNoAds != 1)
            Advertisement.Show();
    }
}
