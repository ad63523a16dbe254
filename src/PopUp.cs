/*
 * A dialog whose button runs one action chosen by a string. setPopUp fills in the texts and stores
 * that string. PopUpAction, called from the button, matches the string against fixed names to give
 * or take cash through Constants, add missiles, record vehicle purchases in PlayerPrefs, open the
 * store or a rewarded ad, and log analytics. It then calls closePopUp, which marks the pop-up as
 * closing and destroys it after 0.2 seconds. topBarUI is looked up in Start and refreshed after
 * each cash change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopUp : MonoBehaviour
{
    public Text title, msg, buttonText;
    public string action;
    public GameObject videobtn;
    public AudioClip clicked, popupSound;

    IntegrationManager integrationManager;

    private TopBarUI topBarUI;
    bool isClosing;

    void Start ()
    {
        topBarUI = FindObjectOfType<TopBarUI>();
    }

    public void setPopUp (string label, string des, string btnText, string act)
    {
        action = act;
        title.text = label;
        msg.text = des;
        buttonText.text = btnText;
        // Only "StoreButton" turns the video button on; for any other action the button keeps
        // whatever state it already had.
        if (action.Equals("StoreButton"))
        {
            videobtn.SetActive(true);
        }
    }

    public void PopUpAction ()
    {
        // A tap while the pop-up is closing would run its action a second time.
        if (isClosing)
            return;

        // The click sound plays only when a sound controller is present, and closePopUp plays it
        // once more.
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }

        // Each action is matched by exact, case-sensitive comparison. A string that matches no
        // branch does nothing and leaves the pop-up open.
        if (action.Equals("watch_video"))
        {
            IntegrationManager.Instance.ShowUnityAds_RewardedVideo();
            IntegrationManager.Instance.UpdateAnalytics("WathcVideo Button");
            closePopUp();
        }

        else if (action.Equals("StoreButton"))
        {
            topBarUI.StoreBtnPressed();
            IntegrationManager.Instance.UpdateAnalytics("Store Button");
            closePopUp();
        }

        else if (action.Equals("Congrats"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Congratulations");

            // SetTotalCash gets positive amounts for rewards and negative amounts for purchases,
            // and the top bar is refreshed right after so it shows the new total.
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Close"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Close Panel");
            closePopUp();
        }

        else if (action.Equals("MissilePack0"))
        {
            // MissilePack0 takes 2000 cash for 3 missiles. The analytics label counts packs from
            // 1, while the action names count from 0.
            Constants.SetTotalCash(-2000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(3);
            IntegrationManager.Instance.UpdateAnalytics("MissilePack1 buy");
            closePopUp();
        }

        else if (action.Equals("MissilePack1"))
        {
            Constants.SetTotalCash(-5000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(10);
            IntegrationManager.Instance.UpdateAnalytics("MissilePack2 buy");
            closePopUp();
        }

        else if (action.Equals("MissilePack2"))
        {
            Constants.SetTotalCash(-9000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(15);
            IntegrationManager.Instance.UpdateAnalytics("MissilePack3 buy");
            closePopUp();
        }

        else if (action.Equals("Vehicle_1"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Vehicle_1 Purchased");
            // The purchase key is written before VehicleUI runs. A VehicleSelection must exist in
            // the scene, because FindObjectOfType returns null when there is none.
            PlayerPrefs.SetInt("VehicleBuy_1", 0);
            Constants.SetTotalCash(-1500);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Vehicle_2"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Vehicle_2 Purchased");
            PlayerPrefs.SetInt("VehicleBuy_2", 0);
            Constants.SetTotalCash(-10000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Vehicle_3"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Vehicle_3 Purchased");
            PlayerPrefs.SetInt("VehicleBuy_3", 0);
            Constants.SetTotalCash(-25000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Vehicle_4"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Vehicle_4 Purchased");
            PlayerPrefs.SetInt("VehicleBuy_4", 0);
            Constants.SetTotalCash(-55000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        // A second chain begins here. Each action string can equal only one name, so at most one
        // branch in the whole method runs.
        if (action.Equals("Notification"))
        {
            IntegrationManager.Instance.UpdateAnalytics("Notification");

            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();

            closePopUp();
        }

        else if (action.Equals("FreeSpinVideo"))
        {
            closePopUp();
        }

        else if (action.Equals("IncCash"))
        {
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("playSpin"))
        {
            // Like the vehicle branches, this needs a DailySpinUIController in the scene.
            FindObjectOfType<DailySpinUIController>().checkAndSpin();
            closePopUp();
        }

        if (action.Equals("ok"))
        {
            closePopUp();
        }

        if (action.Equals("FreeCashOk"))
        {
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }
    }

    /// <summary>
    /// Shows the rewarded ad without the analytics entry and the closing that "watch_video" adds.
    /// </summary>
    public void showRewardedAd()
    {
        IntegrationManager.Instance.ShowUnityAds_RewardedVideo();
    }

    void UIUpdate()
    {
        topBarUI.TotalCashUI();
    }

    /// <summary>
    /// Destroy takes effect 0.2 seconds later, so the pop-up stays on screen during that time, but
    /// its action no longer runs.
    /// </summary>
    public void closePopUp ()
    {
        isClosing = true;
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }

        // Destroy removes the whole game object, so the text fields and the video button go with
        // it.
        Destroy(gameObject, 0.2f);
    }
}
