/*
 * Runs a level's countdown, on-screen controls and end-of-level flow, and keeps the player's cash
 * in PlayerPrefs under "UserCash". Start resets the static isGameStarted and isGameComplete flags
 * and hides the controls, and ObjectiveDialogScript later starts the game. Update ticks the timer
 * only while the game is started and not paused, and when it reaches zero it triggers the fail
 * sequence once. Both end paths use Invoke: a banner at once, a please-wait overlay at 1 s, an
 * AdsCalling interstitial at 2 s, then the result dialog 0.4 s later. Completion also unlocks the
 * next level, pays cash, reports achievements and posts the score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;
	/// <summary>
	/// These flags are static and shared with other scripts, so Start resets them to keep values
	/// from a previous scene from carrying over.
	/// </summary>
	public static bool isGameStarted;
    public static bool isGameComplete;
	public Text TimeText;
    public static bool timesl = false;
    public Text cashh;
	public float LevelTime;
    public GameObject ssound;
    public  GameObject plzwait;
	/// <summary>
	/// This holds the seconds left, counting down from LevelTime.
	/// </summary>
	private float currentTime;

	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;

    private int currentBus = 1;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {

        currentBus = PlayerPrefs.GetInt("SelectedBus", 1);

        isGameStarted = false;
		isGameComplete = false;
		HideGameButtons ();
		currentTime = LevelTime;
	}

	public void HideGameButtons()
	{
		foreach (GameObject obj in GameButtons) 
		{
			obj.SetActive (false);
		}
	}

	public void ShowGameButtons()
	{
        
		foreach (GameObject obj in GameButtons) 
		{
			obj.SetActive (true);
		}

        // The Controls value chooses which buttons stay visible. 1 hides index 2, 2 hides indices
        // 0 and 1, and 3 hides indices 0 to 2, and any other value leaves all buttons shown. For
        // example, value 2 with four buttons leaves indices 2 and 3 visible. Modes 1 to 3 need at
        // least three entries in GameButtons.
        int selectedControl = PlayerPrefs.GetInt("Controls", 1);

        if (selectedControl == 1)
        {
            GameButtons[2].SetActive(false);
        }
        else if (selectedControl == 2)
        {
            GameButtons[1].SetActive(false);
            GameButtons[0].SetActive(false);
        }
        else if (selectedControl == 3)
        {
            GameButtons[1].SetActive(false);
            GameButtons[0].SetActive(false);
            GameButtons[2].SetActive(false);
        }

        
    }
	
	// Update is called once per frame
	void Update () 
	{
        // The cash text is refreshed every frame, so any change to UserCash shows at once.
        cashh.text = " " + (PlayerPrefs.GetInt("UserCash"));
        if (isGameStarted && currentTime > 0 && PauseMenuScript.isGamePaused == false) 
		{
			currentTime -= Time.deltaTime;
			TimeText.text = ToMinuteSeconds(currentTime);	
		}


        // isGameComplete is set right after the call so the fail sequence starts only once. The
        // last tick can leave currentTime slightly below zero, which still satisfies this check.
        if (isGameStarted && !isGameComplete && currentTime <= 0 && PauseMenuScript.isGamePaused == false)
        {
            GameFailforAdsCalling();
            print("failupdTE");
            isGameComplete = true;
        }
	}



    public void times()
    {
        
        
        // Removes 15 seconds. If fewer remain, the value goes negative and the next Update treats
        // it as a timeout.
        currentTime = currentTime-15;
    }

    public void ShowGameOver()
	{
        plzwait.SetActive(false);
        GameObject.Find("LevelFailSound").GetComponent<AudioSource>().Play();
        isGameComplete = true;
		HideGameButtons ();
		GameFailDialog.SetActive (true);
		// Time.timeScale is left at 1 here, whereas ShowGameComplete sets it to 0.
		Time.timeScale = 1.0f;
        print("GameOver");
        
    }

	public void ShowGameComplete()
	{
        plzwait.SetActive(false);
        GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
        int totalLevels = PlayerPrefs.GetInt ("totalLevels", 1);
		int currentLevel = PlayerPrefs.GetInt ("CurrentLevel", 1);
		// totalLevels grows only when the player finishes the highest unlocked level. For example,
		// totalLevels 3 with CurrentLevel 3 becomes 4, but replaying level 2 leaves it at 3.
		// LevelSelectionScript reads the same key to hide locks.
		if (currentLevel == totalLevels) {
			totalLevels = totalLevels + 1;
			PlayerPrefs.SetInt ("totalLevels", totalLevels);
		}
        ssound.SetActive(false);
        isGameComplete = true;
		HideGameButtons ();
		GameCompleteDialog.SetActive (true);

		
		Time.timeScale = 0.0f;
        // LevelN pays N×1000, so Level4 adds 4000. A scene name not in this chain pays nothing.
        if (Application.loadedLevelName == "Level1")
        {
            AddCash(1000);
        }
        else if (Application.loadedLevelName == "Level2")
        {
            AddCash(2000);
        }
        else if (Application.loadedLevelName == "Level3")
        {
            AddCash(3000);
        }
        else if (Application.loadedLevelName == "Level4")
        {
            AddCash(4000);
        }
        else if (Application.loadedLevelName == "Level5")
        {
            AddCash(5000);
        }
        else if (Application.loadedLevelName == "Level6")
        {
            AddCash(6000);
        }
        else if (Application.loadedLevelName == "Level7")
        {
            AddCash(7000);
        }
        else if (Application.loadedLevelName == "Level8")
        {
            AddCash(8000);
        }
        else if (Application.loadedLevelName == "Level9")
        {
            AddCash(9000);
        }
        else if (Application.loadedLevelName == "Level10")
        {
            AddCash(10000);
        }

        // Levels 1, 3, 5, 7 and 9 each report an achievement. UnlockAchievement skips repeats
        // within a session, but the 500 bonus below is added on every completion of these levels.
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            print("Novice Unlocked");
            GameManagerGPGS.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_1");
            AddCashAchievement();
        }
        else if (SceneManager.GetActiveScene().name == "Level3")
        {
            GameManagerGPGS.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_2");
            AddCashAchievement();
        }
        else if (SceneManager.GetActiveScene().name == "Level5")
        {
            GameManagerGPGS.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_3");
            AddCashAchievement();
        }
        else if (SceneManager.GetActiveScene().name == "Level7")
        {
            GameManagerGPGS.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_4");
            AddCashAchievement();
        }
        else if (SceneManager.GetActiveScene().name == "Level9")
        {
            GameManagerGPGS.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_5");
            AddCashAchievement();
        }
        
        // The UserCash total is posted as the score after this level's rewards have been added.
        GameManagerGPGS.Instance.PostToLeaderboard();
        
    }

    private void AddCashAchievement()
    {
        int currentCash = PlayerPrefs.GetInt("UserCash");
        currentCash = currentCash + 500;
        PlayerPrefs.SetInt("UserCash", currentCash);
    }

    public void GameFailforAdsCalling()
    {
        print ("fail");
        GameObject.Find("failImg").transform.GetComponent<Image>().enabled = true;
        // Only the result banner appears at once; the overlay follows at 1 s and the ad step at 2
        // s, and each Invoke refers to its target by method name.
        Invoke("PleaseWaitImage", 1f);
        Invoke("ShowAdGameOver", 2f);
    }

    public void GameCompleteforAdsCalling()
    {
        GameObject.Find("completeImg").transform.GetComponent<Image>().enabled = true;
        Invoke("PleaseWaitImage", 1f);
        Invoke("ShowAdGameComplete", 2f);
    }

    public void PleaseWaitImage()
    {
        plzwait.SetActive(true);
    }

    void AdsCallinggp()
    {
        plzwait.SetActive(false);
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
    }

    void ShowAdGameComplete()
    {
        print("Call to Admob Ad");
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
        GameObject.Find("completeImg").GetComponent<Image>().enabled = false;
        // The dialog opens 0.4 s after the ad request.
        Invoke("ShowGameComplete", 0.4f);     
    }

    void ShowAdGameOver()
    {
        print("Call to Admob Ad");
        FindObjectOfType<AdsCalling>().ShowInterstialAd();
        GameObject.Find("failImg").GetComponent<Image>().enabled = false;
        Invoke("ShowGameOver", 0.4f);
    }

    void AddCash(int cashWin)
    {
        int currentCash = PlayerPrefs.GetInt("UserCash");
        currentCash = currentCash + cashWin;
        PlayerPrefs.SetInt("UserCash", currentCash);
    }

    public void Cash1()
    {
        DeductCash(50);
    }

    /// <summary>
    /// Nothing stops the total from dropping below zero; for example, 30 cash minus 50 stores -20.
    /// </summary>
    void DeductCash(int cashfail)
    {
        int currentCash = PlayerPrefs.GetInt("UserCash");
        currentCash = currentCash - cashfail;
        PlayerPrefs.SetInt("UserCash", currentCash);
    }

    public void Cash3()
    {
        // This calls the private int overload, which adds 100 to UserCash.
        Cash3(100);
    }

    void Cash3(int cashWin)
    {
        int currentCash = PlayerPrefs.GetInt("UserCash");
        currentCash = currentCash + cashWin;
        PlayerPrefs.SetInt("UserCash", currentCash);
    }


        /// <summary>
        /// Time is truncated to whole seconds and single-digit seconds are padded. For example,
        /// 125.7 gives "2 : 05" and 59.9 gives "0 : 59".
        /// </summary>
        string ToMinuteSeconds(float time)
	{
		int minute = (int)time / 60; 
		int seconds = (int)time % 60;

		if (seconds < 10) return minute+" : 0"+seconds;
		else return minute+" : "+seconds;
	}

    
}
