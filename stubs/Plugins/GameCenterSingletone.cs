// Stand-in for the leaderboards (Game Center): prints and keeps each reported score per board, and prints them when a board is shown.
using System;
using System.Collections.Generic;

public class GameCenterSingletone {
	static GameCenterSingletone _instance;

	readonly Dictionary<LeaderboardType, List<float>> scores = new Dictionary<LeaderboardType, List<float>>();

	public static GameCenterSingletone Instance {
		get { return _instance ?? (_instance = new GameCenterSingletone()); }
	}

	/// <summary>Prints a race time (seconds) and keeps it on the board.</summary>
	public void ReportScore(float score, LeaderboardType board) {
		Console.WriteLine("[leaderboard] " + board + " reported: " + Seconds(score));
		List<float> list;
		if (!scores.TryGetValue(board, out list))
			scores[board] = list = new List<float>();
		list.Add(score);
	}

	static string Seconds(float score) {
		return score.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Prints the board's times, best (lowest) first; AllLeaderboards prints every board.</summary>
	public void ShowLeaderboard(LeaderboardType board) {
		if (board != LeaderboardType.AllLeaderboards) {
			Print(board);
			return;
		}
		foreach (LeaderboardType each in Enum.GetValues(typeof(LeaderboardType)))
			if (each != LeaderboardType.AllLeaderboards)
				Print(each);
	}

	void Print(LeaderboardType board) {
		List<float> list;
		List<float> sorted = scores.TryGetValue(board, out list) ? new List<float>(list) : new List<float>();
		sorted.Sort();
		Console.WriteLine("[leaderboard] " + board + ": " + (sorted.Count == 0 ? "no scores" : string.Join(", ", sorted.ConvertAll(Seconds))));
	}
}
