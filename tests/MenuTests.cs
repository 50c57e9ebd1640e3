/*
 * Drives the main menu from a saved store: the score and max-round labels, the sound toggle kept
 * across Play.Restart, the memes shop opened and closed by Back or Escape, buying memes out of the
 * score, and the leaderboard button that reports to the Social stub.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests {
  [Fact]
  public void StartShowsTheSavedStore() {
    Assert.Contains("Analytics: screen Menu screen", Play.Start("score=120", "maxRound=4"));
    var shown = Play.Do("show");
    Assert.Contains("Score: SCORE: 120", shown);
    Assert.Contains("MaxRound: MAX LEVEL: X4", shown);
  }

  [Fact]
  public void SoundChoiceIsSavedAcrossARestart() {
    Play.Start();
    Play.Do("click SoundButton");
    // The toggle mutes through AudioListener.volume, and the choice survives a rebuild of the
    // scene from the saved store.
    Assert.Equal(0, AudioListener.volume);
    Play.Restart();
    Assert.Equal(0, AudioListener.volume);
    Assert.True(Play.Object("Off").activeInHierarchy);
    Play.Do("click SoundButton");
    Assert.Equal(1, AudioListener.volume);
    Assert.False(Play.Object("Off").activeInHierarchy);
  }

  [Fact]
  public void MemesMenuOpensAndClosesByBackOrEscape() {
    Play.Start("score=42");
    Play.Do("click Memes");
    Assert.True(Play.Object("MemesMenuCanvas").activeInHierarchy);
    Assert.Contains("Score: 42", Play.Do("show"));
    // The 0.3 s wait gives the memes canvas time to be hidden after Back.
    Play.Do("click Back", "wait 0.3");
    Assert.False(Play.Object("MemesMenuCanvas").activeInHierarchy);
    Play.Do("click Memes", "key Escape", "wait 0.3");
    Assert.False(Play.Object("MemesMenuCanvas").activeInHierarchy);
    // Escape first closes the memes menu; only a further Escape on the main menu quits.
    Assert.False(Engine.isQuit);
    Play.Do("key Escape");
    Assert.True(Engine.isQuit);
  }

  [Fact]
  public void BuyingAMemeTakesItsCostOnceAndPutsItOnTheBoard() {
    Play.Start("score=1000");
    Play.Do("click Memes", "click Frog");
    var shown = Play.Do("show");
    Assert.Contains("Frog: OWNED", shown);
    // The Frog costs 400: 1000 - 400 = 600, shown on both score labels and written to the store.
    Assert.Contains("Score: SCORE: 600", shown);
    Assert.Contains("Score: 600", shown);
    Assert.Contains("score=600", File.ReadAllText(Play.prefs));
    // An owned Frog charges nothing again, and Quickscope, priced 1000, stays unbought with 600
    // left.
    Play.Do("click Frog", "click Quickscope");
    Assert.Equal(600, CommonController.instance.store.score);
    Assert.Contains("Quickscope: Quickscope 1000", Play.Do("show"));
    Play.Do("click Back", "wait 0.3", "click Play", "wait 0.1");
    // Owned memes appear on the game board, also after a restart from the saved store.
    Assert.NotNull(Play.Object("Frog(Clone)"));
    Play.Restart();
    Play.Do("click Play", "wait 0.1");
    Assert.NotNull(Play.Object("Frog(Clone)"));
  }

  [Fact]
  public void LeaderboardSignsInOnceAndReportsBothBoards() {
    Play.Start("score=77", "maxRound=3");
    var output = Play.Do("click Leaders");
    Assert.Contains("Social: signed in", output);
    Assert.Contains("Social: LEADERBOARD_HIGH_SCORES_ID reported 77", output);
    Assert.Contains("Social: LEADERBOARD_MAX_LEVEL_ID reported 3", output);
    Assert.Contains("Social: leaderboard LEADERBOARD_MAX_LEVEL_ID best 3", output);
    Assert.Contains("Analytics: screen Leaderboard screen", output);
    // Sign-in happens once; the second click reports scores without signing in again.
    Assert.DoesNotContain("signed in", Play.Do("click Leaders"));
  }
}
