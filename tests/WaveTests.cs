/*
 * Checks the waves: when Illuminati appear, how they stop to hit a meme in their lane, when a
 * round ends and raises its quota, what each round equips them with, and the order in which gear
 * absorbs damage.
 */
using UnityEngine;
using Xunit;

public class WaveTests {
  [Fact]
  public void IlluminatiComeAfterTenSecondsAndHitTheMemeInTheirLaneTillItDies() {
    Play.Start();
    // The first Illuminati comes between 9.9 and 10.1 s after Play.
    Play.Do("click Play", "wait 9.9");
    Assert.Empty(Play.Each<Illuminati>());
    Play.Do("wait 0.2");
    var illuminati = Play.Each<Illuminati>()[0];
    int lane = Play.Lane(illuminati);
    Assert.InRange(lane, 0, 4);
    Play.Do("click Doritos", "tap 8 " + lane, "wait 2");
    var meme = Play.Game.memes.memesOnTiles[8][lane].GetComponent<Meme>();
    Assert.Equal(2, meme.health);
    // While it attacks the meme the Illuminati stays put; once the meme dies it walks on to the
    // left.
    float x = illuminati.transform.position.x;
    Play.Do("wait 2.5");
    Assert.Equal(x, illuminati.transform.position.x);
    Play.Do("wait 4");
    Assert.Null(Play.Game.memes.memesOnTiles[8][lane]);
    Play.Do("wait 1");
    Assert.True(illuminati.transform.position.x < x);
  }

  [Fact]
  public void RoundEndsWhenItsQuotaHasSpawnedAndDied() {
    Play.Start();
    Play.Do("click Play", "wait 0.1");
    var illuminaties = Play.Game.illuminaties;
    // A quota of 3: one killed here, two more below.
    illuminaties.countRound = 3;
    Play.Spawn(1, 1)[0].OnAttack(1);
    Assert.Equal(1, Play.Game.round);
    var last = Play.Spawn(1, 2);
    // Two hits in one frame are one death.
    last[0].OnAttack(1);
    last[0].OnAttack(1);
    // The double hit counted once: 2 points for 2 deaths, and the round holds until the third
    // dies.
    Assert.Equal(1, Play.Game.round);
    Assert.Equal(2, Play.Game.pointsCount);
    last[1].OnAttack(1);
    Assert.Equal(2, Play.Game.round);
    // The next round's quota grows by one, 3 to 4.
    Assert.Equal(4, illuminaties.countRound);
    Assert.Contains("RoundCounter: X2", Play.Do("show"));
  }

  [Fact]
  public void GearComesFromRoundTwoRotationFromNineGunsFromSeventeen() {
    Play.Start();
    Play.Do("click Play", "wait 0.1");
    Assert.All(Play.Spawn(1, 10), i => Assert.Empty(i.protection));
    // Round 1 brings no gear; round 8 brings gear but neither rotation nor a gun; round 24 brings
    // both.
    var round8 = Play.Spawn(8, 30);
    Assert.Contains(round8, i => i.protection.Length > 0);
    Assert.DoesNotContain(round8, i => i.isRotating || i.gun);
    var round24 = Play.Spawn(24, 30);
    Assert.Contains(round24, i => i.isRotating);
    Assert.Contains(round24, i => i.gun);
  }

  [Fact]
  public void GearAbsorbsDamageCapThenGlassThenJointThenHealth() {
    Play.Start();
    Play.Do("click Play", "wait 0.1");
    var full = Play.Spawn(8, 40).Find(i => i.protection[0] && i.protection[1] && i.protection[2]);
    full.OnAttack(1);
    Assert.Null(full.protection[0]);
    Assert.NotNull(full.protection[1]);
    // Each gear piece absorbs one point, so 2 damage takes glass and joint and leaves health at 1.
    full.OnAttack(2);
    Assert.Null(full.protection[1]);
    Assert.Null(full.protection[2]);
    Assert.Equal(1, full.health);
    full.OnAttack(1);
    // A frame passes before the killed Illuminati tests false.
    Play.Do("wait 0.1");
    Assert.False(full);
  }
}
