/*
 * Loads a scene asynchronously and fills a loading bar from the load's progress. Once progress
 * reaches half, it shows one interstitial or video ad, chosen by SelectAd, through
 * IntegrationManager. startScene must run first, since Update only acts while isLoading is set and
 * the AsyncOperation exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LaodingScene : MonoBehaviour
{
    public Image LoadingBar;
    public bool isLoading;
    public bool isAddShowing;
    public MyAds SelectAd;
    public enum MyAds { UnityVideoAds, HeyzapVideoAds, AdmobInterstitial }
    public string LoadSceneName = "MainMenu";
    public bool OnStart = false;

    AsyncOperation asop;

    void OnEnable()
    {
        // When OnStart is set, enabling the object immediately loads LoadSceneName with ads
        // allowed.
        if (OnStart)
            startScene(LoadSceneName, true,"GamePlayScene");
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isLoading && asop != null)
        {
            // fillAmount expects 0 to 1, so the raw progress maps straight onto the bar.
            LoadingBar.fillAmount = asop.progress;

            // The ad fires on the first frame where progress is at or past 0.5. Clearing
            // isAddShowing afterwards stops it from showing again during the same load.
            if (asop.progress >= 0.5f && isAddShowing)
            {
                if (SelectAd == MyAds.HeyzapVideoAds)
                {
                    IntegrationManager.Instance.ShowChartBoost_Interstitial();
                }
                else if (SelectAd == MyAds.UnityVideoAds)
                {
                    IntegrationManager.Instance.ShowUnity_SkipableVideo();
                }
                else if (SelectAd == MyAds.AdmobInterstitial)
                {
                    IntegrationManager.Instance.ShowAdmobInterstetials();
                }

                isAddShowing = false;
            }
        }
    }

    public void startScene(string SceneName, bool canAdShow, string AdType)
    {
        print("Loading Scene : " + SceneName);
        LoadSceneName = SceneName;
        isAddShowing = canAdShow;
        // The AsyncOperation is kept so that Update can poll its progress every frame.
        asop = SceneManager.LoadSceneAsync(LoadSceneName);
        isLoading = true;

        // The banner is removed when entering GamePlayScene and shown for every other scene.
        if (LoadSceneName == "GamePlayScene")
            IntegrationManager.Instance.DestroyBanner();
        else
            IntegrationManager.Instance.ShowBanner();
    }

}
