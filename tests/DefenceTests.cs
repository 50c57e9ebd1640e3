/*
 * Places defending memes in the lane of the first Illuminati, which FirstIlluminati waits 10.1 s
 * for, and checks each meme's effect.
 */
using UnityEngine;
using Xunit;

public class DefenceTests {
  [Fact]
  public void DogeShootsAndAKilledIlluminatiExplodesForPoints() {
    var illuminati = Play.FirstIlluminati();
    Play.Do("click Doge", "tap 5 " + Play.Lane(illuminati));
    // A destroyed Illuminati tests false, so this runs the game until the Doge's shots kill it.
    while (illuminati) {
      Play.Do("wait 0.1");
    }
    Assert.NotNull(Play.Object("Explosion(Clone)"));
    Assert.Equal(1, Play.Game.pointsCount);
    Assert.Contains("Text: +1", Play.Do("show"));
  }

  [Fact]
  public void FrogsJointSlowsTheIlluminati() {
    var illuminati = Play.FirstIlluminati("memes=Frog");
    Play.Do("click Frog", "tap 5 " + Play.Lane(illuminati), "wait 4");
    Assert.InRange(illuminati.illuminati.GetComponent<Animator>().GetFloat("SpeedMultiplier"), 0.1f, 0.9f);
  }

  [Fact]
  public void MtnDewThrowsThreeBottles() {
    var illuminati = Play.FirstIlluminati("memes=MtnDew");
    Play.Game.AddDoritos(10);
    Play.Do("wait 0.1", "click MtnDew", "tap 5 " + Play.Lane(illuminati), "wait 0.1");
    Assert.Equal(3, Play.All("MtnDewBottle(Clone)").Count);
  }

  [Fact]
  public void WallyExplodesOnContact() {
    var illuminati = Play.FirstIlluminati("memes=Wally");
    int lane = Play.Lane(illuminati);
    // Wally sits at column 7 in the Illuminati's lane; within 4 s both are gone and the tile is
    // free again.
    Play.Do("click Wally", "tap 7 " + lane, "wait 4");
    Assert.False(illuminati);
    Assert.Null(Play.Game.memes.memesOnTiles[7][lane]);
    Assert.Contains("Text: WOW", Play.Do("show"));
  }
}
