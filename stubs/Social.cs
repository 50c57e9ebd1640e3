// Stand-in for the sign-in and leaderboard service behind the engine's Social API, and for the
// analytics plug-in. No service is reached: sign-in always succeeds, each board keeps the best score
// it is given, and both print what they are given and what they show.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public static class Social {
    internal static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

    public static LocalUser localUser { get; internal set; } = new LocalUser();

    public class LocalUser {
      public bool authenticated { get; private set; }

      public void Authenticate(Action<bool> callback) {
        authenticated = true;
        Console.WriteLine("Social: signed in");
        callback(true);
      }
    }

    public static void ReportScore(long score, string board, Action<bool> callback) {
      Console.WriteLine("Social: " + board + " reported " + score);
      scores[board] = Math.Max(score, scores.TryGetValue(board, out var best) ? best : long.MinValue);
      callback(true);
    }

    public static void ShowLeaderboardUI() {
      foreach (var pair in scores) {
        Console.WriteLine("Social: leaderboard " + pair.Key + " best " + pair.Value);
      }
    }
  }
}

public class GoogleAnalyticsV4 : UnityEngine.MonoBehaviour {
  public void LogScreen(string title) {
    Console.WriteLine("Analytics: screen " + title);
  }
}
