/*
 * Plays the board through Play's typed commands. Each test writes a saved store, rebuilds the
 * scene with a fixed random seed and clicks Play, then clicks item buttons and taps tiles by x and
 * y. The checks read the doritos and points counts, the memesOnTiles grid indexed [column][lane],
 * and what the commands print.
 */
using UnityEngine;
using Xunit;

public class BoardTests {
  [Fact]
  public void PlayShowsTheGameScreen() {
    Play.Start("score=30");
    var output = Play.Do("click Play", "wait 0.1", "show");
    Assert.Contains("Analytics: screen Game screen", output);
    Assert.Contains("DoritosCounter: 10", output);
    Assert.Contains("PointsCounter: 30", output);
    Assert.Contains("RoundCounter: X1", output);
    Assert.Equal(3, Play.Object("MemesBoardContainer").transform.childCount);
    // 45 tiles are 9 columns (x 0 to 8) by 5 lanes (y 0 to 4), the coordinates the taps in these
    // tests use.
    Assert.Equal(45, Play.All("Tile(Clone)").Count);
    // The whole grid, and the line left of it, are on screen.
    Assert.InRange(-1.1f, Play.Game.min.x, 0);
    Assert.InRange(8.5f, 8.5f, Play.Game.max.x);
    Assert.InRange(4.5f, 4.5f, Play.Game.max.y);
    Assert.True(Play.Game.GetComponent<AudioSource>().isPlaying);
  }

  [Fact]
  public void PlacingPaysTheCostAndRechargesTheItem() {
    Play.Start();
    Play.Do("click Play", "click Doritos", "tap 2 1");
    var tiles = Play.Game.memes.memesOnTiles;
    Assert.Equal(new Vector3(2, 1), tiles[2][1].transform.position);
    // Doritos costs 3, so the 10 starting doritos drop to 7.
    Assert.Equal(7, Play.Game.doritosCount);
    // Once placed, the item's button recharges and refuses a click, which the click command
    // reports.
    Assert.Contains("Doritos can't be pressed now", Play.Do("click Doritos"));
    // A tile-bound meme refuses the occupied tile, and nothing is paid.
    Play.Do("click Beard", "tap 2 1");
    Assert.NotNull(tiles[2][1].GetComponent<Doritos>());
    Assert.Equal(7, Play.Game.doritosCount);
    // Choosing the item again deselects it.
    Play.Do("click Beard", "tap 3 1");
    Assert.Null(tiles[3][1]);
    Play.Do("click Beard", "tap 3 1");
    Assert.Equal("Beard(Clone)", tiles[3][1].name);
    // Beard costs 3 as well: 7 - 3 = 4.
    Assert.Equal(4, Play.Game.doritosCount);
    // The 4 doritos left don't cover a Doge.
    Assert.Contains("Doge can't be pressed now", Play.Do("click Doge"));
  }

  [Fact]
  public void RemovingFreesTheTileForNothing() {
    Play.Start();
    Play.Do("click Play", "click Doritos", "tap 0 0", "click DeleteBoardItem", "tap 0 0");
    Assert.Null(Play.Game.memes.memesOnTiles[0][0]);
    Assert.Empty(Play.Each<Doritos>());
    // Removing refunds nothing, so the count stays at 10 - 3 = 7.
    Assert.Equal(7, Play.Game.doritosCount);
  }

  [Fact]
  public void TappingAChipAddsDoritosAndPointsAndLetsTheNextDrop() {
    Play.Start();
    Play.Do("click Play", "click Doritos", "tap 0 0", "wait 5.1");
    var chips = GameObject.FindGameObjectsWithTag("DoritosChips");
    Assert.Single(chips);
    // Six more seconds bring no second chip while the first lies untaken.
    Play.Do("wait 6");
    Assert.Single(GameObject.FindGameObjectsWithTag("DoritosChips"));
    Play.Tap(chips[0].transform.position);
    // The chip gives 1 dorito, 7 to 8, and 1 point.
    Assert.Equal(8, Play.Game.doritosCount);
    Assert.Equal(1, Play.Game.pointsCount);
    Assert.Empty(GameObject.FindGameObjectsWithTag("DoritosChips"));
    Play.Do("wait 5.1");
    Assert.Single(GameObject.FindGameObjectsWithTag("DoritosChips"));
  }

  [Fact]
  public void BackgroundDoritosDoubleTheChips() {
    Play.Start("memes=DoritosBackground");
    Play.Do("click Play", "click Doritos", "tap 0 0", "wait 5.1");
    Play.Tap(GameObject.FindGameObjectsWithTag("DoritosChips")[0].transform.position);
    // With the background Doritos owned, the chip gives 2: 7 + 2 = 9.
    Assert.Equal(9, Play.Game.doritosCount);
  }
}
