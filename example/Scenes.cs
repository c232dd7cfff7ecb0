/*
 * Builds the four scenes in code. Register files each builder under its scene name, and Engine
 * calls that builder when the scene loads. Each builder creates objects through Make, which places
 * a new object under a parent at a local position and sets it active or not. Picture, Label, Press
 * and Food then add an Image, a Text, a Button with one listener, or a FoodScript on a white
 * Image, and the builders set the scripts' fields to these objects. Objects under an inactive
 * Templates root are hidden sources that are copied with Instantiate. Engine runs each builder
 * with building set, so no Awake fires until the builder returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds each scene's objects in code and wires the fields and buttons as the editor would. The
/// numbers are placeholders and every Image is a blank placeholder.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The keys are the names that Engine.Load and a pending scene change look up; Program
        // passes Logo unless given another name.
        Engine.scenes["Logo"] = Logo;
        Engine.scenes["SizeComparing"] = SizeComparing;
        Engine.scenes["Fall"] = Fall;
        Engine.scenes["Track"] = Track;
    }

    static void Logo()
    {
        GameObject logo = Make("Logo", null);
        // Alpha 0 makes the logo's Image fully transparent, which Print shows as white alpha 0.
        Picture(logo, new Color(1, 1, 1, 0));
        logo.AddComponent<alteVoLogo>();
    }

    static void SizeComparing()
    {
        GameObject manager = Make("LevelManager", null);
        // The tag lets GameObject.FindGameObjectWithTag find this object, which works only while
        // the object is active.
        manager.tag = "LevelManager";
        LevelManagerScript level = manager.AddComponent<LevelManagerScript>();
        Make("GameManager", null).AddComponent<GameManager>();
        level.needToGuess = 3;
        level.triesAvailable = 5;
        level.caloriesNeeded = 600;
        level.colorRight = Color.green;
        level.colorWrong = Color.red;

        // Templates: junk kcal per item, healthy kcal per 100 g.
        GameObject templates = Make("Templates", null, 0, 0, false);
        // Food takes grams then calories, so the Burger template is 250 g with 500 kcal.
        level.junkList = new[] { Food("Burger", templates, 250, 500), Food("Fries", templates, 120, 320), Food("Donut", templates, 60, 250) };
        level.levels = new[]
        {
            new LevelManagerScript.levelType { levelName = "Fruit", levelDescription = "Match the junk food with fruit", healthyList = new[] { Food("Apple", templates, 100, 50), Food("Banana", templates, 100, 90) } },
            new LevelManagerScript.levelType { levelName = "Vegetables", levelDescription = "Match the junk food with vegetables", healthyList = new[] { Food("Carrot", templates, 100, 40), Food("Broccoli", templates, 100, 35) } }
        };
        // This label lies under the inactive Templates root, so it is never listed or found.
        // Copies made from it still keep its own active flag.
        level.addTextPrefab = Label("AddedText", templates, "+0 g", 0, 150);
        level.addTextPrefab.GetComponent<Text>().color = Color.green;

        GameObject menu = Make("Menu", null);
        level.mainMenu = menu;
        level.calorateLogo = Picture(Make("GameLogo", menu, 0, 300), new Color(1, 1, 1, 0));
        // Play is created inactive, so until something activates it, Find cannot see it and click
        // Play reports that no active object has that name.
        level.playButton = Press("Play", menu, level.loadAwake, 0, 0, false);
        level.playButton.AddComponent<idleBounceAnimation>();
        level.highscoreText = Label("HighScore", menu, "0", 0, -300);

        GameObject game = Make("Game", null);
        level.masterContainer = game;
        level.scoreText = Label("Correct", game, "", -300, 600);
        level.triesText = Label("Tries", game, "", 300, 600);
        level.currentLevelText = Label("Level", game, "", 0, 650);
        level.junkLeftToGuessText = Label("Progress", game, "", 0, 550);
        level.progressBar = Picture(Make("ProgressBar", game, 0, 520), Color.white).gameObject;
        level.progressBar.GetComponent<Image>().fillAmount = 0;
        level.caloriesScoreText = Label("Points", game, "0", 0, 480);

        GameObject junkSide = Make("JunkSide", game, -250, 0);
        level.junkContainer = Make("JunkContainer", junkSide);
        level.junkNameText = Label("JunkName", junkSide, "", 0, -150);
        level.junkCaloriesText = Label("JunkKcal", junkSide, "0\nkcal", 0, -200);
        level.junkBar = Picture(Make("JunkBar", junkSide, 0, -250), Color.white).gameObject;
        level.junkBar.GetComponent<Image>().fillAmount = 0;

        GameObject healthySide = Make("HealthySide", game, 250, 0);
        level.healthyContainer = Make("HealthyContainer", healthySide);
        // The Collider2D lets Engine.Press hold this container, so drag HealthyContainer DY sends
        // its scripts OnMouseDown, then OnMouseDrag each frame, then OnMouseUp.
        Picture(level.healthyContainer, Color.white);
        level.healthyContainer.AddComponent<Collider2D>();
        level.healthyContainer.AddComponent<SwipeScript>();
        level.healthyNameText = Label("HealthyName", healthySide, "", 0, -150);
        level.healthySizeText = Label("HealthySize", healthySide, "", 0, 200);
        level.healthyCaloriesText = Label("HealthyKcal", healthySide, "0\nkcal", 0, -200);
        level.healthyBar = Picture(Make("HealthyBar", healthySide, 0, -250), Color.white).gameObject;
        level.healthyBar.GetComponent<Image>().fillAmount = 0;

        level.checkButton = Make("Check", game, 0, -450);
        // Check's Button gets no listener, so a click does nothing through onClick and reaches
        // CheckButtonScript only through the collider's mouse messages.
        level.checkButton.AddComponent<Button>();
        level.checkButton.AddComponent<Collider2D>();
        level.checkButton.AddComponent<CheckButtonScript>();
        level.nextButton = Press("Next", game, level.NextButton, 0, -450, false);
        // Next shares Check's position and has two listeners, NextButton then
        // nextButtonCheckLevel. It starts inactive and not interactable, and Click skips its
        // listeners while it is either.
        level.nextButton.GetComponent<Button>().onClick.AddListener(level.nextButtonCheckLevel);
        level.nextButton.GetComponent<Button>().interactable = false;
        level.accuracyText = Label("Accuracy", game, "", 0, 350, false);

        level.guessPanel = Make("GuessPanel", game, 0, -350);
        GameObject[] panels = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The three result panels sit at x -300, 0 and 300 and y 1000, and they start
            // inactive. Their children share names, so Find returns the first active panel's child
            // in depth-first order.
            panels[i] = Make("Result" + (i + 1), game, (i - 1) * 300, 1000, false);
            Make("Food", panels[i]);
            Label("Grams", panels[i], "", 0, -100);
            Label("Name", panels[i], "", 0, -150);
            Label("Kcal", panels[i], "", 0, -200);
            Label("Percent", panels[i], "", 0, -250);
        }
        level.firstGuessPanel = panels[0];
        level.secondGuessPanel = panels[1];
        level.thirdGuessPanel = panels[2];
        level.starsPanel = Make("Stars", game, 0, 250);
        for (int i = 0; i < 3; i++)
        {
            // The stars sit at x -100, 0 and 100 and start inactive.
            Picture(Make("Star" + (i + 1), level.starsPanel, (i - 1) * 100, 0, false), Color.white);
        }

        level.grayOverlay = Make("GrayOverlay", game);
        // Half-transparent black, printed as black alpha 0.5.
        Picture(level.grayOverlay, new Color(0, 0, 0, 0.5f));
        level.InfoPopUp = Press("Info", game, level.infoTextButton, 0, 400);
        Label("InfoText", level.InfoPopUp, "Drag the healthy food up or down to set its grams");
        level.maxButton = Press("HealthyPopup", game, level.healthyMaxButton);
        level.healthyMaxText = Label("HealthyMaxText", level.maxButton, "");
        // The JunkPopup button is made inline; only its text label is kept in a field.
        level.junkMaxText = Label("JunkMaxText", Press("JunkPopup", game, level.junkMaxButton), "");
        level.swipeUp = Press("SwipeHint", game, level.swipeUpButton, 250, 0, false);
        GameObject arrow = Make("Arrow", level.swipeUp);
        idleJumpAnimation jump = arrow.AddComponent<idleJumpAnimation>();
        // Clicking the arrow calls disable on this very idleJumpAnimation, since the method group
        // is bound to jump here.
        arrow.AddComponent<Button>().onClick.AddListener(jump.disable);

        level.gameOver = Make("GameOver", game, 0, 0, false);
        level.gameOverScoreText = Label("GameOverScore", level.gameOver, "0");
        Press("Retry", level.gameOver, level.gameOverRetry, 0, -100);
        // Game is switched off only after all its children are built. Because Build awakens only
        // active roots, the scripts under Game get Awake later, when Game is set active.
        game.SetActive(false);
    }

    static void Fall()
    {
        FallLevelScript fall = Make("FallLevel", null).AddComponent<FallLevelScript>();
        fall.speed = 200;
        GameObject templates = Make("Templates", null, 0, 0, false);
        fall.junkList = new[] { Food("Pizza", templates, 300, 400), Food("Cola", templates, 330, 150), Food("Chips", templates, 100, 300) };
        fall.healthyList = new[] { Food("Apple", templates, 100, 50), Food("Banana", templates, 100, 90), Food("Nuts", templates, 50, 300) };
        fall.caloriesTextPrefab = Label("Kcal", templates, "0 kcal", 0, -60);
        fall.tilePrefab = Make("Tile", templates);
        Picture(Make("JunkHolder", fall.tilePrefab, -150, 0), Color.white);
        Make("HealthyFood", Make("HealthyHolder", fall.tilePrefab, 150, 0)).AddComponent<HealthyFoodScript>();

        fall.MasterContainer = Make("MasterContainer", null);
        // The first tile is copied from the template under MasterContainer and moved to y 500.
        // Instantiate's own Awaken does nothing while building, so the copy's scripts get Awake
        // along with the other roots.
        fall.activeTile = Object.Instantiate(fall.tilePrefab, fall.MasterContainer.transform);
        fall.activeTile.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 500);
        // GetChild(0) is JunkHolder, the tile's first child, so the Pizza copy and its label sit
        // on the junk side.
        GameObject junk = Object.Instantiate(fall.junkList[0], fall.activeTile.transform.GetChild(0));
        // The copied label's text is overwritten with 400 kcal, the Pizza template's calories.
        Object.Instantiate(fall.caloriesTextPrefab, junk.transform).GetComponent<Text>().text = "400 kcal";
        fall.spawnedTile = fall.activeTile;

        fall.caloriesBar = Picture(Make("CaloriesBar", null, -450, 0), Color.white).GetComponent<RectTransform>();
        fall.generalCaloriesText = Label("GeneralCalories", null, "0 kcal", 0, 700).GetComponent<Text>();
        fall.inventoryContainer = Make("Inventory", null, 0, -800);
        Press("Add", null, fall.createHealthy, -200, -900);
        // Each lambda passes a fixed amount, 100 or 250, to checkHealthyContainer.
        Press("Feed100", null, () => fall.checkHealthyContainer(100), 0, -900);
        Press("Feed250", null, () => fall.checkHealthyContainer(250), 200, -900);
        Make("GameManager", null).AddComponent<GameManager>();
        // GameManager.instance is read when Restart is clicked, not while the scene is built.
        Press("Restart", null, () => GameManager.instance.sceneLoad(), 400, -900);
    }

    static void Track()
    {
        junkTrack track = Make("JunkTrack", null, -250, 0).AddComponent<junkTrack>();
        track.padding = 600;
        track.speed = 200;
        track.healthyTrack = Make("HealthyTrack", null, 250, 0);
        GameObject templates = Make("Templates", null, 0, 0, false);
        track.junkList = new[] { Food("Pizza", templates, 300, 400), Food("Cola", templates, 330, 150), Food("Chips", templates, 100, 300) };
        track.healthyList = new[] { Food("Apple", templates, 100, 50), Food("Banana", templates, 100, 90), Food("Nuts", templates, 50, 300) };
        track.junkContainer = Picture(Make("JunkContainer", templates), Color.white).gameObject;
        track.healthyContainer = Picture(Make("HealthyContainer", templates), Color.white).gameObject;
        // The first junk container is a copy placed under the track object, and it holds a copy of
        // the Pizza template.
        track.previousSpawn = Object.Instantiate(track.junkContainer, track.transform);
        Object.Instantiate(track.junkList[0], track.previousSpawn.transform);
        // nextSpawn refers to the Cola template itself, not to a copy.
        track.nextSpawn = track.junkList[1];
        track.inventoryContainer = Make("Inventory", null, 0, -800);
        Press("Add", null, track.createHealthy, 0, -900);
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            // Parenting with worldPositionStays false comes before localPosition is set, so x and
            // y are taken relative to the parent; with no parent, the object stays a root.
            gameObject.transform.SetParent(parent.transform, false);
        }
        gameObject.transform.localPosition = new Vector3(x, y);
        // SetActive(false) also stops the coroutines of inactive objects, and SetActive(true)
        // cannot wake anything while a builder runs.
        gameObject.SetActive(active);
        return gameObject;
    }

    static Image Picture(GameObject gameObject, Color color)
    {
        Image image = gameObject.AddComponent<Image>();
        image.color = color;
        return image;
    }

    static GameObject Label(string name, GameObject parent, string text, float x = 0, float y = 0, bool active = true)
    {
        GameObject gameObject = Make(name, parent, x, y, active);
        gameObject.AddComponent<Text>().text = text;
        return gameObject;
    }

    static GameObject Press(string name, GameObject parent, Action onClick, float x = 0, float y = 0, bool active = true)
    {
        GameObject gameObject = Make(name, parent, x, y, active);
        gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return gameObject;
    }

    static GameObject Food(string name, GameObject parent, float grams, float calories)
    {
        GameObject food = Make(name, parent);
        Picture(food, Color.white);
        FoodScript script = food.AddComponent<FoodScript>();
        script.foodName = name;
        script.grams = grams;
        script.calories = calories;
        return food;
    }
}
