/*
 * Checks settings, sign-in, social, ads and analytics through the scene commands, reading back
 * canvases, colours, PlayerPrefs and printed output. Tops reads the name of the last child of a
 * toggle on each of the start, pause and game-over canvases and keeps only the distinct names, so
 * a single entry means all three canvases show the same button. Sign-in goes through the Play
 * Games platform instance, whose cancelSignIn flag lets a test make sign-in give up. Ads and
 * analytics are checked only by the lines they print.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
	private static string[] Tops(string toggle)
	{
		return new[] { "Canvas Start", "Canvas Pause", "Canvas Gameover" }
			.Select(c => GameObject.Find(c).transform.Find(toggle).Cast<Transform>().Last().name).Distinct().ToArray();
	}

	[Fact]
	public void SoundOffIsSavedAndAppliedAtTheNextStart()
	{
		// ToggleAudio false pauses the AudioListener and saves AUDIO_SETTING as 1, so 1 means
		// sound off.
		Run("press Game ToggleAudio false");
		Assert.True(AudioListener.pause);
		Assert.Equal(1, PlayerPrefs.GetInt("AUDIO_SETTING"));
		Assert.Equal(new[] { "ButtonSoundoff" }, Tops("AudioToggle"));

		// After a reload the saved setting is applied again before any press.
		Scene.Load();
		Assert.True(AudioListener.pause);
		Assert.Equal(new[] { "ButtonSoundoff" }, Tops("AudioToggle"));
		Run("press Game ToggleAudio true");
		Assert.False(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("AUDIO_SETTING"));
		Assert.Equal(new[] { "ButtonSoundon" }, Tops("AudioToggle"));
	}

	[Fact]
	public void DarkThemeIsSavedAndAppliedAtTheNextStart()
	{
		// ChangeTheme 1 gives the background and social images dark_color[0], the corners
		// dark_color[1], and the layover the background colour at alpha 0.78.
		Run("press Game ChangeTheme 1");
		Color dark = gm.dark_color[0];
		Assert.Equal(dark, Camera.main.backgroundColor);
		Assert.All(GameObject.Find("Corners").transform.Cast<Transform>(), c => Assert.Equal(gm.dark_color[1], c.GetComponent<SpriteRenderer>().color));
		Assert.Equal(new Color(dark.r, dark.g, dark.b, 0.78f), GameObject.Find("Layover").GetComponent<Image>().color);
		Assert.Equal(dark, GameObject.Find("Canvas Social").transform.Find("Social Images").GetComponent<Image>().color);
		Assert.Equal(new[] { "ButtonDarkTheme" }, Tops("ThemeToggle"));
		Assert.Equal(1, PlayerPrefs.GetInt("THEME_SETTING"));

		Scene.Load();
		Assert.Equal(dark, Camera.main.backgroundColor);
		// ChangeTheme 0 returns the background to light_color[0].
		Run("press Game ChangeTheme 0");
		Assert.Equal(gm.light_color[0], Camera.main.backgroundColor);
		Assert.Equal(new[] { "ButtonLightTheme" }, Tops("ThemeToggle"));
	}

	[Fact]
	public void SignInShowsTheLoaderThenReturnsAndIsKeptForTheNextStart()
	{
		// Sign-in swaps the start canvas for the progress canvas; half a second in, the loader
		// image has turned to -150 degrees or further around z.
		Run("press Game PlayerSignIn");
		Assert.True(Shown("Canvas Progress"));
		Assert.False(Shown("Canvas Start"));
		Run("wait 0.5");
		Assert.True(GameObject.Find("Canvas Progress").transform.Find("Image").eulerAngles.z <= -150);
		// By 1.1 seconds the user is signed in and the start canvas is back.
		Run("wait 0.6");
		Assert.False(Shown("Canvas Progress"));
		Assert.True(Shown("Canvas Start"));
		Assert.True(Social.localUser.authenticated);
		// SIGNED_IN is saved as 0 after a sign-in and 1 after a sign-out, and a reload with 0
		// signs the player in again without a press.
		Assert.Equal(0, PlayerPrefs.GetInt("SIGNED_IN"));

		Scene.Load();
		Run("wait 1.1");
		Assert.True(Social.localUser.authenticated);
		Run("press Game PlayerSignOut");
		Assert.False(Social.localUser.authenticated);
		Assert.Equal(1, PlayerPrefs.GetInt("SIGNED_IN"));
	}

	[Fact]
	public void SignInAfterAWinPostsTheWaitingTime()
	{
		// The win's post was refused while signed out; signing in afterwards posts the best time
		// in milliseconds, e.g. 7.5 seconds as 7500, and the game-over canvas stays.
		Win();
		int ms = Mathf.RoundToInt(PlayerPrefs.GetFloat("BEST_TIME") * 1000);
		Run("press Game PlayerSignIn");
		Run("wait 1.1");
		Assert.True(Shown("Canvas Gameover"));
		Assert.Contains("[PlayGames] score " + ms + " on LEADERBOARD_ID_TIME kept", Printed);
	}

	[Fact]
	public void AchievementsAndLeaderboardsSignInFirstThenShowWhatWasReported()
	{
		// With cancelSignIn set, the leaderboard press tries to sign in once, gives up and returns
		// to the start canvas.
		PlayGamesPlatform.Instance.cancelSignIn = true;
		Run("press Game ShowLeaderboards");
		Run("wait 1.1");
		Assert.False(Shown("Canvas Progress"));
		Assert.True(Shown("Canvas Start"));
		Assert.Single(Regex.Matches(Printed, "signing in"));
		PlayGamesPlatform.Instance.cancelSignIn = false;

		// Once signed in with nothing reported, the achievement list prints empty.
		Run("press Game ShowAchievements");
		Assert.True(Shown("Canvas Progress"));
		Run("wait 1.1");
		Assert.Contains("[PlayGames] achievements: \n", Printed.Replace("\r", ""));

		// After a win the list shows ACHIEVEMENT_ID_1 complete and 1 step on ACHIEVEMENT_ID_5, and
		// ACHIEVEMENT_ID_4 is not reported as kept.
		Win();
		int ms = Mathf.RoundToInt(PlayerPrefs.GetFloat("BEST_TIME") * 1000);
		Run("press Game ShowAchievements");
		Assert.Matches("achievements: ACHIEVEMENT_ID_1 100%.*ACHIEVEMENT_ID_5 1 steps", Printed);
		Assert.DoesNotContain("ACHIEVEMENT_ID_4 100% kept", Printed);
		// OpenLeaderboard 1 and ShowLeaderboards both show the posted time.
		Run("press Game OpenLeaderboard 1");
		Assert.Contains("leaderboard LEADERBOARD_ID_TIME: " + ms, Printed);
		Run("press Game ShowLeaderboards");
		Assert.Contains("leaderboards: LEADERBOARD_ID_TIME: " + ms, Printed);
	}

	[Fact]
	public void SocialMenuOpensOverTheScreenAndOpensItsAddresses()
	{
		// ToggleSocialButtons opens the social images over the start canvas, and a second press
		// closes them.
		Run("press Game ToggleSocialButtons");
		Assert.NotNull(GameObject.Find("Social Images"));
		Assert.False(Shown("Canvas Start"));
		Run("press Game ToggleSocialButtons");
		Assert.Null(GameObject.Find("Social Images"));
		Assert.True(Shown("Canvas Start"));

		// Each of the four rate and share buttons opens one address, four in all.
		Run("press Game ButtonRate");
		Run("press Game ButtonFacebook");
		Run("press Game ButtonTweet");
		Run("press Game ButtonEmail");
		Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=", Printed);
		Assert.Contains("OpenURL mailto:", Printed);
		Assert.Equal(4, Regex.Matches(Printed, "OpenURL").Count);

		// The attribution canvas replaces the social canvas, and hiding it brings the social
		// canvas back.
		Run("press Game ShowAttrib true");
		Assert.True(Shown("Canvas Attribution"));
		Assert.False(Shown("Canvas Social"));
		Run("press Game ShowAttrib false");
		Assert.False(Shown("Canvas Attribution"));
		Assert.True(Shown("Canvas Social"));
	}

	[Fact]
	public void AdsShowTheBannerThenAnInterstitialOnceAMinuteHasPassed()
	{
		// The banner shows within 2.1 seconds and an interstitial is created about ten seconds in,
		// but going home this early shows none.
		Run("wait 2.1");
		Assert.Contains("[Ads] ShowBannerView", Printed);
		Run("wait 8");
		Assert.Contains("[Ads] CreateInterstitialAd INTERSTITIAL_AD_UNIT_ID", Printed);
		Run("press Game GoHome");
		Run("wait 0.6");
		Assert.DoesNotContain("ShowInterstitial", Printed);

		// After 50 more seconds, pausing a round shows the interstitial between 0.4 and 0.6
		// seconds later, and a second one is then created.
		Run("wait 50");
		Play();
		Run("press Game SetPause true");
		Run("wait 0.4");
		Assert.DoesNotContain("ShowInterstitial", Printed);
		Run("wait 0.2");
		Assert.Contains("[Ads] ShowInterstitial", Printed);
		Run("wait 10");
		Assert.Equal(2, Regex.Matches(Printed, "CreateInterstitialAd").Count);
	}

	[Fact]
	public void AnalyticsGetsTheScreensAndTheEvents()
	{
		// A win, a new round and a losing tap are printed as screens in order and as events, the
		// loss carrying a touch count of 1.
		Win();
		Run("press Game PlayGame");
		Run("wait 2.1");
		Tap(Cells(true).First());
		Assert.Matches("session start(.|\n)*screen Main Menu(.|\n)*screen Gameplay(.|\n)*screen Game Over", Printed);
		Assert.Contains("[Analytics] event Game/Win/Won Game = ", Printed);
		Assert.Contains("[Analytics] event Touches/Lose/Lost Game Touch Count = 1", Printed);
	}
}
