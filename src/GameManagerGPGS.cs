using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helps to manage game services 
/// (authentication, leaderboards, etc).
/// </summary>
public class GameManagerGPGS {
	
	/// <summary>
	/// A plain C# singleton created on first use. It is not a MonoBehaviour, so it lives across
	/// scene loads.
	/// </summary>
	public static GameManagerGPGS Instance {
		get { return sInstance; }
	}

    private static GameManagerGPGS sInstance = new GameManagerGPGS();

    public void UnlockAchievement(string achId) {
		// The id is recorded without waiting for the callback, so whatever the result, it is not
		// sent again this session.
		if(Authenticated && !mUnlockedAchievements.ContainsKey(achId)) {
			Social.ReportProgress(achId, 100.0d, (bool success) => {
            });
			mUnlockedAchievements[achId] = true;
		}
	}

	/// <summary>
	/// Indicates whether we are authenticating right now.
	/// </summary>
	public bool Authenticating {
		get {
			return mAuthenticating;
		}
	}
	
	/// <summary>
	/// Indicates whether we are authenticated right now.
	/// </summary>
	public bool Authenticated {
		get {
            // This reads Social.Active, so before Activate() it reports Unity's default platform
            // rather than Play Games.
            return Social.Active.localUser.authenticated;
		}
	}

    #region private

    // are we currently trying to authenticate with game services?
    private bool mAuthenticating = false;

	// dictionary of unlocked achievements in this session 
	// (so we can avoid resending the same achievement to 
	// the leaderboard service every frame).
	private Dictionary<string,bool> mUnlockedAchievements = new Dictionary<string, bool>();

	public void Authenticate() 
	{
		// A call while signed in, or while a sign-in is pending, is ignored.
		if(Authenticated || mAuthenticating) 
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}

		// Enable/disable logs on the PlayGamesPlatform
		// Note: calling this from a method that is executed
		// at launch (e.g. Start or Awake) may not log all loading
		// errors in the console.
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled =
			true;
		
		// Activate the Play Games platform. This will make it the default
		// implementation of Social.Active
		GooglePlayGames.PlayGamesPlatform.Activate();
		
		// Set the default leaderboard for the leaderboards UI
		((GooglePlayGames.PlayGamesPlatform)Social.Active)
			.SetDefaultLeaderboardForUI("YOUR_LEADERBOARD_ID");

		// Sign in to Google Play Games
		mAuthenticating = true;
		// mAuthenticating is cleared on both outcomes, so a failed sign-in can be tried again.
		Social.localUser.Authenticate((bool success) => {
			mAuthenticating = false;
			if (success) 
			{
				Debug.Log("Login successful!");
			} else {
				// no need to show error - game should continue to work even if not 
				// signed in.
				Debug.LogWarning("Failed to sign in with Google Play Games.");
			}
		});
	}
	
	/// <summary>
	/// The cast requires Authenticate to have run Activate() first; otherwise it throws
	/// InvalidCastException.
	/// </summary>
	public void SignOut() 
	{
		((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
	}

	public void ShowLeaderboardUI()
	{
		if (Authenticated) {
			// show leaderboard UI
			Social.ShowLeaderboardUI();
		}
	}
	public void ShowAchievementsUI()
	{
		if (Authenticated) {
			// show achievements UI
			Social.ShowAchievementsUI();
		}
	}
	public void PostToLeaderboard() 
	{
		// The posted score is the current cash balance, or 0 when the key is missing.
		int postScore = PlayerPrefs.GetInt("UserCash");
        Debug.Log("Call to post score = " + postScore);
		// Only values above the last one posted this session are sent. Posting 5000 then 4500
		// sends only 5000. The mark restarts at 0 on each app run.
		if(Authenticated && postScore > mHighestPostedScore) {
			
			Social.ReportScore(postScore, "YOUR_LEADERBOARD_ID", (bool success) => {
            });
			mHighestPostedScore = postScore;
		}
		else {
            Debug.LogWarning("Not reporting score, auth = " + Authenticated + " " + postScore + " <= " + mHighestPostedScore);
        }
	}

	// what is the highest score we have posted so far?
	// we keep track of this so that we send scores just once per each
	// new high.
	private int mHighestPostedScore = 0;

    #endregion
}
