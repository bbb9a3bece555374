/*
 * Shows which levels are unlocked and sends a chosen level on to the bus selection panel. Start
 * activates ten lock objects, then hides the first totalLevels of them; for example, totalLevels 3
 * unlocks buttons 0 to 2.
 */
using UnityEngine;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;
	public GameObject mainMenu;
	public GameObject LevelSelection;
    public GameObject BusSelection;

    // Use this for initialization
    void Start () {
		Time.timeScale = 1.0f;
		int totalLevels = PlayerPrefs.GetInt ("totalLevels", 1);
		
		// This loop assumes locks holds at least ten entries.
		for (int i = 0; i < 10; i++) {
			locks [i].SetActive (true);
		}
		for (int j = 0; j < totalLevels && j < locks.Length; j++) {
			locks [j].SetActive (false);
		}
	}

	public void LevelButtonClicked (int level) {
            GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        // Button indices are zero-based, but CurrentLevel is stored one-based to match
        // GameplayScript's comparison with totalLevels.
        PlayerPrefs.SetInt ("CurrentLevel", level + 1);
        mainMenu.SetActive(false);
        LevelSelection.SetActive(false);
        BusSelection.SetActive(true);
    }

	// Update is called once per frame



    void Update () {
	
	}

    public void BackButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        BGScript.BGG = true;
        LevelSelection.SetActive(false);
        BusSelection.SetActive(false);
        mainMenu.SetActive(true);
    }
}
