/*
 * Drives the whole game scene through the command runner and checks what the player sees and what
 * gets saved, from the title screen through a round, taps, winning, losing, pause, retry, home and
 * sprite sizes by screen width. Each test begins on a freshly loaded scene with PlayerPrefs
 * cleared, so a value set at the top of a test, such as WIN_STREAK or BEST_TIME, is the only saved
 * state it meets. Results are read back by finding objects by name, through the GameManager and
 * Grid accessors, and from captured console output, where analytics, audio and Play Games calls
 * are printed.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
	[Fact]
	public void StartShowsTheTitleScreenOverABlankGrid()
	{
		Assert.True(Shown("Canvas Start"));
		Assert.False(Shown("Canvas Pause") || Shown("Canvas Gameover"));
		Assert.Null(GameObject.Find("ButtonPause"));
		// With no BEST_TIME saved, the pause-screen best time shows a dashed placeholder instead
		// of a number.
		Assert.Equal("----.----", Text("BestTimePauseText"));
		Assert.Equal("play", Sprite("ButtonPlay"));
		// The blank grid counts 63 children tagged OctSleep.
		Assert.Equal(63, GameObject.Find("Grid").transform.Cast<Transform>().Count(t => t.gameObject.tag == "OctSleep"));
		Assert.Equal(48, GameObject.Find("Corners").transform.Cast<Transform>().Count());
		Assert.Contains("[Analytics] session start", Printed);
		Assert.Contains("[Analytics] screen Main Menu", Printed);
		// TIMES_OPENED counts scene loads and survives a reload: 1 after the constructor's load, 2
		// after loading again.
		Assert.Equal(1, PlayerPrefs.GetInt("TIMES_OPENED"));
		Scene.Load();
		Assert.Equal(2, PlayerPrefs.GetInt("TIMES_OPENED"));
	}

	[Fact]
	public void PlayPlacesTheThemeAndEveryOtherColourThenCountsUp()
	{
		// PlayGame first shows the launch countdown, which starts at Ready: 2.0.
		Run("press Game PlayGame");
		// The theme colour is the cell colour for the grid's default colour index, and the clock
		// text and dot take it on.
		Color theme = Cell.GetCellColor(grid.default_color);
		Assert.True(Shown("Canvas Launch"));
		Assert.Equal("Ready: 2.0", Text("ColorLaunchText"));
		// A new board starts with 15 shown cells, at least MIN_COLOR_CELLS of them in the theme
		// colour, spread over 5 distinct colours.
		Assert.Equal(15, grid.GetScore(GameManager.COLOR_INCL_ALL));
		Assert.True(Cells(true).Length >= Grid.MIN_COLOR_CELLS);
		Assert.Equal(5, GameObject.Find("Grid").transform.Cast<Transform>().Where(t => t.gameObject.tag == "OctAwake")
			.Select(t => t.GetComponent<SpriteRenderer>().color).Distinct().Count());
		Assert.Equal(theme, GameObject.Find("GameTimeText").GetComponent<Text>().color);
		Assert.Equal(theme, GameObject.Find("ImageDot").GetComponent<Image>().color);

		// After 2.1 seconds the countdown has gone; two seconds more put the clock near 2 and the
		// grid has grown past 15 cells.
		Run("wait 2.1");
		Assert.False(Shown("Canvas Launch"));
		Run("wait 2");
		Assert.InRange(float.Parse(Text("GameTimeText"), CultureInfo.CurrentCulture), 1.9f, 2.2f);
		Assert.True(grid.GetScore(GameManager.COLOR_INCL_ALL) > 15);
	}

	[Fact]
	public void TapClearsTheCellUnderItAndNothingOnABlankSpot()
	{
		// A second TouchScript for touch number 1 is added before play, yet the tap below must
		// still raise touch_count by only one.
		new GameObject("Touch 2").AddComponent<TouchScript>().touchNo = 1;
		Play();
		Transform cell = Cells(false).First();
		// Tapping a non-theme cell puts it back to sleep, counts one touch and plays the Game
		// object's audio source.
		Tap(cell);
		Assert.Equal("OctSleep", cell.gameObject.tag);
		Assert.Equal(1, gm.touch_count);
		Assert.Contains("[AudioSource] Play on Game", Printed);

		// A tap at 240,30 and a tap on a sleeping cell hit no shown cell, so touch_count stays at
		// 1 and the game goes on.
		Run("tap 240 30");
		Tap(GameObject.Find("Grid").transform.Cast<Transform>().First(t => t.gameObject.tag == "OctSleep"));
		Assert.Equal(1, gm.touch_count);
		Assert.False(gm.game_over);
	}

	[Fact]
	public void WinShowsTheSmileAndSavesTheBestTime()
	{
		// With a streak of 4 saved, the win must raise it to 5.
		PlayerPrefs.SetInt("WIN_STREAK", 4);
		Win();
		Assert.True(gm.win);
		Assert.True(Shown("Canvas Gameover"));
		Assert.Equal("smile", Sprite("ImageSmile"));
		string time = Text("MyTimeText");
		Assert.Equal(time, Text("BestTimeText"));
		// BEST_TIME holds seconds as a float; formatted as 00.00 it must match the shown time,
		// e.g. 7.5 shows as 07.50.
		Assert.Equal(time, PlayerPrefs.GetFloat("BEST_TIME").ToString("00.00"));
		Assert.Equal(5, PlayerPrefs.GetInt("WIN_STREAK"));
		// While signed out, the leaderboard post and both achievement reports are refused and only
		// printed.
		Assert.Contains("on LEADERBOARD_ID_TIME refused: signed out", Printed);
		Assert.Contains("achievement ACHIEVEMENT_ID_4 100% refused", Printed);
		Assert.Contains("achievement ACHIEVEMENT_ID_5 +1 steps refused", Printed);

		Scene.Load();
		Assert.Equal(time, Text("BestTimePauseText"));
	}

	[Fact]
	public void ALongerWinKeepsTheBestTime()
	{
		// A saved best of 0.01 seconds is not beaten, so the win leaves it and shows 00.01.
		PlayerPrefs.SetFloat("BEST_TIME", 0.01f);
		Win();
		Assert.Equal(0.01f, PlayerPrefs.GetFloat("BEST_TIME"));
		Assert.Equal("00.01", Text("BestTimeText"));
	}

	[Fact]
	public void TappingTheThemeColourOrAFullGridLoses()
	{
		// Losing by tapping a theme cell shows the frown and clears a saved streak of 3 to 0.
		PlayerPrefs.SetInt("WIN_STREAK", 3);
		Play();
		Tap(Cells(true).First());
		Assert.True(gm.game_over);
		Assert.False(gm.win);
		Assert.Equal("frown", Sprite("ImageSmile"));
		Assert.Equal(0, PlayerPrefs.GetInt("WIN_STREAK"));

		Play();
		// Left untouched, the grid fills; this waits in one-second steps, at most 200, and the
		// game then ends as a loss with every cell shown.
		for (int i = 0; i < 200 && !gm.game_over; i++)
			Run("wait 1");
		Assert.False(gm.win);
		Assert.Equal(grid.total_cells, grid.GetScore(GameManager.COLOR_INCL_ALL));
		Assert.True(Shown("Canvas Gameover"));
	}

	[Fact]
	public void PauseStopsTheClockCellsAndTaps()
	{
		// Asking to pause before a round has started leaves the pause canvas hidden.
		Run("press Game SetPause true");
		Assert.False(Shown("Canvas Pause"));

		Play();
		Tap(GameObject.Find("ButtonPause").transform);
		Assert.True(Shown("Canvas Pause"));
		string time = Text("GameTimeText");
		int cells = grid.GetScore(GameManager.COLOR_INCL_ALL);
		// While paused, three seconds and a tap change neither the clock text nor the cell count.
		Run("wait 3");
		Tap(Cells(false).First());
		Assert.Equal(time, Text("GameTimeText"));
		Assert.Equal(cells, grid.GetScore(GameManager.COLOR_INCL_ALL));

		// Resuming hides the pause canvas and the clock moves again.
		Run("press Game ResumeGame");
		Assert.False(Shown("Canvas Pause"));
		Run("wait 1");
		Assert.NotEqual(time, Text("GameTimeText"));
		Run("press Game SetPause true");
		Assert.True(gm.paused);
	}

	[Fact]
	public void RetryStartsANewBoardFromZero()
	{
		Play();
		Tap(Cells(true).First());
		// Pressing PlayGame after a loss starts a new board of 15 cells, and the clock reads 00.07
		// after the countdown instead of continuing the last round's time.
		Run("press Game PlayGame");
		Assert.False(gm.game_over || Shown("Canvas Gameover"));
		Assert.Equal(15, grid.GetScore(GameManager.COLOR_INCL_ALL));
		Run("wait 2.1");
		Assert.Equal("00.07", Text("GameTimeText"));
	}

	[Fact]
	public void HomeShowsTheTitleWithTheBestTime()
	{
		Play();
		Tap(Cells(true).First());
		// BEST_TIME is changed after the loss, and GoHome reads it again, showing 12.50.
		PlayerPrefs.SetFloat("BEST_TIME", 12.5f);
		Run("press Game GoHome");
		Assert.True(Shown("Canvas Start"));
		Assert.False(Shown("Canvas Gameover"));
		Assert.Equal("12.50", Text("BestTimePauseText"));
	}

	/// <summary>
	/// Each row gives a screen width, loaded at a 2:3 width-to-height ratio, with the cell, play
	/// button and title sprites expected for it.
	/// </summary>
	[Theory]
	[InlineData(320, "circle_small", "play_S", "title_small")]
	[InlineData(480, "circle_med", "play", "title_medium")]
	[InlineData(800, "circle", "play_L", "title_large")]
	public void ScreenWidthPicksTheSpriteSizes(int width, string cell, string play, string title)
	{
		// Integer math: a width of 320 gives a height of 480.
		Scene.Load(width, width * 3 / 2);
		Assert.Equal(cell, GameObject.Find("Grid").transform.Find("Octagon").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(play, Sprite("ButtonPlay"));
		Assert.Equal(title, Sprite("ImageTitle"));
	}
}
