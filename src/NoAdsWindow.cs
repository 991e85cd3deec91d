using UnityEngine;

/// <summary>
/// Remove-ads offer. It is shown only while ads are on, and every showing is counted;
/// OverGame shows an interstitial once the offer has been shown more than twice.
/// </summary>
public class NoAdsWindow : PopupBase
{
    public static int countShowSpecialOffer;

    public override void OnEnable()
    {
        base.OnEnable();
        if (!StartInitialiser.isInitiate)
        {
            StartInitialiser.AllInitEvent += Init;
        }
        else
        {
            Init();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        StartInitialiser.AllInitEvent -= Init;
    }

    public void OpenNoAdsWindow()
    {
        if (Prefs.GetIntPrefs(Prefs.disableAds) != 1)
        {
            OpenPopup();
            countShowSpecialOffer++;
        }
    }

    public void CloseNoAdsWindow()
    {
        ClosePopup();
    }
}
