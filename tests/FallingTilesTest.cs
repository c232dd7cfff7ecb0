/*
 * Drives the Fall and Track scenes with typed lines and checks the scene objects: falling tiles
 * 500 apart, a calorie bar that drains 200 per second, grading a tile green or red as it crosses
 * the line, feeding and inventory buttons, restart and escape. Each test starts its scene with
 * Program.Start and moves time only through Type, so every position and time below is counted from
 * that start. The static helpers below depend on each tile's child layout, so a change to that
 * hierarchy breaks all of them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FallingTilesTest : SceneTest
{
    /// <summary>
    /// Looked up anew on each read, so after a scene reload it gives the new container, not the
    /// destroyed one.
    /// </summary>
    static Transform master
    {
        get { return Find("MasterContainer").transform; }
    }

    static FoodScript Junk(Transform tile)
    {
        // Junk food sits under the tile's child 0, healthy food under child 1, and the tile's
        // Image is child 0 itself.
        return tile.GetChild(0).GetChild(0).GetComponent<FoodScript>();
    }

    static HealthyFoodScript Healthy(Transform tile)
    {
        return tile.GetChild(1).GetChild(0).GetComponent<HealthyFoodScript>();
    }

    static Color TileColor(Transform tile)
    {
        return tile.GetChild(0).GetComponent<Image>().color;
    }

    static float BarHeight()
    {
        return Find("CaloriesBar").GetComponent<RectTransform>().sizeDelta.y;
    }

    [Fact]
    public void TilesFallAndSpawnWithTheirKcalThenGoBelowTheLineAndEscapeQuits()
    {
        Program.Start("Fall");
        Type("wait 0.1");
        Transform first = master.GetChild(0);
        Transform second = master.GetChild(1);
        // Third argument is the precision in decimal places: the two tiles must be 500 apart to
        // three decimals.
        Assert.Equal(500, second.localPosition.y - first.localPosition.y, 3);
        // The kcal label is one level below the junk food object and shows its calories followed
        // by " kcal".
        Assert.Equal(Junk(second).calories + " kcal", second.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
        // Precision 0 compares whole numbers: 1520 less 0.1 s at 200 per second is 1500.
        Assert.Equal(1520 - 0.1f * 200, BarHeight(), 0);
        Type("wait 2.5");
        // After 2.6 s a third tile has spawned.
        Assert.Equal(3, master.childCount);
        Assert.True(second.localPosition.y < 500 && second.localPosition.y > 0);
        Type("wait 7.5");
        Assert.Same(first, master.GetChild(0));
        // At 10.1 s the drain of 2020 exceeds the 1520 start, and the bar is expected to stop at 0
        // rather than go negative.
        Assert.Equal(0, BarHeight(), 0);
        Type("wait 0.1");
        Assert.NotSame(first, master.GetChild(0));
        // The removed tile's gameObject is expected to compare equal to null, as destroyed objects
        // do in Unity.
        Assert.True(first.gameObject == null);
        Type("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheTileThatCrossesTheLineIsGradedGreenWithinTenPercentAndRedOutside()
    {
        Program.Start("Fall");
        Type("wait 2.6");
        Transform first = master.GetChild(0);
        Transform second = master.GetChild(1);
        // At 91 % of the junk kcal the first tile is within the ten percent margin; at 89 % the
        // second is just outside it.
        Healthy(first).calories = Junk(first).calories * 0.91f;
        Healthy(second).calories = Junk(second).calories * 0.89f;
        Type("wait 4.9");
        // Still white at 7.5 s: tiles are graded only when they cross the line, the first between
        // 7.5 s and 9 s, the second between 9 s and 12 s.
        Assert.Equal(Color.white, TileColor(first));
        Type("wait 1.5");
        Assert.Equal(Color.green, TileColor(first));
        Assert.Equal(Color.white, TileColor(second));
        Type("wait 3");
        Assert.Equal(Color.red, TileColor(second));
    }

    [Fact]
    public void AddHealthyPutsARandomFoodWithItsKcalInTheInventory()
    {
        Program.Start("Fall");
        Type("wait 0.1", "click Add", "wait 0.1");
        Transform food = Find("Inventory").transform.GetChild(0);
        Assert.Equal(food.GetComponent<FoodScript>().calories + " kcal", food.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void FeedingFillsTheActiveTileAndCarriesTheRestToTheNext()
    {
        Program.Start("Fall");
        Type("wait 0.5");
        Transform first = master.GetChild(0);
        Transform second = master.GetChild(1);
        float bar = BarHeight();
        // Feed250 adds 250 kcal to the shown total and raises the bar of the active tile.
        Type("click Feed250", "wait 1");
        Assert.Equal("250 kcal", TextOf("GeneralCalories"));
        // Pizza is 400 kcal: 250 of it adds 500 * 250 / 400 to the bar, less a second's drain.
        Assert.Equal(bar + 312.5f - 200, BarHeight(), 0);
        // The second 250 makes 500 fed against the first tile's 400 kcal Pizza, so the tile turns
        // green, the leftover 100 becomes the next tile's healthy kcal and the shown total, and
        // that tile becomes active.
        Type("click Feed250", "wait 1.2");
        Assert.Equal(Color.green, TileColor(first));
        Assert.Equal(100, Healthy(second).calories);
        Assert.Equal("100 kcal", TextOf("GeneralCalories"));
        Assert.Same(second.gameObject, Find("FallLevel").GetComponent<FallLevelScript>().activeTile);
    }

    [Fact]
    public void AFifthPieceMarksTheTileGreen()
    {
        Program.Start("Fall");
        Type("wait 0.5");
        Transform first = master.GetChild(0);
        // Raising the junk kcal to 1000 keeps 500 kcal of feeding short of it, so only the count
        // of pieces can turn the tile green.
        Junk(first).calories = 1000;
        Type("click Feed100", "click Feed100", "click Feed100", "click Feed100", "wait 0.1");
        Assert.Equal(Color.white, TileColor(first));
        Type("click Feed100", "wait 0.1");
        Assert.Equal(Color.green, TileColor(first));
        Assert.Equal("500 kcal", TextOf("GeneralCalories"));
    }

    [Fact]
    public void RestartReloadsAfterASecondKeepingOneGameManager()
    {
        Program.Start("Fall");
        // At 3.9 s no reload has happened yet and the three tiles of 3 s are still there; the
        // reload is expected after one second.
        Type("wait 3", "click Restart", "wait 0.9");
        Assert.Equal(3, master.childCount);
        Type("wait 0.2");
        Assert.Equal(2, master.childCount);
        // The reloaded scene starts over with two tiles near the top, and the object kept through
        // loads is not duplicated.
        Assert.True(master.GetChild(0).localPosition.y > 450);
        Assert.Single(Engine.Roots(), root => root.name == "GameManager");
    }

    [Fact]
    public void TrackSpawnsPairsPaddingApartMovesThemDownAndRemovesThemBelowTheLine()
    {
        Program.Start("Track");
        Type("wait 0.1");
        Transform junk = Find("JunkTrack").transform;
        Transform healthy = Find("HealthyTrack").transform;
        Transform first = junk.GetChild(0);
        Assert.Equal(2, junk.childCount);
        // On the Track scene the pieces are 600 apart, and each healthy piece is paired at the
        // same height as its junk piece.
        Assert.Equal(600, junk.GetChild(1).localPosition.y - first.localPosition.y, 3);
        Assert.Equal(junk.GetChild(1).localPosition.y, healthy.GetChild(0).localPosition.y);
        Assert.Equal("Cola", junk.GetChild(1).GetChild(0).GetComponent<FoodScript>().foodName);
        Type("wait 9.8");
        Assert.Same(first, junk.GetChild(0));
        // Just before 10 s the first piece is still there, below -1900; by 10.2 s it is removed
        // and the 600 spacing and pairing hold.
        Assert.True(first.localPosition.y < -1900);
        Type("wait 0.3");
        Assert.NotSame(first, junk.GetChild(0));
        Assert.Equal(600, junk.GetChild(1).localPosition.y - junk.GetChild(0).localPosition.y, 3);
        Assert.Equal(junk.childCount, healthy.childCount);
        Type("click Add");
        Assert.NotNull(Find("Inventory").transform.GetChild(0).GetComponent<FoodScript>());
    }
}
