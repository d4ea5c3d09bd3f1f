// Stands in for Android Native's Play Games: one local player, boards of the scores submitted in this run.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	/// <summary>
	/// Always reaches STATE_CONNECTED a frame later with the one fixed local player; no Play Games
	/// sign-in or account screen runs.
	/// </summary>
	public void connect() {
		if (state != GPConnectionState.STATE_DISCONNECTED) return;
		state = GPConnectionState.STATE_CONNECTING;
		Later(() => {
			state = GPConnectionState.STATE_CONNECTED;
			Debug.Log("Play Games: signed in " + GooglePlayManager.player.name);
		});
	}

	public void disconnect() {
		state = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("Play Games: signed out");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public static event Action<GooglePlayResult> ActionScoreRequestReceived;
	internal static GooglePlayerTemplate player = new GooglePlayerTemplate { name = "Player", playerId = "p1" };

	Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();
	Dictionary<string, int> steps = new Dictionary<string, int>();
	HashSet<string> unlocked = new HashSet<string>();

	public GooglePlayerTemplate GetPlayerById(string id) { return id == player.playerId ? player : null; }

	public GPLeaderBoard GetLeaderBoard(string id) {
		if (!boards.ContainsKey(id)) boards[id] = new GPLeaderBoard { id = id };
		return boards[id];
	}

	public void SubmitScoreById(string id, long score) {
		Debug.Log("Play Games: score " + score + " to " + id);
		GetLeaderBoard(id).Submit(player.playerId, score);
	}

	/// <summary>
	/// Span, collection and count are ignored and nothing is fetched: the event only tells
	/// listeners to read the board, which holds just this run's submissions.
	/// </summary>
	public void LoadTopScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int count) {
		Later(() => ActionScoreRequestReceived?.Invoke(new GooglePlayResult()));
	}

	public void IncrementAchievementById(string id, int n) {
		steps.TryGetValue(id, out int s);
		steps[id] = s + n;
		Debug.Log("Play Games: achievement " + id + " +" + n + " = " + steps[id]);
	}

	public void UnlockAchievementById(string id) {
		unlocked.Add(id);
		Debug.Log("Play Games: achievement " + id + " unlocked");
	}

	/// <summary>
	/// Only logs; no Play Games screen opens here or in ShowLeaderBoardById.
	/// </summary>
	public void ShowAchievementsUI() { Debug.Log("Play Games: achievements shown"); }

	public void ShowLeaderBoardById(string id) { Debug.Log("Play Games: leaderboard " + id + " shown"); }
}

public class GooglePlayResult { }

public class GooglePlayerTemplate {
	public string name;
	public string playerId;
}

public class GPScore {
	public int rank;
	public long score;
	public string playerId;
	public string leaderboardId;
}

public class GPLeaderBoard {
	public string id;
	List<GPScore> scores = new List<GPScore>();

	// All scores are from this run and the one player is local: every span and collection is the same list.
	public List<GPScore> GetScoresList(GPBoardTimeSpan span, GPCollectionType collection) { return scores; }

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) {
		return scores.Find(s => s.playerId == GooglePlayManager.player.playerId);
	}

	// A player keeps the best score; rank 1 is the best.
	internal void Submit(string playerId, long score) {
		GPScore s = scores.Find(x => x.playerId == playerId);
		if (s == null) scores.Add(s = new GPScore { playerId = playerId, leaderboardId = id, score = score });
		s.score = Math.Max(s.score, score);
		scores.Sort((a, b) => b.score.CompareTo(a.score));
		for (int i = 0; i < scores.Count; i++) scores[i].rank = i + 1;
	}
}

public static class SA_StatusBar {
	public static string text;
}
