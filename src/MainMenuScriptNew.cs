/*
 * Sets up the main menu on each load. It initializes Unity Ads, shows the rate dialog on every
 * third visit until the player has rated, and caches a Chartboost interstitial that it shows half
 * a second later. It starts the Google Play Games sign-in once per app run. Button handlers switch
 * between panels, open store pages and show leaderboards. Escape or Quit opens the exit dialog
 * after trying a Unity ad, falling back to AdsCalling.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuScriptNew : MonoBehaviour
{

    public GameObject mainMenu;
    public GameObject LevelSelection;
    public GameObject BusSelection;
    public GameObject MainMenuButtons;
    public GameObject RateUsDialog;
    public GameObject ExitDialog;
    /// <summary>
    /// This flag is static and survives scene reloads, so only the first menu load attempts
    /// sign-in.
    /// </summary>
    static bool sAutoAuthenticate = true;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1.0f;

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        RateUsDialog.SetActive(false);
        ExitDialog.SetActive(false);
        MainMenuButtons.SetActive(true);

        int showRateDialog = PlayerPrefs.GetInt("ShowRateDialog", 1);
        int alreadyRated = PlayerPrefs.GetInt("AlreadyRated");
        // The counter starts at 1 and is checked before it is incremented. The dialog therefore
        // shows at values 3, 6, 9 and so on, until AlreadyRated becomes 1.
        if (alreadyRated == 0 && showRateDialog % 3 == 0)
        {
            ShowRateDialog();
        }
        showRateDialog = showRateDialog + 1;
        PlayerPrefs.SetInt("ShowRateDialog", showRateDialog);

        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenu);
        // The interstitial is shown half a second after the cache request, through Invoke.
        Invoke("ShowChartboostAd", 0.5f);




        if (sAutoAuthenticate)
        {
            GameManagerGPGS.Instance.Authenticate();
            sAutoAuthenticate = false;
        }
    }

    void ShowChartboostAd()
    {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenu);
    }

    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
    }

    public void OnHighScores()
    {
        Debug.Log("Leaderboard Call");
        GameManagerGPGS.Instance.ShowLeaderboardUI();
    }
    public void OnAchievements()
    {
        Debug.Log("Achievement Call");
        GameManagerGPGS.Instance.ShowAchievementsUI();
    }

    public void FreeModeButtonClicked()
    {
        // ModeSelection 0 means free mode and goes straight to the environment scene;
        // PlayButtonClicked stores 1 for level play.
        PlayerPrefs.SetInt("ModeSelection", 0);
        Application.LoadLevel("Evnironment Selection");
    }

    public void PlayButtonClicked()
    {
        PlayerPrefs.SetInt("ModeSelection", 1);
        BusSelection.SetActive(false);
        mainMenu.SetActive(false);
        LevelSelection.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Each Escape press reopens the dialog and requests another ad.
            ShowExitDialog();
        }
    }

    public void ShowRateDialog()
    {
        RateUsDialog.SetActive(true);
        MainMenuButtons.SetActive(false);
    }


    public void LikeButtonClicked()
    {
        PlayerPrefs.SetInt("AlreadyRated", 1);
        RateUsDialog.SetActive(false);
        MainMenuButtons.SetActive(true);
        Application.OpenURL("market://details?id=com.cg.car.driving.school.simulator2019");
    }

    public void LaterButtonClicked()
    {
        RateUsDialog.SetActive(false);
        MainMenuButtons.SetActive(true);
    }

    public void ShowExitDialog()
    {
        // A Unity ad is preferred when one is ready; otherwise the request goes to AdsCalling.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            FindObjectOfType<AdsCalling>().ShowInterstialAd();
        }
        MainMenuButtons.SetActive(false);
        ExitDialog.SetActive(true);
    }

    public void YesButtonClicked()
    {
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }

    public void NoButtonClicked()
    {
        MainMenuButtons.SetActive(true);
        ExitDialog.SetActive(false);
    }

    public void QuitButtonClicked()
    {
        ShowExitDialog();
    }

    public void MoreAppsButtonClicked()
    {
        Application.OpenURL("market://search?q=pub:Draberel Games");
       
    }
}
