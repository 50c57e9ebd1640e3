/*
 * Runs a game until an Illuminati reaches the left edge, then checks the confirmed state and the
 * return to the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameOverTests {
  [Fact]
  public void AnIlluminatiAtTheLeftEdgeConfirmsTheGameThenTheMenuReturns() {
    Play.Start("score=10");
    Play.Do("click Play", "wait 31");
    var game = Play.Game;
    Assert.True(game.isConfirmed);
    Assert.Contains("Text: CONFIRMED", Play.Do("show"));
    Assert.True(game.GetComponent<AudioSource>().mute);
    Assert.All(Play.Object("ReactionLong(Clone)").GetComponents<AudioSource>(), source => Assert.True(source.mute));
    // Once confirmed, taps place nothing.
    Play.Do("click Doritos", "tap 0 0");
    Assert.Null(game.memes.memesOnTiles[0][0]);
    Play.Do("wait 3");
    // Three seconds later the game object is destroyed, and the saved score stays 10.
    Assert.False(game);
    Assert.Contains("MaxRound: MAX LEVEL: X1", Play.Do("show"));
    Assert.Contains("score=10", File.ReadAllText(Play.prefs));
  }
}
