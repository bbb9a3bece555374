/*
 * Keeps the gameplay controls hidden until the player dismisses the objective dialog. The OK
 * button then shows the controls and sets isGameStarted, which starts GameplayScript's countdown.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {
	
	public GameObject ObjectiveDialog;
    public GameObject txt;

	// Use this for initialization
	void Start () 
	{
		FindObjectOfType<GameplayScript> ().HideGameButtons ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowObjectiveDialog()
	{
		ObjectiveDialog.SetActive (true);
	}

	public void HideObjectiveDialog()
	{
		ObjectiveDialog.SetActive (false);
	}



	public void OkButtonClicked()
	{
        FindObjectOfType<GameplayScript> ().ShowGameButtons ();
		// Setting this flag is what lets GameplayScript.Update start counting down.
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog ();
        txt.SetActive(false);
	}
}
