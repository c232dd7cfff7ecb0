/*
 * Tests the SizeComparing game end to end. The player matches a junk food's kcal by dragging grams
 * of a healthy food. Each Check with grams spends a try and counts a hit or miss, and a completed
 * set adds to the score and saves the high score and food set in PlayerPrefs. Helpers open the
 * game screen, turn a wanted share of kcal into a drag distance and trim the food lists so
 * accuracy comes out exact. Level state is read through LevelManagerScript fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SizeComparingTest : SceneTest
{
    /// <summary>
    /// Found anew on each read, so after Program.Start or a reload it is the current scene's
    /// manager.
    /// </summary>
    static LevelManagerScript level
    {
        get { return Find("LevelManager").GetComponent<LevelManagerScript>(); }
    }

    /// <summary>The game screen with both popups closed, ready for a portion.</summary>
    static void OpenGame()
    {
        Program.Start("SizeComparing");
        // Closing both popups leaves the game ready for dragging; each wait lets the slide or fade
        // finish.
        Type("wait 1.5", "click Play", "wait 1", "click JunkPopup", "click HealthyPopup", "wait 1");
    }

    /// <summary>Drags the grams that give the healthy side this share of the junk kcal, then checks.</summary>
    static void Guess(float share)
    {
        // Healthy kcal are per 100 g, so Burger 500 and Apple 50 with share 0.8 give 0.8 * 500 /
        // 50 * 100 = 800 g.
        int grams = Mathf.RoundToInt(share * level.junkScript.calories / level.healthyScript.calories * 100);
        // A drag of 100 adds 80 g, so grams are scaled by 1.25 into drag units; the 3.5 s wait
        // lets the check's result settle.
        Type("drag HealthyContainer " + Number(grams * 1.25f), "click Check", "wait 3.5");
    }

    /// <summary>Only Burger (500 kcal) and Apple (50 kcal per 100 g), so the grams set the accuracy exactly.</summary>
    static void OnlyBurgerAndApple()
    {
        Program.Start("SizeComparing");
        // Take(1) keeps only the first entries, which this helper relies on being Burger and
        // Apple.
        level.junkList = level.junkList.Take(1).ToArray();
        level.levels[0].healthyList = level.levels[0].healthyList.Take(1).ToArray();
        Type("wait 1.5", "click Play", "wait 1", "click JunkPopup", "click HealthyPopup", "wait 1");
    }

    static bool Shown(string name)
    {
        // Shown means Engine.Find gives an object for the name; after hiding or removal it gives
        // null.
        return Find(name) != null;
    }

    [Fact]
    public void MenuStartShowsTheMenuAndTheFirstFoods()
    {
        // Saved before the start so the menu reads 321 from PlayerPrefs.
        PlayerPrefs.SetInt("highscore", 321);
        Program.Start("SizeComparing");
        string screen = Type("wait 0.5", "wait 1.5");
        Assert.Contains("GameLogo at (0, 300) [fill 1, white alpha 0.95]", screen);
        Assert.Contains("  Play\n", screen);
        Assert.Contains("HighScore at (0, -300) \"321\"", screen);
        Assert.Equal(level.junkScript.foodName, level.junkNameText.GetComponent<Text>().text);
        Assert.Equal(level.healthyScript.foodName, level.healthyNameText.GetComponent<Text>().text);
        Assert.Equal("Correct: 0 / 3", level.scoreText.GetComponent<Text>().text);
        Assert.Equal("Tries: 5", level.triesText.GetComponent<Text>().text);
        // Progress starts at 0 against the default target of 600 kcal.
        Assert.Equal("0 / 600", level.junkLeftToGuessText.GetComponent<Text>().text);
        Assert.Equal("Match the junk food with fruit", TextOf(level.currentLevelText));
        Assert.Equal("ALL", level.junkMaxText.GetComponent<Text>().text);
    }

    [Fact]
    public void PlaySlidesTheGameScreenIn()
    {
        Program.Start("SizeComparing");
        Type("wait 1.5", "click Play", "wait 1");
        Assert.False(Shown("Menu"));
        Assert.Equal(0, Find("Game").transform.localPosition.x);
        // The Play button stays disabled once pressed.
        Assert.False(level.playButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void PopupsAndHintsOpenAndClose()
    {
        Program.Start("SizeComparing");
        Type("wait 1.5", "click Play", "wait 1", "click JunkPopup", "wait 1");
        Assert.False(Shown("JunkPopup"));
        Assert.Equal(1, Find("JunkSide").transform.localScale.x, 3);
        Type("click HealthyPopup", "wait 1");
        Assert.False(Shown("HealthyPopup"));
        Assert.False(Shown("GrayOverlay"));
        Assert.True(Shown("SwipeHint"));
        // Info reopens the healthy popup that was closed before.
        Type("click Info", "wait 1");
        Assert.False(Shown("Info"));
        Assert.True(Shown("HealthyPopup"));
        Type("click SwipeHint", "wait 1");
        Assert.False(Shown("SwipeHint"));
    }

    [Fact]
    public void DragSetsThePortionAndARemovalIsClampedToTheGramsHeld()
    {
        OpenGame();
        Assert.Contains("AddedText at (0, 150) \"+80 g\" green", Type("drag HealthyContainer 100"));
        Assert.Contains("HealthySize at (0, 200) \"80 g\"", Type("wait 1"));
        Assert.False(Shown("AddedText"));
        // -500 would be -400 g, but the removal is clamped to the 80 g held, leaving 0.
        Assert.Contains("AddedText at (0, 150) \"-80 g\" red", Type("drag HealthyContainer -500"));
        Type("wait 1");
        Assert.Equal(0, level.healthyGrams);
        Assert.Equal("0 g", TextOf("HealthySize"));
    }

    [Fact]
    public void CheckIgnoresZeroGramsThenAMissBringsANewHealthyFood()
    {
        OpenGame();
        // A Check with 0 g is ignored and costs no try.
        Type("click Check", "wait 0.5");
        Assert.Equal("Tries: 5", TextOf("Tries"));
        FoodScript before = level.healthyScript;
        float junk = level.junkScript.calories;
        // A 50 % guess is a miss: one try is spent, the junk kcal are revealed in full and a new
        // healthy food replaces the old one with grams reset.
        Guess(0.5f);
        Assert.Equal("Tries: 4", TextOf("Tries"));
        Assert.Equal("Correct: 0 / 3", TextOf("Correct"));
        Assert.Equal(junk.ToString("F0") + "\nkcal", TextOf("JunkKcal"));
        Assert.Equal(1, level.junkBar.GetComponent<Image>().fillAmount, 3);
        Assert.NotSame(before, level.healthyScript);
        Assert.Equal("0 g", TextOf("HealthySize"));
        Assert.Equal(0, level.guessPanel.transform.childCount);
        // 50 drag units are 40 g; of the two Check clicks only one spends a try, taking Tries from
        // 4 to 3.
        Type("drag HealthyContainer 50", "click Check", "click Check");
        Assert.Equal("Tries: 3", TextOf("Tries"));
    }

    [Fact]
    public void AHitFillsAResultPanelAndTheAccuracyLinesDecideHitsAndStars()
    {
        OnlyBurgerAndApple();
        // 799 g of Apple is 399.5 kcal, 79.9 % of Burger's 500, and misses; 800 g is exactly 80 %
        // and hits, so 80 % is where hits begin.
        Type("drag HealthyContainer " + Number(799 * 1.25f), "click Check", "wait 3.5");
        Assert.Equal("Correct: 0 / 3", TextOf("Correct"));
        Type("drag HealthyContainer " + Number(800 * 1.25f), "click Check", "wait 3.5");
        Assert.Equal("Correct: 1 / 3", TextOf("Correct"));
        Assert.Equal(80, level.item1Accuracy, 3);
        Assert.Equal("800 g", level.firstGuessPanel.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Apple", level.firstGuessPanel.transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("Apple", level.guessPanel.transform.GetChild(0).GetComponent<FoodScript>().foodName);
        Type("drag HealthyContainer " + Number(900 * 1.25f), "click Check", "wait 3.5");
        // The 10 s wait covers the end of the set and its star display.
        Type("drag HealthyContainer " + Number(1100 * 1.25f), "click Check", "wait 10");
        Assert.Equal(90, level.item2Accuracy, 3);
        // One star to start, one for the 90 % item and one for the 91 % item.
        Assert.True(Shown("Star3"));
    }

    [Fact]
    public void StarsAreCappedAtThree()
    {
        OnlyBurgerAndApple();
        for (int i = 0; i < 3; i++)
        {
            // Three guesses of 1000 g are exact 100 % hits.
            Type("drag HealthyContainer " + Number(1000 * 1.25f), "click Check", "wait 3.5");
        }
        Type("wait 8");
        Assert.True(Shown("Star1") && Shown("Star2") && Shown("Star3"));
        Type("click Next", "wait 1");
        // Next takes the stars away for the new round.
        Assert.False(Shown("Star1") || Shown("Star2") || Shown("Star3"));
    }

    [Fact]
    public void ACompletedSetScoresAndSavesTheHighScoreAndTheNextFoodSet()
    {
        OpenGame();
        List<float> points = new List<float>();
        // Repeats whole sets until the food set changes from 0 to 1, which happens once the summed
        // points pass the 600 target.
        while (level.currentLevelType == 0)
        {
            float junk = level.junkScript.calories;
            Guess(0.5f);
            Guess(0.95f);
            Guess(0.85f);
            Guess(1f);
            // A set scores its best item accuracy times the junk kcal over 100, rounded: 100 % on
            // 500 kcal adds 500.
            points.Add(Mathf.RoundToInt(Mathf.Max(level.item1Accuracy, level.item2Accuracy, level.item3Accuracy) * junk / 100));
            Assert.Equal((int)points.Sum(), level.score);
            // The high score is saved as soon as the set completes, before the result screen
            // appears.
            Assert.Equal(level.score, PlayerPrefs.GetInt("highscore", 0));
            Type("wait 9");
            Assert.Equal("Correct: 3 / 3", TextOf("Correct"));
            Assert.True(Shown("Next") && Shown("Result1") && Shown("Result2") && Shown("Result3"));
            Assert.Equal(level.score.ToString(), TextOf("Points"));
            Assert.Equal(level.score.ToString(), TextOf(level.highscoreText));
            // Three hits in four tries, one of them a 50 % miss.
            Assert.Matches("^8[0-9]%$", TextOf("Accuracy"));
            if (level.currentLevelType == 0)
            {
                // Points is a float list, so a whole sum prints without decimals, as in "500 /
                // 600".
                Assert.Equal(points.Sum() + " / 600", TextOf("Progress"));
                Type("click Next", "wait 3");
            }
        }
        Assert.True(points.Sum() > 600);
        Assert.Equal(1, PlayerPrefs.GetInt("currentLevelType", 0));
        // A fresh start reads currentLevelType from PlayerPrefs and shows the vegetable set.
        Program.Start("SizeComparing");
        Type("wait 0.1");
        Assert.Equal("Match the junk food with vegetables", TextOf(level.currentLevelText));
    }

    [Fact]
    public void NextRoundClearsTheSetAndAfterThePassedTargetShowsTheNextFoodSet()
    {
        OnlyBurgerAndApple();
        // Lowering the target to 400 lets one set of three Burger hits, 500 points, pass it.
        level.caloriesNeeded = 400;
        for (int i = 0; i < 3; i++)
        {
            Guess(1f);
        }
        Type("wait 9", "click Next", "wait 3");
        Assert.False(Shown("Result1") || Shown("Next"));
        Assert.Equal(0, level.guessPanel.transform.childCount);
        Assert.Equal(0, level.firstGuessPanel.transform.GetChild(0).childCount);
        Assert.Equal("Correct: 0 / 3", TextOf("Correct"));
        Assert.Equal("Tries: 5", TextOf("Tries"));
        Assert.Equal("Burger", TextOf("JunkName"));
        // Enumerating a Transform gives its children, so the junk container holds exactly one
        // food.
        Assert.Single(level.junkContainer.transform);
        Assert.Equal("Match the junk food with vegetables", TextOf("HealthyMaxText"));
        Assert.True(Shown("HealthyPopup") && Shown("GrayOverlay"));
        Assert.Equal("0 / 400", TextOf("Progress"));
    }

    [Fact]
    public void GameOverComesWhenTheTriesLeftCannotReachTheHitsNeeded()
    {
        OpenGame();
        Guess(0.5f);
        Guess(0.5f);
        Assert.False(Shown("GameOver"));
        // After two misses three tries can still give the three hits needed; after the third, two
        // tries cannot, so the game ends.
        Guess(0.5f);
        Assert.True(Shown("GameOver") && Shown("GrayOverlay"));
        Assert.Equal("0", TextOf("GameOverScore"));
    }

    [Fact]
    public void RetryReloadsAfterASecondKeepingHighScoreAndFoodSet()
    {
        PlayerPrefs.SetInt("highscore", 300);
        PlayerPrefs.SetInt("currentLevelType", 1);
        OpenGame();
        Assert.Equal("Match the junk food with vegetables", TextOf("Level"));
        Guess(0.5f);
        Guess(0.5f);
        Guess(0.5f);
        // Like Restart in the Fall scene, the reload comes one second after the click.
        Type("click Retry", "wait 0.9");
        Assert.True(Shown("GameOver"));
        Type("wait 0.2");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("GameOver"));
        Type("wait 2");
        // The game's score of 0 leaves the saved 300 high score in place, and the food set
        // survives the reload.
        Assert.Equal("300", TextOf("HighScore"));
        Assert.Equal("Match the junk food with vegetables", TextOf(level.currentLevelText));
        Assert.Single(Engine.Roots(), root => root.name == "GameManager");
    }

    [Fact]
    public void EscapeGoesBackToTheMenuThenQuits()
    {
        Program.Start("SizeComparing");
        Type("wait 1.5", "click Play", "wait 1", "key escape", "wait 1");
        Assert.False(Shown("Game"));
        Assert.Equal(0, Find("Menu").transform.localPosition.x);
        Assert.False(Engine.quit);
        // On the menu, a second Escape quits instead of going back.
        Type("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void IdleAnimationsBounceAndJumpBackExactlyAndSkipWhileHidden()
    {
        Program.Start("SizeComparing");
        Transform play = level.playButton.transform;
        Type("wait 2");
        float rest = play.localScale.x;
        float largest = 0;
        for (int i = 0; i < 200; i++)
        {
            largest = Mathf.Max(largest, play.localScale.x);
            // Engine.Frame advances a single frame, so the loop samples the bounce at every step.
            Engine.Frame();
        }
        // The bounce peaks at 1.2 times the rest scale and after 200 frames is back exactly at
        // rest.
        Assert.Equal(rest * 1.2f, largest, 3);
        Assert.Equal(rest, play.localScale.x);
        Type("click Play", "wait 1", "click JunkPopup", "click HealthyPopup", "wait 6");
        // Six seconds with the menu hidden leave the scale untouched, so the bounce does not run
        // while hidden.
        Assert.Equal(rest, play.localScale.x);
        Transform arrow = Find("Arrow").transform;
        Type("wait 3");
        int rises = 0;
        for (int i = 0; i < 200; i++)
        {
            rises += arrow.localPosition.y > 100 ? 1 : 0;
            Engine.Frame();
        }
        Assert.True(rises > 0);
        // The arrow rises above 100 at times but after 200 frames sits exactly at 0; clicking it
        // removes it.
        Assert.Equal(0, arrow.localPosition.y);
        Type("click Arrow");
        Assert.False(Shown("Arrow"));
    }
}
