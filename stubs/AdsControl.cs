// Stand-in for the ad and analytics service: it logs what it would send or show.
using UnityEngine;

public class AdsControl
{
    public static readonly AdsControl Instance = new AdsControl();

    public void GoogleAnalytics(string p_screen)
    {
        Debug.Log("analytics: screen " + p_screen);
    }

    public void showAds()
    {
        Debug.Log("ad: shown");
    }
}
