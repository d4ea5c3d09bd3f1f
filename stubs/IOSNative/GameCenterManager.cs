// Stands in for iOS Native's Game Center: one local player, boards of the scores reported in this run.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GK_TimeSpan { TODAY, WEEK, ALL_TIME }
public enum GK_CollectionType { GLOBAL, FRIENDS }

// A MonoBehaviour only to answer on a later frame; the API is static.
public class GameCenterManager : ISN_Singleton<GameCenterManager> {
	public static event Action<ISN_Result> OnScoresListLoaded;
	public static bool IsInitialized { get; private set; }
	internal static GK_Player player = new GK_Player { Alias = "Player", PlayerId = "p1" };

	static Dictionary<string, GK_Leaderboard> boards = new Dictionary<string, GK_Leaderboard>();
	static Dictionary<string, float> progress = new Dictionary<string, float>();

	public static void init() {
		Instance.Later(() => {
			IsInitialized = true;
			Debug.Log("Game Center: signed in " + player.Alias);
		});
	}

	public static GK_Player GetPlayerById(string id) { return id == player.PlayerId ? player : null; }

	public static void SubmitAchievement(float percent, string id) {
		progress[id] = percent;
		Debug.Log("Game Center: achievement " + id + " " + percent + "%");
	}

	public static float GetAchievementProgress(string id) {
		progress.TryGetValue(id, out float p);
		return p;
	}

	public static void ShowAchievements() { Debug.Log("Game Center: achievements shown"); }

	public static void ShowLeaderboard(string id) { Debug.Log("Game Center: leaderboard " + id + " shown"); }

	public static void ReportScore(long score, string id) {
		Debug.Log("Game Center: score " + score + " to " + id);
		GetLeaderboard(id).Submit(player.PlayerId, score);
	}

	public static void LoadScore(string id, int from, int to, GK_TimeSpan span, GK_CollectionType collection) {
		Instance.Later(() => OnScoresListLoaded?.Invoke(new ISN_Result(true)));
	}

	public static GK_Leaderboard GetLeaderboard(string id) {
		if (!boards.ContainsKey(id)) boards[id] = new GK_Leaderboard { id = id };
		return boards[id];
	}
}

public class GK_Player {
	public string Alias;
	public string PlayerId;
}

public class GK_Score {
	public int rank;
	public long score;
	public string playerId;
	public string leaderboardId;

	public long GetLongScore() { return score; }
}

public class GK_Leaderboard {
	public string id;
	List<GK_Score> scores = new List<GK_Score>();

	// All scores are from this run and the one player is local: every span and collection is the same list.
	public GK_Score GetScore(int rank, GK_TimeSpan span, GK_CollectionType collection) {
		return rank >= 1 && rank <= scores.Count ? scores[rank - 1] : null;
	}

	public GK_Score GetCurrentPlayerScore(GK_TimeSpan span, GK_CollectionType collection) {
		return scores.Find(s => s.playerId == GameCenterManager.player.PlayerId);
	}

	// A player keeps the best score; rank 1 is the best.
	internal void Submit(string playerId, long score) {
		GK_Score s = scores.Find(x => x.playerId == playerId);
		if (s == null) scores.Add(s = new GK_Score { playerId = playerId, leaderboardId = id, score = score });
		s.score = Math.Max(s.score, score);
		scores.Sort((a, b) => b.score.CompareTo(a.score));
		for (int i = 0; i < scores.Count; i++) scores[i].rank = i + 1;
	}
}
