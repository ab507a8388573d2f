/*
 * Runs a timed round in which cells fill a grid, along with the menus, ads, analytics and saved
 * settings around it. Awake seeds PlayerPrefs, and Start sizes the camera and shows the start
 * canvas. PlayGame builds or resets the grid through GridScript, then the LaunchGame countdown
 * clears on_title so the clock and cell loading begin. Each frame, Update advances the timer and
 * ends the round when GridScript's counts show the grid full or cleared; RefreshScore, called
 * after each cell load, can also end it. AdvertUpdate times ads, and the AdLaunch coroutine shows
 * an interstitial after pause, home or game over.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	[HideInInspector]
	public bool on_title = true;
	/// <summary>
	/// Stays true until the first gameplay frame after the first launch; PlayGame uses it to choose
	/// Build over RestartGame.
	/// </summary>
	private bool first_update = true;
	
	public const int MINIMUM = 0;
	/// <summary>
	/// Target width over height, compared with Camera.main.aspect in Start: on a 0.5625 screen the
	/// orthographic size is multiplied by about 0.6667 / 0.5625 ≈ 1.185.
	/// </summary>
	public const float ASPECT_RATIO = 0.6666667f;
	/// <summary>
	/// Filter codes passed to grid.GetScore to count default cells, non-default cells or all cells.
	/// </summary>
	public const int COLOR_DEFAULT_ONLY = 1;
	public const int COLOR_EXCL_DEFAULT = 2;
	public const int COLOR_INCL_ALL = 3;
	/// <summary>
	/// Screen widths outside this range load a smaller or larger sprite package in Start.
	/// </summary>
	public const int TARGET_SCREEN_WIDTH_MIN = 380;
	public const int TARGET_SCREEN_WIDTH_MAX = 750;
	/// <summary>
	/// Seconds on the AdvertUpdate clock before a requested interstitial is marked ready to
	/// display.
	/// </summary>
	public const float AD_SHOW_TIME = 60f;
	public const int GAME_MODE_NONE = 0;
	public const int GAME_MODE_NORMAL = 1;
	public const int GAME_MODE_ENDLESS = 2;
	
	private GridScript gs;
	public AdvertScript advert;
	public AnalyticsManager analytics;
	public SocialManager social;
	
	private bool ad_banner_shown = false;
	private float ad_wait_time = 0;
	private bool ad_int_started = false;
	private bool ad_int_ready = false;
	
	[HideInInspector]
	public int touch_count = 0;
	
	[HideInInspector]
	public bool game_over = false;
	[HideInInspector]
	public bool paused = false;
	[HideInInspector]
	public bool resetting = false;
	public bool win = false;
	
	private int score = 0;
	private int all_score = 0;
	private int color_score = 0;
	
	private float game_time = 0;
	
	private bool theme_check = false;
	
	[HideInInspector]
	public int game_mode;
	
	public GameObject canvas;
	public GameObject canvas_start;
	public GameObject canvas_pause;
	public GameObject canvas_gameover;
	public GameObject canvas_launch;
	
	public List<GameObject> audioParent;
	public List<GameObject> themeParent;
	
	public List<Sprite> smile_sprite;
	
	public List<Color> light_color;
	public List<Color> dark_color;
	
	private void Awake()
	{
		game_mode = GAME_MODE_NORMAL;
	
		// Initialization of prefs in case there are none
		if(!PlayerPrefs.HasKey("AUDIO_SETTING"))
			PlayerPrefs.SetInt("AUDIO_SETTING", 0);
			
		if(!PlayerPrefs.HasKey("THEME_SETTING"))
			PlayerPrefs.SetInt("THEME_SETTING", 0);
			
		// Counts launches, adding one on each Awake.
		if(!PlayerPrefs.HasKey("TIMES_OPENED"))
			PlayerPrefs.SetInt("TIMES_OPENED", 1);
		else
			PlayerPrefs.SetInt("TIMES_OPENED", PlayerPrefs.GetInt("TIMES_OPENED") + 1);
			
		if(!PlayerPrefs.HasKey("WIN_STREAK"))
			PlayerPrefs.SetInt("WIN_STREAK", 0);
	}
	
	// Use this for initialization
	void Start () {
		analytics.StartSession();
		
		Application.targetFrameRate = 30;
		
		gs = GameObject.Find("Grid").GetComponent<GridScript>();
		
		// Resize camera to match specified aspect ratio
		Camera.main.orthographicSize *= (ASPECT_RATIO / Camera.main.aspect);

		// A stored 1 means muted, matching ToggleAudio, which stores enabled ? 0 : 1.
		if(PlayerPrefs.GetInt("AUDIO_SETTING") == 1)
			ToggleAudio(false);
			
		canvas_start.GetComponent<Canvas>().enabled = true;
		canvas_pause.GetComponent<Canvas>().enabled = false;
		canvas_gameover.GetComponent<Canvas>().enabled = false;
		
		// Below 380 pixels the small package loads, above 750 the large one, and between them
		// neither.
		if (Screen.width < TARGET_SCREEN_WIDTH_MIN) {
			Instantiate(Resources.Load("SpritePackager_S"), new Vector3 (0f, 0f, 0f), Quaternion.identity);
		} else if (Screen.width > TARGET_SCREEN_WIDTH_MAX) {
			Instantiate(Resources.Load("SpritePackager_L"), new Vector3 (0f, 0f, 0f), Quaternion.identity);
		}
		
		advert.RunBannerAd();
		
		float curr_best = PlayerPrefs.GetFloat("BEST_TIME");
		GameObject.Find("BestTimePauseText").GetComponent<Text>().text = GenerateTextScore(curr_best);
		
		// An unpause always passes SetPause's guard, so this hides the pause canvas even on the
		// title screen.
		SetPause(false);
		
		canvas.transform.Find("ButtonPause").gameObject.SetActive(false);
		
		analytics.LogScreen("Main Menu");
		
	}
	
	// Update is called once per frame
	void Update () {
		AdvertUpdate();
	
		// Be sure to switch theme AFTER audio check
		
		if(!theme_check)
		{	
			// Only the dark setting (1) is applied here; 0 leaves the scene's colors as they are.
			if(PlayerPrefs.GetInt("THEME_SETTING") == 1)
				ChangeTheme(PlayerPrefs.GetInt("THEME_SETTING"));
				
			theme_check = true;
		}
		
		if(!on_title){
		
			if(!paused && !game_over)
			{
				game_time += Time.deltaTime;
				
				GameObject.Find("GameTimeText").GetComponent<Text>().text = GenerateTextScore(game_time);
			}
						
			if(first_update)
			{
				RefreshScore();
				first_update = false;
			}
		
			// all_score counts every occupied cell, so reaching total_cells means the grid is full
			// and the round ends with win still false.
			if(all_score >= gs.grid.total_cells || all_score < 0)
			{
				if(!game_over && !resetting)
				{
					SetGameOver();
					print("Game Over!");
				}
			}
			
			// score counts non-default cells only; once none remain, the round is won.
			if(score == 0 && !game_over && !resetting)
			{
				win = true;
				SetGameOver();
				print("You Win!");
			}
		}
	}
	
	private void AdvertUpdate()
	{
	
		// The clock stops while an interstitial is ready and restarts once AdLaunch clears the
		// flag.
		if(!ad_int_ready)
			ad_wait_time += Time.deltaTime;
			
		// Timeline from launch: banner shown at 2 s, interstitial requested at 10 s, marked ready
		// at 60 s, then the clock returns to zero.
		if(!ad_banner_shown && ad_wait_time > 2)
		{
			advert.Show();
			ad_banner_shown = true;
		}
		
		if(!ad_int_started && ad_wait_time >= 10)
		{
			ad_int_started = true;
			advert.RunInterstitialAd_Game();
		}
		
		if(ad_int_started && ad_wait_time >= AD_SHOW_TIME)
		{
			ad_int_ready = true;
			ad_int_started = false;
			
			ad_wait_time = 0;
		}		
		
	}
	
	private void SetGameOver()
	{
		game_over = true;
		
		analytics.LogScreen("Game Over");
		
		canvas_gameover.GetComponent<Canvas>().enabled = true;
		social.ShowSocial(true);

		canvas.transform.Find("ButtonPause").gameObject.SetActive(false);
		
		// The first sprite in the list marks a win, the last a loss.
		canvas_gameover.transform.Find("ImageSmile").GetComponent<Image>().sprite = win ? smile_sprite.FirstOrDefault() : smile_sprite.LastOrDefault();
		
		float curr_best = PlayerPrefs.GetFloat("BEST_TIME");
		
		if(win)
		{
			// Time is logged in whole milliseconds: 12.345 s becomes 12345.
			analytics.LogEvent("Game", "Win", "Won Game", Mathf.RoundToInt(game_time * 1000.0f));
			analytics.LogEvent("Touches", "Win", "Won Game Touch Count", touch_count);
			
			GameObject.Find("GameTimeText").GetComponent<Text>().text = string.Empty;
			GameObject.Find("MyTimeText").GetComponent<Text>().text = GenerateTextScore(game_time);
		
			// A stored best of 0 means none yet; a 12.3 s win replaces a stored 15.0.
			if(curr_best == 0 || game_time < curr_best)
			{
				PlayerPrefs.SetFloat("BEST_TIME", game_time);
				curr_best = game_time;
				
				PlayerPrefs.Save();
			}
			
			PostLeaderboardScore();
			
			PlayerPrefs.SetInt("WIN_STREAK", PlayerPrefs.GetInt("WIN_STREAK") + 1);
			
			social.CheckWinAchievements(game_time);
			
			social.IncrementAchievement(SocialManager.ACHIEVE_5, 1);
		} else {
			analytics.LogEvent("Game", "Lose", "Lost Game", Mathf.RoundToInt(game_time * 1000.0f));
			analytics.LogEvent("Touches", "Lose", "Lost Game Touch Count", touch_count);
			
			PlayerPrefs.SetInt("WIN_STREAK", 0);
		}

		GameObject.Find("BestTimeText").GetComponent<Text>().text = GenerateTextScore(curr_best);

		// Touches are counted per round, so the count is cleared after it has been logged.
		touch_count = 0;
		StartCoroutine("AdLaunch");
		
	}
	
	// SOCIAL INTERFACE //

	public void PostLeaderboardScore()
	{
		// Guarded so the sign-in callback can call it at any time; it posts only for a finished,
		// won round.
		if(win && game_over)
			social.PostScoreToLeaderboard(SocialManager.LEADERBOARD_TIME, game_time);
	}
	
	// BUTTON INTERFACE //

	public void PlayGame()
	{
		canvas_gameover.GetComponent<Canvas>().enabled = false;
		canvas_start.GetComponent<Canvas>().enabled = false;
		
		social.ShowSocial(false);
		
		SetPause(false);
		
		// Keeps Update and GridScript idle during the countdown; LaunchGame clears it.
		on_title = true;
	
		if(first_update)
			gs.Build();
		else
			RestartGame();
			
		analytics.LogScreen("Gameplay");
		
		StartCoroutine("LaunchGame");
	}
	
	private void RestartGame()
	{
		resetting = true;
		
		// Zeroing color_score first means the RefreshScore call below compares against zero, so
		// the new round cannot end at once.
		color_score = score = all_score = 0;
	
		SetPause(false);
		
		gs.Reset();
		
		game_over = false;
		game_time = 0;
		
		RefreshScore();

		win = false;
		
		resetting = false;
	}
	
	public void SetPause(bool pause)
	{
		// Pausing is allowed only during live play, but an unpause is always applied.
		if((!on_title && !game_over) || !pause)
		{
			paused = pause;
			canvas_pause.GetComponent<Canvas>().enabled = paused;
			
			canvas.transform.Find("ButtonPause").gameObject.SetActive(!paused);
			
			if(!on_title && !game_over)
			{
				if(pause)
					analytics.LogScreen("Pause");
				else
					analytics.LogScreen("Resume");
			}
				
			// Each pause also gives a ready interstitial its chance to show.
			if(pause)
				StartCoroutine("AdLaunch");
		}
	}
	
	public void ResumeGame()
	{
		SetPause(false);
	}
		
	public void RefreshScore()
	{
		score = gs.grid.GetScore(COLOR_EXCL_DEFAULT); // Base Score (excluding defaults)
		all_score = gs.grid.GetScore(COLOR_INCL_ALL); // All Cells Score
		
		int color_score_curr = gs.grid.GetScore(COLOR_DEFAULT_ONLY); // Score for default cells only

		print(color_score_curr + ", " + score + ", " + all_score);
		
		// In normal mode a drop in the default-cell count between calls ends the round, for
		// example 7 followed by 6.
		if(color_score > color_score_curr && game_mode == GAME_MODE_NORMAL)
			SetGameOver();

		color_score = color_score_curr;
	}
	
	public int GetScore()
	{
		return score;
	}
	
	public void ToggleAudio(bool enabled)
	{
		AudioListener.pause = !enabled;
		
		foreach (GameObject audioParentIter in audioParent)
		{
			// Moves each parent's first child to the end of its sibling order, which Unity UI
			// draws last, so the icon in front follows the setting.
			audioParentIter.transform.GetChild(0).SetAsLastSibling();
		}
		
		print("Audio on: " + enabled);
		
		PlayerPrefs.SetInt("AUDIO_SETTING", enabled ? 0 : 1);
	}
	
	public void ChangeTheme(int theme)
	{
		// Index 0 of each palette colors the background and overlays, and index 1 colors the grid
		// corners. Overlays tagged Layover take the background color at 0.78 alpha.
		if(theme == 0)
		{
			Camera.main.backgroundColor = light_color.ElementAt(0);
			gs.grid.RecolorCorners(light_color.ElementAt(1));
			
			foreach (GameObject overlay_iter in GameObject.FindGameObjectsWithTag("Layover")) {
        		overlay_iter.GetComponent<Image>().color = new Color (light_color.ElementAt(0).r, light_color.ElementAt(0).g, light_color.ElementAt(0).b, 0.78f);
    		}
    		
    		
    		social.ChangeMenuColor(light_color.ElementAt(0));
		}
		
		if(theme == 1)
		{
			Camera.main.backgroundColor = dark_color.ElementAt(0);
			gs.grid.RecolorCorners(dark_color.ElementAt(1));
			
			foreach (GameObject overlay_iter in GameObject.FindGameObjectsWithTag("Layover")) {
        		overlay_iter.GetComponent<Image>().color = new Color (dark_color.ElementAt(0).r, dark_color.ElementAt(0).g, dark_color.ElementAt(0).b, 0.78f);
    		}
    		
    		
    		social.ChangeMenuColor(dark_color.ElementAt(0));
		}
		
		// Runs for any theme value, so values other than 0 and 1 still flip the icons and are
		// saved without recoloring.
		foreach (GameObject themeParentIter in themeParent)
		{
			themeParentIter.transform.GetChild(0).SetAsLastSibling();
		}
		
		PlayerPrefs.SetInt("THEME_SETTING", theme);
		
	}
	
	// CANVAS INTERFACE //
	
	public void GoHome()
	{
		on_title = true;
		
		SetPause(false);
		
		canvas_gameover.GetComponent<Canvas>().enabled = false;
		canvas_start.GetComponent<Canvas>().enabled = true;
		
		social.ShowSocial(true);
		
		float curr_best = PlayerPrefs.GetFloat("BEST_TIME");
		GameObject.Find("BestTimePauseText").GetComponent<Text>().text = GenerateTextScore(curr_best);
		
		StartCoroutine("AdLaunch");

		canvas.transform.Find("ButtonPause").gameObject.SetActive(false);
		
		analytics.LogScreen("Main Menu");
		
	}
	
	public string GenerateTextScore(float score, string text = "")
	{
	
		// Examples: (0, "Best") gives "Best: ----.----", 12.5 gives "12.50", and 3.456 gives
		// "03.46".
		return ((score == 0) && (text != string.Empty)) ? text + ": ----.----"
			: (score == 0) ? "----.----"
			: (text != string.Empty) ? text + ": " + score.ToString("00.00")
			: score.ToString("00.00");
	
	}

	private IEnumerator LaunchGame()
	{
		// Counts down two seconds, shown to one decimal, before gameplay starts.
		float curr_time = 2.0f;
		Text launchtext = GameObject.Find("ColorLaunchText").GetComponent<Text>();
		
		canvas_launch.GetComponent<Canvas>().enabled = true;
		
		while (curr_time > 0.0f)
		{
			curr_time -= Time.deltaTime;
			
			launchtext.text = "Ready: " + curr_time.ToString("0.0");
			
			yield return null;
		}
		
		on_title = false;
		canvas_launch.GetComponent<Canvas>().enabled = false;
	}	
	
	private IEnumerator AdLaunch()
	{
		// After half a second an interstitial is displayed only if AdvertUpdate marked it ready,
		// and clearing the flag restarts the ad clock.
		yield return new WaitForSeconds(0.5f);
		
		if(ad_int_ready)
		{
			ad_int_ready = false;
			advert.Display();
		}
	}
}
