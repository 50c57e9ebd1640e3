/*
 * Checks what chaos drives: the coloured mask, smoke, camera shake and flash, background memes,
 * fire and random words. waitFor runs the game in small steps until a condition holds.
 */
using System;
using UnityEngine;
using Xunit;

public class ChaosTests {
  /// <summary>
  /// Polls up to 300 steps of 0.1 s, 30 s of game time, then asserts, so a timeout fails instead of
  /// hanging.
  /// </summary>
  static void waitFor(Func<bool> condition) {
    for (int i = 0; i < 300 && !condition(); i++) {
      Play.Do("wait 0.1");
    }
    Assert.True(condition());
  }

  [Fact]
  public void ChaosGrowsWithTheRoundsSpawnsAndDrivesMasksSmokeAndShake() {
    Play.Start();
    Play.Do("click Play", "wait 0.1");
    Play.Spawn(1, 16)[0].OnAttack(1);
    // 16 spawned in round 1 with one hit gives chaos 16/30, about 0.533.
    Assert.Equal(16 / 30f, Play.Game.effects.chaosValue, 4);
    Play.Do("wait 1.1");
    // Mask alpha is chaos scaled to 100 of 255: 0.533 × 100 / 255 ≈ 0.209.
    Assert.Equal(16 / 30f * 100 / 255, Play.Object("ColoredMask(Clone)").GetComponent<SpriteRenderer>().color.a, 4);
    Assert.NotNull(Play.Object("Smoke(Clone)"));
    waitFor(() => Camera.main.transform.localPosition.sqrMagnitude > 0);
  }

  [Fact]
  public void AnExplosionFlashesTheCameraAndPlaysAReaction() {
    Play.Start();
    Play.Do("click Play", "wait 0.1");
    Play.Spawn(1, 1)[0].OnAttack(1);
    Play.Do("wait 0.1");
    var camera = Camera.main.GetComponent<MainCamera>();
    // Right after the explosion the flash is near full, and within 2 s it fades to 0.
    Assert.InRange(camera.intensity, 0.9f, 1);
    Assert.Contains(Play.Object("ReactionShort(Clone)").GetComponents<AudioSource>(), source => source.isPlaying);
    Play.Do("wait 2");
    Assert.Equal(0, camera.intensity);
  }

  [Fact]
  public void BackgroundMemesComeAndGoAndMultiplyThePointsWhileOnScreen() {
    Play.Start("memes=Dog");
    Play.Do("click Play");
    waitFor(() => Play.Object("Dog(Clone)"));
    // While the Dog is on screen a point counts double, 0 to 2; once it leaves, 2 to 3.
    Play.Game.AddPoints(1, Vector3.zero);
    Assert.Equal(2, Play.Game.pointsCount);
    waitFor(() => !Play.Object("Dog(Clone)"));
    Play.Game.AddPoints(1, Vector3.zero);
    Assert.Equal(3, Play.Game.pointsCount);
  }

  [Fact]
  public void FireComesWhenTheScreenIsFullOfMemes() {
    Play.Start("memes=" + string.Join(",", Scene.backgroundMemes));
    Play.Do("click Play");
    waitFor(() => Play.Object("Fire(Clone)"));
  }

  [Fact]
  public void RandomWordsComeFasterWithChaos() {
    Play.Start();
    Play.Do("click Play", "wait 9");
    int calm = Play.All("RandomText(Clone)").Count;
    // Start reseeds the random state, so the runs differ only in chaos forced to 1.
    Play.Start();
    Play.Do("click Play");
    Play.Game.effects.chaosValue = 1;
    Play.Do("wait 9");
    Assert.True(calm < Play.All("RandomText(Clone)").Count);
  }
}
