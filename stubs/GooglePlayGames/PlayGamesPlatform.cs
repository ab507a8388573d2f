// Stand-in for the Play Games sign-in service (not the plug-in): sign-in succeeds a second later,
// unless cancelSignIn is set (the player closes the sign-in screen);
// achievements and scores reported while signed in are kept, refused while signed out; the
// achievement and leaderboard screens print what was kept.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>
		/// Nothing in this stub reads DebugLogEnabled; in the plug-in it turns on debug logging.
		/// </summary>
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		private Dictionary<string, double> progress = new Dictionary<string, double>();
		private Dictionary<string, int> steps = new Dictionary<string, int>();
		private Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public bool authenticated { get; private set; }
		public bool cancelSignIn;
		public ILocalUser localUser => this;

		/// <summary>
		/// The configuration is ignored here; the plug-in's InitializeInstance applies it to the
		/// platform it creates.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			Log("signing in");
			Host.Delay(1.0f, () => { authenticated = !cancelSignIn; Log(authenticated ? "signed in" : "sign-in cancelled"); callback(authenticated); });
		}

		public void SignOut()
		{
			authenticated = false;
			Log("signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report("achievement " + achievementID + " " + progress + "%", () => { this.progress[achievementID] = progress; }, callback);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Report("achievement " + achievementID + " +" + steps + " steps", () => { this.steps[achievementID] = this.steps.GetValueOrDefault(achievementID) + steps; }, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Report("score " + score + " on " + board, () => { scores.TryAdd(board, new List<long>()); scores[board].Add(score); }, callback);
		}

		private void Report(string what, Action keep, Action<bool> callback)
		{
			if (authenticated)
				keep();
			Log(what + (authenticated ? " kept" : " refused: signed out"));
			callback(authenticated);
		}

		public void ShowAchievementsUI()
		{
			Log("achievements: " + string.Join(", ", progress.Select(a => a.Key + " " + a.Value + "%").Concat(steps.Select(s => s.Key + " " + s.Value + " steps"))));
		}

		public void ShowLeaderboardUI()
		{
			Log("leaderboards: " + string.Join("; ", scores.Keys.Select(Board)));
		}

		public void ShowLeaderboardUI(string board)
		{
			Log("leaderboard " + Board(board));
		}

		private string Board(string board)
		{
			return board + ": " + string.Join(", ", scores.GetValueOrDefault(board, new List<long>()).OrderBy(s => s));
		}

		private static void Log(string text) { Console.WriteLine("[PlayGames] " + text); }
	}
}
