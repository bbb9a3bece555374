using UnityEngine;

public class GameFailScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RestartButtonClicked()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before reloading.
        Time.timeScale = 1.0f;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomeButtonClicked()
    {
        Time.timeScale = 1.0f;
        BGScript.BGG = true;
        Application.LoadLevel("MainMenu");
    }
}
