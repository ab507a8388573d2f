/*
 * Wraps Play Games sign-in, achievements and leaderboards, and the social menus. It sits on the
 * GameManager's object and hides GameManager's canvases while sign-in runs. FindTarget records
 * which canvas was showing, ShowSocialLoaderScreen(false) restores it, and then a leaderboard or
 * achievements request made before sign-in is opened again. SIGNED_IN stores 0 for signed in and 1
 * for signed out, and a fresh install stores 1, so Start signs in automatically only after one
 * sign-in has succeeded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GooglePlayGames;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour {

	public const string LEADERBOARD_TIME = "LEADERBOARD_ID_TIME";
	
	public const string ACHIEVE_1 = "ACHIEVEMENT_ID_1";
	public const string ACHIEVE_2 = "ACHIEVEMENT_ID_2";
	public const string ACHIEVE_3 = "ACHIEVEMENT_ID_3";
	public const string ACHIEVE_4 = "ACHIEVEMENT_ID_4";
	public const string ACHIEVE_5 = "ACHIEVEMENT_ID_5";
	public const string ACHIEVE_6 = "ACHIEVEMENT_ID_6";
	public const string ACHIEVE_7 = "ACHIEVEMENT_ID_7";

	private GameManager gm;

	private GameObject canvas_progress;
	private GameObject canvas_social;
	private GameObject canvas_attrib;

	private string leader_target = string.Empty;
	
	private bool loading = false;
	
	/// <summary>
	/// Canvas codes: 1 start, 2 pause, 3 game over; social_target is 0 when the social buttons are
	/// closed. return_menu is 1 for leaderboards, 2 for achievements, 0 for none.
	/// </summary>
	private int return_target = 0;
	private int social_target = 0;
	private int return_menu = 0;

	void Start()
	{
		if(!PlayerPrefs.HasKey("SIGNED_IN"))
			PlayerPrefs.SetInt("SIGNED_IN", 1);
			
		gm = transform.GetComponent<GameManager>();
		
		canvas_progress = GameObject.Find("Canvas Progress");
		canvas_social = GameObject.Find("Canvas Social");
		canvas_attrib = GameObject.Find("Canvas Attribution");
		
		canvas_progress.GetComponent<Canvas>().enabled = false;
		
		PlayGamesClientConfiguration config = new
			PlayGamesClientConfiguration.Builder().Build();
			
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		//activate platform:
		PlayGamesPlatform.Activate();
		
		if(PlayerPrefs.GetInt("SIGNED_IN") == 0)
			PlayerSignIn();
		
	}
	
	void Update()
	{
	
	}

	public void PlayerSignIn()
	{
	
		return_target = FindTarget(); // see where we are
		
		ShowSocialLoaderScreen(true); // display social loader screen
		
		gm.analytics.LogScreen("Sign In");
		
		// On completion the callback restores the saved canvas, retries any pending winning score
		// and records a successful sign-in.
		Social.localUser.Authenticate((bool success) => {
			
			ShowSocialLoaderScreen(false); // we're done
			
			gm.PostLeaderboardScore(); // in case we have a valid score waiting on the grid
			
			if(success)
				PlayerPrefs.SetInt("SIGNED_IN", 0);
				
			return; // don't really need to do anything here; the button is successfully removed and our social icon appears
		});

	}
	
	public void PlayerSignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		PlayerPrefs.SetInt("SIGNED_IN", 1);
	}

	public void UnlockAchievement(string achievement_id)
	{
		// Progress of 100 unlocks the achievement outright.
		Social.ReportProgress(achievement_id, 100.0, (bool success) => { return; });
	}
	
	public void IncrementAchievement(string achievement_id, int steps)
	{
		PlayGamesPlatform.Instance.IncrementAchievement(achievement_id, steps, (bool success) => { return; });
	}

	// SOCIAL BUTTONS //

	public void PostScoreToLeaderboard(string leaderboard_id, float score)
	{
	
		// Seconds become milliseconds: 12.3456 s posts 12346.
		int ms_rounded = Mathf.RoundToInt(score * 1000.0f);
		
		print(ms_rounded);
		
		Social.ReportScore(ms_rounded, leaderboard_id,(bool success) => { return; });

	}

	public void ShowAchievements()
	{
	
		if(!Social.localUser.authenticated)
		{
			// Makes the loader's close reopen achievements once sign-in succeeds.
			return_menu = 2; // in case we come in through Game Over screen
			PlayerSignIn();
			return;
		}
		
		gm.analytics.LogScreen("Achievements");
		
		Social.ShowAchievementsUI();
	
	}
	
	public void ShowLeaderboards(string leaderboard_id = "")
	{
	
		if(!Social.localUser.authenticated)
		{
			return_menu = 1; // in case we come in through Game Over screen
			leader_target = leaderboard_id;
			PlayerSignIn();
			return;
		}
		
		gm.analytics.LogScreen("Leaderboards");
		
		// An empty id opens the list of every leaderboard.
		if(leaderboard_id == string.Empty)
			Social.ShowLeaderboardUI();
		else
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard_id);
	}

	public void ShowSocialLoaderScreen(bool isEnable)
	{
		canvas_progress.GetComponent<Canvas>().enabled = isEnable;

		if(isEnable)
		{
			gm.canvas_start.GetComponent<Canvas>().enabled = false;
			gm.canvas_pause.GetComponent<Canvas>().enabled = false;
			gm.canvas_gameover.GetComponent<Canvas>().enabled = false;
		
			ShowSocial(false);
			
		} else { // disabled
		
			if(return_target == 1)
			{
				gm.canvas_start.GetComponent<Canvas>().enabled = true;
				ShowSocial(true);
			} else if (return_target == 2) {
				gm.canvas_pause.GetComponent<Canvas>().enabled = true;
			} else if (return_target == 3) {
				gm.canvas_gameover.GetComponent<Canvas>().enabled = true;
				ShowSocial(true);
			}

			if(return_menu != 0)
			{
				if(!Social.localUser.authenticated) // sign-in failed or was cancelled: no second one
					return_menu = 0;
				
				if(return_menu == 1)
					ShowLeaderboards(leader_target);
				else if(return_menu == 2)
					ShowAchievements();
					
				leader_target = string.Empty;
				return_menu = 0;
			}
		}

		// Clearing loading ends the ProgressBar loop.
		loading = isEnable;

		if(isEnable)
			StartCoroutine("ProgressBar");
	}
	
	public void CheckWinAchievements(float game_time)
	{
		UnlockAchievement(ACHIEVE_1);
	
		// Thresholds build on each other: an 8 s win unlocks 1, 2, 3 and 6 but not 7.
		if(game_time <= 25.0f)
			UnlockAchievement(ACHIEVE_2);
			
		if(game_time <= 15.0f)
			UnlockAchievement(ACHIEVE_3);
			
		if(game_time <= 10.0f)
			UnlockAchievement(ACHIEVE_6);
	
		if(game_time <= 5.0f)
			UnlockAchievement(ACHIEVE_7);
			
		if(PlayerPrefs.GetInt("WIN_STREAK") >= 5)
			UnlockAchievement(ACHIEVE_4);
		
	}
	
	public void OpenLeaderboard(int board)
	{
		if(board == 1) // Time
			ShowLeaderboards(LEADERBOARD_TIME);
			
	}

	// CANVAS INTERFACE //

	public void ShowSocial(bool show = true)
	{
		canvas_social.GetComponent<Canvas>().enabled = show;
	}

	public int FindTarget()
	{
		if(gm.canvas_start.GetComponent<Canvas>().enabled)
			return 1;
			
		if(gm.canvas_pause.GetComponent<Canvas>().enabled)
			return 2;
			
		if(gm.canvas_gameover.GetComponent<Canvas>().enabled)
			return 3;
		
		// With no known canvas showing, returning to the start canvas is the fallback.
		return 1; // can't be sure so just go home
		
	}
	
	public void ChangeMenuColor(Color color)
	{
		canvas_social.transform.Find("Social Images").GetComponent<Image>().color = color;
	}
	
	public void ToggleSocialButtons()
	{
		// Opening records and hides the current canvas; closing shows that canvas again and clears
		// the record.
		bool newToggle = !canvas_social.transform.Find("Social Images").gameObject.activeSelf; // get new set
		canvas_social.transform.Find("Social Images").gameObject.SetActive(newToggle);
		
		if(newToggle)
			social_target = FindTarget();

		ToggleTarget(social_target, !newToggle);
		if(!newToggle) social_target = 0;
		
		if(newToggle)
			gm.analytics.LogScreen("Social");
		
	}
	
	public void ToggleTarget(int target, bool show)
	{
		if(target == 1)
			gm.canvas_start.GetComponent<Canvas>().enabled = show;
		else if(target == 2)
			gm.canvas_pause.GetComponent<Canvas>().enabled = show;
		else if(target == 3)
			gm.canvas_gameover.GetComponent<Canvas>().enabled = show;
	}
	
	public void ButtonRate()
	{
		if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("market://details?id=com.example.sixtythree");
        } else {
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.sixtythree");
		}
	}
	
	public void ButtonFacebook()
	{
		Application.OpenURL("https://www.facebook.com/pages/example-page/000000000000000");
	}
		
	public void ButtonTweet()
	{
		Application.OpenURL("https://twitter.com/example_studio");
	}
	
	public void ButtonEmail()
	{
		Application.OpenURL("mailto:contact@studio.example");
	}
	
	public void ShowAttrib(bool show)
	{
		gm.analytics.LogScreen("Copyright");
		canvas_attrib.GetComponent<Canvas>().enabled = show;
		// Attribution and social canvases swap, so only one of them shows.
		canvas_social.GetComponent<Canvas>().enabled = !show;
	}

	// COROUTINES //

	private IEnumerator ProgressBar()
	{
		while (loading)
		{
			// Turns 30 degrees every 0.1 s, about 300 degrees per second, until loading is
			// cleared.
			canvas_progress.transform.Find("Image").Rotate(0.0f, 0.0f,-30.0f);
			yield return new WaitForSeconds(.1f);
		}
	}
}
