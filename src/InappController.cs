/*
 * Grants in-app purchase rewards by product id. Buy adds money for the consumable ids, writes
 * permanent flags through Prefs for the others, then raises static events so listeners can
 * refresh. Purchases that turn off ads also remove banners through DisableAds. Init replays the
 * weapon unlock when OpenAllWeapon is set, and FailInapp shows an interstitial after a failed
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InappController : MonoBehaviour
{

    /// <summary>
    /// Parameterless signature shared by all purchase events; the events are static, so one set of
    /// handlers serves every instance of this component.
    /// </summary>
    public delegate void Inapp();

    public static event Inapp firstInappEvent;

    public static event Inapp secondInappEvent;

    public static event Inapp noadsInappEvent;

    public static event Inapp noadsInappEvent2;

    public static event Inapp allweaponInappEvent;

    public static event Inapp allInappEvent;

    
    public bool OpenAllWeapon;

    /// <summary>
    /// When OpenAllWeapon is set, this runs the same unlock as product 3, including its success
    /// sound and allweaponInappEvent.
    /// </summary>
    public void Init()
    {
        if (OpenAllWeapon)
            Buy(3);
    }
   


    public void FailInapp()
    {
        StartInitialiser.Instance._GoogleMobileAdsDemoScript.ShowInterstitial();
        print("fail inapp");
    }
    #region Buy_funcs

    /// <summary>
    /// Ids 0 and 1 are coin packs, 2 unlocks everything, 3 unlocks all weapons and 4 removes ads;
    /// any other id only plays the success sound.
    /// </summary>
    public void Buy(int _id)
    {
        if (StartInitialiser.Instance != null)
            StartInitialiser.Instance._AudioController.ShopSuccess();

        switch (_id)
        {

            case 0:
                // The id doubles as the index into moneyInapp, so ids 0 and 1 read its first two
                // entries.
                Characteristics.AddMoney(Characteristics.moneyInapp[_id]);


                if (firstInappEvent != null)
                    firstInappEvent();

                break;
            case 1:
                Characteristics.AddMoney(Characteristics.moneyInapp[_id]);


                if (secondInappEvent != null)
                    secondInappEvent();

                break;
            case 2: //All                 
                print("open all");

                // Id 2 sets every flag that ids 3 and 4 set, plus allCars and fullPack, then
                // raises three events; noadsInappEvent itself is not raised here, and no coin
                // bonus is granted.
                Prefs.SetIntPrefs(Prefs.nonConsInapp1, 1);
                Prefs.SetIntPrefs(Prefs.nonConsInapp2, 1);
                Prefs.SetIntPrefs(Prefs.nonConsInapp3, 1);
                Prefs.SetIntPrefs(Prefs.allWeapon, 1);
                Prefs.SetIntPrefs(Prefs.allCars, 1);
                Prefs.SetIntPrefs(Prefs.disableAds, 1);
                Prefs.SetIntPrefs(Prefs.fullPack, 1);
                DisableAds();

                if (noadsInappEvent2 != null)
                    noadsInappEvent2();

                if (allInappEvent != null)
                    allInappEvent();

                if (allweaponInappEvent != null)
                    allweaponInappEvent();

                break;
            case 3: //all weapon

                Prefs.SetIntPrefs(Prefs.nonConsInapp2, 1);
                Prefs.SetIntPrefs(Prefs.allWeapon, 1);

                if (allweaponInappEvent != null)
                    allweaponInappEvent();

                break;

            case 4: //no ads             

                Prefs.SetIntPrefs(Prefs.nonConsInapp1, 1);
                DisableAds();

                // The buyNoAds flag limits the bonusMoneyOnRemoveAds reward to the first time id 4
                // is bought; later calls still disable ads and raise the event.
                if (Prefs.GetIntPrefs(Prefs.buyNoAds) != 1)
                {
                    Prefs.SetIntPrefs(Prefs.buyNoAds, 1);
                    Characteristics.AddMoney(Characteristics.bonusMoneyOnRemoveAds);
                }

                if (noadsInappEvent != null)
                    noadsInappEvent();

                break;

           
        }
    }
   
    #endregion
    #region disableFuncs

    /// <summary>
    /// Stores the disableAds flag and destroys the current banners; id 2 also sets the flag before
    /// calling this.
    /// </summary>
    void DisableAds()
    {
        Prefs.SetIntPrefs(Prefs.disableAds, 1);
        StartInitialiser.Instance._GoogleMobileAdsDemoScript.DestroyBanners();
        print("disable ads all");
    }
    #endregion
}
