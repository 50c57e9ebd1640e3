/*
 * Tests the special memes against the first Illuminati or ones spawned at once by Play.Spawn;
 * specials() starts a game with all five owned and 100 extra doritos.
 */
using UnityEngine;
using Xunit;

public class SpecialTests {
  const string SPECIALS = "memes=Sanic,Quickscope,SmokeWeed,WrongNumba,Guns";

  static Illuminati specials() {
    var illuminati = Play.FirstIlluminati(SPECIALS);
    Play.Game.AddDoritos(100);
    // A frame runs after the doritos are added, before any special is clicked.
    Play.Do("wait 0.1");
    return illuminati;
  }

  [Fact]
  public void SanicRunsTheLaneAndPopsItsWord() {
    var illuminati = specials();
    Play.Do("click Sanic", "tap 3 " + Play.Lane(illuminati), "wait 1");
    Assert.False(illuminati);
    Assert.Contains("Text: SANIC", Play.Do("show"));
  }

  [Fact]
  public void QuickscopeShootsTheTappedSpot() {
    var illuminati = specials();
    Play.Do("click Quickscope");
    // Waits until the Illuminati reaches column 8, so the tap at x 8 lands on it.
    while (illuminati.transform.position.x > 8.1f) {
      Play.Do("wait 0.1");
    }
    Play.Do("tap 8 " + Play.Lane(illuminati), "wait 0.3");
    Assert.False(illuminati);
    Assert.Contains("Text: QUICKSCOPE 360", Play.Do("show"));
  }

  [Fact]
  public void SmokeWeedSlowsEveryEnemyWhileItLasts() {
    specials();
    Play.Do("click SmokeWeed", "tap 4 2", "wait 0.1");
    Assert.True(Play.Game.illuminaties.isStopped);
    Assert.Contains("Text: SMOKE WEED EVERYDAY", Play.Do("show"));
    // The slowdown ends after about 5 s.
    Play.Do("wait 5.1");
    Assert.False(Play.Game.illuminaties.isStopped);
  }

  [Fact]
  public void WrongNumbaStripsGearAndStopsRotation() {
    specials();
    // Each strike takes the first five, the first Illuminati among them.
    var geared = Play.Spawn(32, 4);
    Play.Do("click WrongNumba", "tap 4 2", "wait 0.2");
    foreach (var illuminati in geared) {
      Assert.All(illuminati.protection, gear => Assert.False(gear));
      Assert.False(illuminati.gun);
      Assert.False(illuminati.isRotating);
    }
  }

  [Fact]
  public void GunsBurstThenHitEveryEnemy() {
    specials();
    Play.Spawn(1, 6);
    Play.Do("click Guns", "tap 4 2", "wait 0.15");
    // The burst leaves 2 of the 7 on the board, the first plus 6 spawned; within 3 s more the rest
    // are hit.
    Assert.Equal(2, Play.Each<Illuminati>().Count);
    Assert.Contains("Text: GUNS", Play.Do("show"));
    Play.Do("wait 3");
    Assert.Empty(Play.Each<Illuminati>());
  }
}
