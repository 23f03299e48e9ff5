// Stand-in for the Google Play Games plug-in (sign-in service, not rebuilt): sign-in succeeds,
// achievements and reported scores are kept in memory, and the Show calls print what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		// Achievement id to percent completed; the host fills in the game's achievements.
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		// Leaderboard id to the scores reported to it, in order.
		public readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback)
		{
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(achievements.Select(a => (IAchievement)new Achievement(a.Key, a.Value >= 100)).ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.ContainsKey(board))
			{
				scores[board] = new List<long>();
			}
			scores[board].Add(score);
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			callback(true);
		}

		public void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, List<long>> board in scores)
			{
				Console.WriteLine("leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
			}
		}

		public void ShowAchievementsUI()
		{
			foreach (KeyValuePair<string, double> a in achievements)
			{
				Console.WriteLine("achievement " + a.Key + ": " + a.Value + "%");
			}
		}

		class Achievement : IAchievement
		{
			public Achievement(string id, bool completed)
			{
				this.id = id;
				this.completed = completed;
			}

			public string id { get; }
			public bool completed { get; }
		}
	}
}

// The namespaces SocialManager imports; a namespace exists for the compiler only through a type in it.
namespace GooglePlayGames.OurUtils { class Namespace { } }
namespace GooglePlayGames.BasicApi { class Namespace { } }
namespace GooglePlayGames.BasicApi.SavedGame { class Namespace { } }
namespace GooglePlayGames.BasicApi.Nearby { class Namespace { } }
namespace GooglePlayGames.BasicApi.Events { class Namespace { } }
