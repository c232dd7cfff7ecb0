/*
 * Runs a calorie-matching game in one Unity scene. Each round shows a random junk food and a
 * random healthy food from the current level. The player sets a gram amount until the smaller of
 * the two calorie counts is at least 80% of the larger. checkCalories scores each try, tracks
 * correct items, stars and tries, and at the end of a round turns the best accuracy into points
 * toward a per-level calorie goal, raising and saving the level index in PlayerPrefs. NextButton
 * then clears the round and spawns fresh foods. Nearly every UI change is a coroutine started in
 * parallel with a fixed delay, so the relative delays decide both what the player sees and when
 * spawned objects can be found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManagerScript : MonoBehaviour {

    /// <summary>
    /// Index into levels, loaded from PlayerPrefs in Awake and raised by checkCalories when the
    /// calorie goal is passed, never beyond the last entry.
    /// </summary>
    public int currentLevelType;
    public int levelsDone;

    public Image alteVoLogo;
    public Image calorateLogo;

    public bool showMaxLimit = false;

    /// <summary>
    /// Inspector-editable level entry: spawnHealthy picks from healthyList of the current entry,
    /// and levelDescription fills the level label and the popup text.
    /// </summary>
    [System.Serializable]
    public class levelType
    {
        public string levelName;
        public string levelDescription;
        public GameObject[] healthyList;
        public GameObject[] junkList;
    }

    public levelType[] levels;

    public GameObject masterContainer;
    public GameObject mainMenu;
    public GameObject gameOver;
    public GameObject grayOverlay;

    public GameObject InfoPopUp;
    public GameObject maxButton;
    public GameObject swipeUp;
    public GameObject nextButton;
    public GameObject checkButton;
    public GameObject playButton;

    public GameObject junkNameText;
    public GameObject healthyNameText;

    public GameObject junkCaloriesText;
    public GameObject healthyCaloriesText;

    public GameObject junkSizeText;
    public GameObject healthySizeText;

    public GameObject junkMaxText;
    public GameObject healthyMaxText;

    public GameObject caloriesScoreText;
    public GameObject highscoreText;
    public GameObject gameOverScoreText;
    public GameObject scoreText;
    public GameObject triesText;
    public GameObject junkLeftToGuessText;
    public GameObject currentLevelText;

    public GameObject accuracyText;

    public GameObject guessPanel;

    public GameObject firstGuessPanel;
    public GameObject secondGuessPanel;
    public GameObject thirdGuessPanel;

    public GameObject starsPanel;

    public GameObject addTextPrefab;
    public GameObject addedText;

    public GameObject junkBar;
    public GameObject healthyBar;

    public GameObject progressBar;

    public GameObject junkContainer;
    public GameObject healthyContainer;

    /// <summary>
    /// Junk foods come from this one list on every level; it must not be empty, since
    /// Random.Range(0, 0) returns 0 and indexing would fail.
    /// </summary>
    public GameObject[] junkList;
    public GameObject[] healthyList;
    public GameObject[] healthyListU30;
    public GameObject[] healthyListU60;
    public GameObject[] healthyListU120;

    public FoodScript junkScript;
    public FoodScript healthyScript;

    GameObject junkFood;
    GameObject healthyFood;

    public Color colorRight;
    public Color colorWrong;

    /// <summary>
    /// Calories of the current healthy portion, kept in step with healthyGrams by changeGrams; zero
    /// right after spawnHealthy.
    /// </summary>
    float healthyCalories;

    /// <summary>
    /// Sum of each try's ratio during a round; it becomes an average percentage only when the round
    /// is won.
    /// </summary>
    float accuracy;

    int guessed = 0;
    int tries = 0;

    /// <summary>
    /// Starts at 1 each round and gains one per correct item at 90% or better, capped at 3; it is
    /// also the number of star children popped in and later out.
    /// </summary>
    int stars = 0;

    /// <summary>
    /// Correct items a round needs; only the first three correct items get a guess panel.
    /// </summary>
    public int needToGuess;
    public int triesAvailable;

    public int healthyGrams;

    public int score = 0;
    public int highscore = 0;

    /// <summary>
    /// Per-slot results of the current round, with accuracy in percent (0 to 100), used by the
    /// summary panels and for points.
    /// </summary>
    public float item1Calories;
    public float item2Calories;
    public float item3Calories;

    /// <summary>
    /// Level progress: points earned are added to caloriesGuessed, and passing caloriesNeeded moves
    /// to the next level.
    /// </summary>
    public float caloriesNeeded;
    public float caloriesGuessed;

    public float item1Accuracy;
    public float item2Accuracy;
    public float item3Accuracy;

    Scene currentScene;

    /// <summary>
    /// Handle of the running gram-count animation, so count can stop it before starting another.
    /// </summary>
    Coroutine countCoroutine;

    /// <summary>
    /// Reloads the active scene by name after one second; the new instance's Awake reads the saved
    /// level back, while Start resets score and progress.
    /// </summary>
    public void sceneLoad()
    {
        currentScene = SceneManager.GetActiveScene();
        StartCoroutine(loadScene(currentScene, 1));
    }

    IEnumerator loadScene (Scene scene, float wait)
    {
        yield return new WaitForSeconds(wait);
        SceneManager.LoadScene(scene.name);
    }

    public void gameOverRetry()
    {
        sceneLoad();
    }

    public void infoTextButton()
    {
        StartCoroutine(popOutAnimation(InfoPopUp, 0));
        StartCoroutine(popInAnimation(maxButton, 0.5f));
    }

    public void swipeUpButton()
    {
        StartCoroutine(popOutAnimation(swipeUp, 0));
    }

    /// <summary>
    /// Acts only after a round that pushed caloriesGuessed past caloriesNeeded. By then
    /// checkCalories has already raised currentLevelType unless it was the last level, so the popup
    /// shows the new level's description, and progress restarts from 0 with the bar emptied over 10
    /// steps.
    /// </summary>
    public void nextButtonCheckLevel()
    {
        if (caloriesGuessed > caloriesNeeded)
        {
            grayOverlay.SetActive(true);
            healthyMaxText.GetComponent<Text>().text = levels[currentLevelType].levelDescription;
            StartCoroutine(popInAnimation(maxButton, 0.5f));
            caloriesGuessed = 0;
            junkLeftToGuessText.GetComponent<Text>().text = caloriesGuessed + " / " + caloriesNeeded;
            StartCoroutine(barAnimation(progressBar, 0, 10, 0));
        }
    }

    /// <summary>
    /// Resets the screen for a new round: hides the summary, slides the healthy area back, removes
    /// the old junk and the guessed items, and respawns junk once the old item is gone.
    /// </summary>
    public void NextButton()
    {
        nextButton.GetComponent<Button>().interactable = false;
        
        StartCoroutine(popOutAnimation(nextButton, 0));
        StartCoroutine(popOutAnimation(accuracyText, 0));
        StartCoroutine(SlideInAnimation(healthyContainer.transform.parent.gameObject, 1, 1000, 10, 60, "right"));
        StartCoroutine(SlideInAnimation(junkBar, 0, 80, 10, 60, "left"));

        StartCoroutine(popInAnimation(checkButton, 0));
        StartCoroutine(popInAnimation(healthyCaloriesText, 1));
        


        StartCoroutine(SlideOutAnimation(firstGuessPanel, 0, 1000, 15, 60, "top"));
        StartCoroutine(SlideOutAnimation(secondGuessPanel, 0, 1000, 15, 60, "top"));
        StartCoroutine(SlideOutAnimation(thirdGuessPanel, 0, 1000, 15, 60, "top"));

        for (int i = 0; i < stars; i++)
        {
            StartCoroutine(popOutAnimation(starsPanel.transform.GetChild(i).gameObject, 0));
        }

        StartCoroutine(SlideOutAnimation(junkContainer, 0, 1000, 10, 60, "left"));
        // Junk is destroyed at 0.5 s and respawned at 0.6 s, so spawnJunk's GetComponentInChildren
        // finds only the new item.
        Destroy(junkFood, 0.5f);
        StartCoroutine(SlideInAnimation(junkContainer, 1, 1000, 10, 60, "left"));


        StartCoroutine(spawnJunkDelay(0.6f));

        guessed = 0;
        tries = 0;
        accuracy = 0;
        // Same starting value as in Start; the star loop above has already run with the old count,
        // so every star of the finished round is hidden.
        stars = 1;

        // Destroy is deferred to the end of the frame, so the child indices used here stay the
        // same between these calls; each slot holds the food copy made by updateGuessed.
        Destroy(firstGuessPanel.transform.GetChild(0).GetChild(0).gameObject, 0);
        Destroy(secondGuessPanel.transform.GetChild(0).GetChild(0).gameObject, 0);
        Destroy(thirdGuessPanel.transform.GetChild(0).GetChild(0).gameObject, 0);

        // Removes the three foods that movePopInAnimation moved here; expects at least three
        // children.
        Destroy(guessPanel.transform.GetChild(0).gameObject, 0);
        Destroy(guessPanel.transform.GetChild(1).gameObject, 0);
        Destroy(guessPanel.transform.GetChild(2).gameObject, 0);

        scoreText.GetComponent<Text>().text = "Correct: " + guessed + " / " + needToGuess;
        triesText.GetComponent<Text>().text = "Tries: " + (triesAvailable - tries);
        junkCaloriesText.GetComponent<Text>().text = "0" + "\n" + "kcal";

        // A target of -1 drives the bar to empty; Image clamps fillAmount to 0..1, so a full bar
        // reaches zero after half of the 100 steps.
        StartCoroutine(barAnimation(junkBar, -1, 100, 0));
    }

    public void slideInMenu()
    {
        StartCoroutine(SlideInAnimation(mainMenu, 0, 2000, 20, 50, "left"));
        playButton.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// An offset of 0 gives a straight 2000-unit move with no overshoot, and the container ends
    /// inactive.
    /// </summary>
    public void clearScreen(string direction)
    {
        StartCoroutine(SlideOutAnimation(masterContainer, 0, 2000, 20, 0, direction));
    }

    /// <summary>
    /// The play button is disabled while the game screen slides in; slideInMenu turns it back on.
    /// </summary>
    void loadScreenAnimation(string direction)
    {
        playButton.GetComponent<Button>().interactable = false;
        StartCoroutine(SlideInAnimation(masterContainer, 0, 2000, 20, 50, direction));
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so every drawn index is within the
    /// list.
    /// </summary>
    void spawnJunk()
    {
        int x = Random.Range(0, junkList.Length);
        junkFood = Instantiate(junkList[x], junkContainer.transform);
        junkScript = junkContainer.GetComponentInChildren<FoodScript>();
        junkNameText.GetComponent<Text>().text = junkScript.foodName;
    }

    /// <summary>
    /// Turns back on the check button and drag collider that checkCalories switched off, and starts
    /// the new item at 0 g, so its calories start at zero.
    /// </summary>
    void spawnHealthy()
    {
        checkButton.GetComponent<Button>().interactable = true;
        int x = Random.Range(0, levels[currentLevelType].healthyList.Length);
        healthyFood = Instantiate(levels[currentLevelType].healthyList[x], healthyContainer.transform);
        healthyScript = healthyContainer.GetComponentInChildren<FoodScript>();
        healthyNameText.GetComponent<Text>().text = healthyScript.foodName;
        healthyGrams = 0;
        healthyCalories = healthyScript.calories * healthyGrams;
        healthySizeText.GetComponent<Text>().text = healthyGrams.ToString("F0") + " g";
        healthyContainer.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Hides the popup that holds junkMaxText; only on level index 0 does it also pop in the junk
    /// area, and later levels return right after the hide.
    /// </summary>
    public void junkMaxButton()
    {
        StartCoroutine(popOutAnimation(junkMaxText.transform.parent.gameObject, 0));
        if (currentLevelType > 0)
        {
            return;
        }
        StartCoroutine(popInAnimation(junkContainer.transform.parent.gameObject, 0.5f));
    }

    /// <summary>
    /// Also clears the gray overlay set by nextButtonCheckLevel; as with junkMaxButton, the healthy
    /// area and swipe hint pop in only on level index 0.
    /// </summary>
    public void healthyMaxButton()
    {
        grayOverlay.SetActive(false);
        StartCoroutine(popOutAnimation(healthyMaxText.transform.parent.gameObject, 0));
        if (currentLevelType > 0)
        {
            return;
        }
        StartCoroutine(popInAnimation(healthyContainer.transform.parent.gameObject, 0.5f));
        StartCoroutine(popInAnimation(swipeUp, 0.6f));
    }

    /// <summary>
    /// Food calories are per 100 g: 52 kcal at 150 g gives 52 / 100 * 150 = 78. Grams never go
    /// below 0, and the label counts from the old value to the new one.
    /// </summary>
    public void changeGrams(int value)
    {
        int prev = healthyGrams;
        healthyGrams += value;
        if(healthyGrams < 0)
        {
            healthyGrams = 0;
        }
        healthyCalories = healthyScript.calories / 100f * healthyGrams;
        count(healthySizeText, prev, healthyGrams, " g", 0);
    }

    /// <summary>
    /// Scores one try. It is ignored at 0 g, or while the previous try is still animating and
    /// spawnHealthy has not yet turned the button back on.
    /// </summary>
    public void checkCalories()
    {
        if(healthyGrams < 1 || !checkButton.GetComponent<Button>().interactable)
        {
            return;
        }
        // Both stay off until spawnHealthy runs, so the player cannot change grams or check again
        // during the animations.
        healthyContainer.GetComponent<Collider2D>().enabled = false;
        checkButton.GetComponent<Button>().interactable = false;

        tries++;

        triesText.GetComponent<Text>().text = "Tries: " + (triesAvailable - tries);

        // Ratio of the smaller to the larger value, in 0..1 and symmetric: junk 300 with healthy
        // 240 or with healthy 375 both give 0.8.
        float accuracyThisRound = Mathf.Min(junkScript.calories, healthyCalories) / Mathf.Max(junkScript.calories, healthyCalories);

        accuracy = accuracy + accuracyThisRound;

        // The bar of the larger value fills completely and the other fills to the ratio, so junk
        // 300 with healthy 240 shows 1 and 0.8.
        if (junkScript.calories >= healthyCalories)
        {
            StartCoroutine(barAnimation(junkBar, 1, 80, 0));
            StartCoroutine(barAnimation(healthyBar, accuracyThisRound, 80, 0));
        }
        else if (healthyCalories >= junkScript.calories)
        {
            StartCoroutine(barAnimation(healthyBar, 1, 80, 0));
            StartCoroutine(barAnimation(junkBar, accuracyThisRound, 80, 0));
        }

        caloriesCount(junkCaloriesText, 0, junkScript.calories, 0);
        caloriesCount(healthyCaloriesText, 0, healthyCalories, 0);

        // Below 0.8 the try is a miss: the item flashes, slides out at 2 s, is destroyed at 2.5 s
        // and replaced at 2.8 s, and the container slides back at 3 s.
        if (accuracyThisRound < 0.8f)
        {

            StartCoroutine(blinkColor(healthyContainer, colorWrong, 1.5f));
            StartCoroutine(SlideOutAnimation(healthyContainer, 2, 1000, 10, 60, "right"));

            StartCoroutine(barAnimation(healthyBar, -1, 50, 2.5f));

            caloriesCount(healthyCaloriesText, healthyCalories, 0, 2);


            Destroy(healthyFood, 2.5f);
            StartCoroutine(spawnHealthyDelay(2.8f));
            StartCoroutine(SlideInAnimation(healthyContainer, 3, 1000, 10, 60, "right"));
        }
        else 
        if(accuracyThisRound >= 0.8f)
        {
            // guessed picks the slot; a slot at 90% or better adds a star, so a single 92% item
            // gives 2 stars with the starting 1.
            guessed++;
            if (guessed == 1)
            {
                updateGuessed(firstGuessPanel, healthyFood, healthyGrams);
                item1Accuracy = accuracyThisRound * 100;
                item1Calories = healthyCalories;
                if(item1Accuracy >= 90)
                {
                    stars++;
                }
                Debug.Log("stars1 " + stars);
            }
            else if (guessed == 2)
            {
                updateGuessed(secondGuessPanel, healthyFood, healthyGrams);
                item2Accuracy = accuracyThisRound * 100;
                item2Calories = healthyCalories;
                if (item2Accuracy >= 90)
                {
                    stars++;
                }
                Debug.Log("stars2 " + stars);
            }
            else if (guessed == 3)
            {
                updateGuessed(thirdGuessPanel, healthyFood, healthyGrams);
                item3Accuracy = accuracyThisRound * 100;
                item3Calories = healthyCalories;
                if (item3Accuracy >= 90)
                {
                    stars++;
                }
                Debug.Log("stars3 " + stars);
            }
            if (stars > 3)
            {
                stars = 3;
            }

            scoreText.GetComponent<Text>().text = "Correct: " + guessed + " / " + needToGuess;

            StartCoroutine(blinkColor(healthyContainer, colorRight, 1.5f));
            StartCoroutine(SlideOutAnimation(healthyContainer, 2, 1000, 10, 60, "right"));

            StartCoroutine(barAnimation(healthyBar, -1, 100, 2));
            caloriesCount(healthyCaloriesText, healthyCalories, 0, 2);

            // The correct item is moved into guessPanel at 2.3 s, before spawnHealthy runs at 2.8
            // s, so GetComponentInChildren on the healthy container no longer finds it.
            StartCoroutine(movePopInAnimation(healthyFood, guessPanel.transform, 2.3f));
            StartCoroutine(popInAnimation(healthyFood, 2.4f));
            StartCoroutine(spawnHealthyDelay(2.8f));
            StartCoroutine(SlideInAnimation(healthyContainer, 3, 1000, 10, 60, "right"));
        }

        // Round won. This runs after the hit branch of the same call, so the last item is already
        // counted in guessed.
        if (guessed >= needToGuess)
        {
            Debug.Log("accuracy " + accuracy);
            // Average over every try, misses included: ratios 0.5, 0.85, 0.9 and 0.95 sum to 3.2,
            // giving 320 / 4 = 80%.
            accuracy = (accuracy * 100) / tries;

            float prevCaloriesGuessed = caloriesGuessed;
            // Points are the best slot's accuracy times the current junk item's calories: 95% with
            // 300 kcal gives 285.
            int points = Mathf.RoundToInt(Mathf.Max(item1Accuracy, item2Accuracy, item3Accuracy) * junkScript.calories / 100);
            int prevScore = score;
            caloriesGuessed += points;
            score += points;

            // Only a new best is written to PlayerPrefs and to the label.
            if(score > highscore)
            {
                highscore = score;
                PlayerPrefs.SetInt("highscore", highscore);
                highscoreText.GetComponent<Text>().text = highscore.ToString();
            }

            // Summary timeline: the healthy area leaves at 2 s, panels arrive at 3, 5 and 7 s with
            // their numbers counting half a second later, stars from 6 s, the next button at 8 s
            // and progress at 9 s.
            StartCoroutine(popInAnimation(accuracyText, 4.5f));
            StartCoroutine(textCounting(accuracyText, 0, accuracy, 100, "%", 5f));
            StartCoroutine(SlideOutAnimation(healthyContainer.transform.parent.gameObject, 2, 1000, 10, 60, "right"));
            StartCoroutine(SlideInAnimation(junkBar, 2, 80, 10, 60, "right"));

            nextButton.GetComponent<Button>().interactable = true;

            StartCoroutine(popOutAnimation(checkButton, 2));
            StartCoroutine(popOutAnimation(healthyCaloriesText, 2));

            StartCoroutine(SlideInAnimation(firstGuessPanel, 3, 1000, 15, 60, "top"));
            StartCoroutine(SlideInAnimation(secondGuessPanel, 5, 1000, 15, 60, "top"));
            StartCoroutine(SlideInAnimation(thirdGuessPanel, 7, 1000, 15, 60, "top"));


            StartCoroutine(textCounting(firstGuessPanel.transform.GetChild(3).gameObject, 0, item1Calories, 100, " kcal", 3.5f));
            StartCoroutine(textCounting(secondGuessPanel.transform.GetChild(3).gameObject, 0, item2Calories, 100, " kcal", 5.5f));
            StartCoroutine(textCounting(thirdGuessPanel.transform.GetChild(3).gameObject, 0, item3Calories, 100, " kcal", 7.5f));

            StartCoroutine(textCounting(firstGuessPanel.transform.GetChild(4).gameObject, 0, item1Accuracy, 100, " %", 3.5f));
            StartCoroutine(textCounting(secondGuessPanel.transform.GetChild(4).gameObject, 0, item2Accuracy, 100, " %", 5.5f));
            StartCoroutine(textCounting(thirdGuessPanel.transform.GetChild(4).gameObject, 0, item3Accuracy, 100, " %", 7.5f));

            StartCoroutine(barAnimation(progressBar, caloriesGuessed / caloriesNeeded, 60, 9));
            StartCoroutine(textCounting(junkLeftToGuessText, prevCaloriesGuessed, caloriesGuessed, 60, " / " + caloriesNeeded, 9));
            StartCoroutine(textCounting(caloriesScoreText, prevScore, score, 60, string.Empty, 9));

            Debug.Log("stars " + stars);
            for (int i = 0; i < stars; i++)
            {
                StartCoroutine(popInAnimation(starsPanel.transform.GetChild(i).gameObject, 6 + (i * 0.5f)));
            }

            // Needs strictly more than the goal, and the index never passes the last level; it is
            // saved below even when unchanged.
            if (caloriesGuessed > caloriesNeeded && currentLevelType < levels.Length - 1)
            {
                currentLevelType++;
                StartCoroutine(blinkColor(progressBar, Color.green, 9.5f));
            }

            PlayerPrefs.SetInt("currentLevelType", currentLevelType);
            PlayerPrefs.SetInt("levelsDone", levelsDone);

            StartCoroutine(popInAnimation(nextButton, 8));
        }
        else if (triesAvailable - tries - (needToGuess - guessed) < 0)
        {
            // Game over once remaining tries are fewer than the items still needed: 5 tries with 4
            // used, 3 needed and 1 correct gives 5 - 4 - 2 = -1.
            StartCoroutine(OverlayDelay(2));

            StartCoroutine(popInAnimation(gameOver, 2));
            StartCoroutine(textCounting(gameOverScoreText, 0, score, 50, string.Empty, 2.1f));
        }
    }

    /// <summary>
    /// Stops the previous count so quick gram changes do not leave two coroutines writing the same
    /// label; each count runs 20 steps of 0.01 s.
    /// </summary>
    public void count(GameObject text, float current, float target, string extension, float wait)
    {
        if (countCoroutine != null)
        {
            StopCoroutine(countCoroutine);
        }
        countCoroutine = StartCoroutine(textCounting(text, current, target, 20, extension, wait));
    }

    /// <summary>
    /// Animates a two-line calories label over 100 steps after the given wait.
    /// </summary>
    void caloriesCount (GameObject text, float current, float target, float wait)
    {
        StopCoroutine(caloriesCounting(text, current, target, 100, wait));
        StartCoroutine(caloriesCounting(text, current, target, 100, wait));
    }

    /// <summary>
    /// Guess panel children: 0 holds a copy of the food, 1 the grams and 2 the name, while
    /// checkCalories later fills 3 with calories and 4 with accuracy. The parameter hides the field
    /// of the same name, so this works on the panel passed in.
    /// </summary>
    void updateGuessed (GameObject guessPanel, GameObject food, int grams)
    {
        Instantiate(food, guessPanel.transform.GetChild(0).transform);
        guessPanel.transform.GetChild(1).GetComponent<Text>().text = grams + " g";
        guessPanel.transform.GetChild(2).GetComponent<Text>().text = food.GetComponent<FoodScript>().foodName;
    }

    IEnumerator spawnHealthyDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        spawnHealthy();
    }

    IEnumerator spawnJunkDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        spawnJunk();
    }

    IEnumerator OverlayDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        grayOverlay.SetActive(true);
    }

    /// <summary>
    /// The fill is read after the delay, so a bar still moving from an earlier call continues from
    /// where it is; it then moves in equal steps over frames times 0.01 s.
    /// </summary>
    IEnumerator barAnimation(GameObject bar, float fillAmount, int frames, float delay)
    {
        yield return new WaitForSeconds(delay);
        float lastAmount = bar.GetComponent<Image>().fillAmount;
        float fill = fillAmount - lastAmount;
        for (int i = 0; i < frames; i++)
        {
            bar.GetComponent<Image>().fillAmount += (fill / frames);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// The step comes from the passed start value, not from the label's current text, and the final
    /// line writes the exact target after the float steps. The label bounces for about as long as
    /// the count lasts.
    /// </summary>
    IEnumerator textCounting(GameObject text, float current, float target, int frames, string extension, float wait)
    {
        float addValue = target - current;
        yield return new WaitForSeconds(wait);

        StartCoroutine(IdleBounceAnimation(text, 0, frames * 0.01f));
        for (int i = 0; i < frames; i++)
        {
            current += (addValue / frames);
            text.GetComponent<Text>().text = current.ToString("F0") + extension;
            yield return new WaitForSeconds(0.01f);
        }
        text.GetComponent<Text>().text = target.ToString("F0") + extension;
      
    }

    IEnumerator caloriesCounting(GameObject text, float current, float target, int frames, float wait)
    {
        float addValue = target - current;
        yield return new WaitForSeconds(wait);

        for (int i = 0; i < frames; i++)
        {
            current += (addValue / frames);
            text.GetComponent<Text>().text = current.ToString("F0") + "\n" + "kcal";
            yield return new WaitForSeconds(0.01f);
        }
        text.GetComponent<Text>().text = target.ToString("F0") + "\n" + "kcal";
    }

    /// <summary>
    /// Moves distance plus offset, then back by offset: distance 1000, offset 60 and 10 frames
    /// gives 106 per step to 1060, then 5 steps of 12 back to 1000. The direction names the side it
    /// comes from, so left moves toward +x and top moves down.
    /// </summary>
    IEnumerator SlideInAnimation(GameObject thing, float wait, float distance, int frames, int offset, string direction)
    {
        yield return new WaitForSeconds(wait);
        // Activated before moving, so it starts from wherever it was left.
        thing.SetActive(true);
        RectTransform rect = thing.GetComponent<RectTransform>();

        float distancePerFrame = ((distance + offset) / frames);
        // The return runs frames / 2 steps, so the overshoot is cancelled exactly only when frames
        // is even.
        float offsetPerFrame = ((offset * 2f) / frames);

        switch (direction)
        {
            case "left":
                {
                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition += new Vector3(distancePerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition -= new Vector3(offsetPerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "right":
                {
                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition -= new Vector3(distancePerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition += new Vector3(offsetPerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "top":
                {
                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition -= new Vector3(0, distancePerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition += new Vector3(0, offsetPerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "bottom":
                {
                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition += new Vector3(0, distancePerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition -= new Vector3(0, offsetPerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// First backs up by offset over frames / 2 steps, then moves distance plus offset the other
    /// way, for a net of distance toward the named side. It ends inactive, and an unknown direction
    /// only deactivates it.
    /// </summary>
    IEnumerator SlideOutAnimation(GameObject thing, float wait, float distance, int frames, int offset, string direction)
    {
        yield return new WaitForSeconds(wait);
        RectTransform rect = thing.GetComponent<RectTransform>();

        float distancePerFrame = ((distance + offset) / frames);
        float offsetPerFrame = ((offset * 2f) / frames);

        switch (direction)
        {
            case "left":
                {
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition += new Vector3(offsetPerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }

                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition -= new Vector3(distancePerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "right":
                {
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition -= new Vector3(offsetPerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }

                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition += new Vector3(distancePerFrame, 0);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "top":
                {
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition -= new Vector3(0, offsetPerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }

                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition += new Vector3(0, distancePerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
            case "bottom":
                {
                    for (int i = 0; i < frames / 2; i++)
                    {
                        rect.localPosition += new Vector3(0, offsetPerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }

                    for (int i = 0; i < frames; i++)
                    {
                        rect.localPosition -= new Vector3(0, distancePerFrame);
                        yield return new WaitForSeconds(0.01f);
                    }
                    break;
                }
        }
        thing.SetActive(false);
    }

    /// <summary>
    /// Works like popInAnimation but reparents first; SetParent with false keeps the local
    /// position, rotation and scale, so the item takes its place in the new parent's layout.
    /// </summary>
    IEnumerator movePopInAnimation(GameObject thing, Transform parent, float wait)
    {
        yield return new WaitForSeconds(wait);
        Vector3 value = thing.transform.localScale / 100;
        thing.transform.localScale = thing.transform.localScale * 0;
        thing.SetActive(true);
        thing.transform.SetParent(parent, false);
        for (int i = 0; i < 12; i++)
        {
            thing.transform.localScale += (value * 10);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            thing.transform.localScale -= (value * 2);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Uses the current scale as the final size: from 0 it grows 12 steps of 10% to 120%, then 10
    /// steps of 2% back to 100%. An object already at scale 0 stays invisible.
    /// </summary>
    IEnumerator popInAnimation(GameObject thing, float wait)
    {
        yield return new WaitForSeconds(wait);
        Vector3 value = thing.transform.localScale / 100;
        thing.transform.localScale = thing.transform.localScale * 0;
        thing.SetActive(true);
        for (int i = 0; i < 12; i++)
        {
            thing.transform.localScale += (value * 10);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            thing.transform.localScale -= (value * 2);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Swells to 120%, shrinks 12 steps of 10% to zero and deactivates, then restores the scale so
    /// a later popInAnimation has the right target size.
    /// </summary>
    IEnumerator popOutAnimation(GameObject thing, float wait)
    {
        yield return new WaitForSeconds(wait);
        Vector3 value = thing.transform.localScale / 100;
        Vector3 defaultScale = thing.transform.localScale;
        for (int i = 0; i < 10; i++)
        {
            thing.transform.localScale += (value * 2);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 12; i++)
        {
            thing.transform.localScale -= (value * 10);
            yield return new WaitForSeconds(0.01f);
        }
        thing.SetActive(false);
        thing.transform.localScale = defaultScale;
    }

    /// <summary>
    /// Four flashes of 0.1 s each, after which the color read at the start is back.
    /// </summary>
    IEnumerator blinkColor(GameObject thing, Color color, float wait)
    {
        yield return new WaitForSeconds(wait);
        Color defaultColor = thing.GetComponent<Image>().color;
        for (int i = 0; i < 4; i++)
        {
            thing.GetComponent<Image>().color = color;
            yield return new WaitForSeconds(0.05f);
            thing.GetComponent<Image>().color = defaultColor;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Grows by 20%, holds for waitBetween, then shrinks back by the same steps.
    /// </summary>
    IEnumerator IdleBounceAnimation(GameObject thing, float wait, float waitBetween)
    {
        yield return new WaitForSeconds(wait);

        Vector3 value = thing.transform.localScale / 100;
        Vector3 defaultScale = thing.transform.localScale;
        for (int i = 0; i < 10; i++)
        {
            thing.transform.localScale += (value * 2);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(waitBetween);
        for (int i = 0; i < 10; i++)
        {
            thing.transform.localScale -= (value * 2);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Alpha rises in 0.05 steps starting at 0.05, one step every 0.01 s.
    /// </summary>
    IEnumerator FadeIn (Image image, float wait)
    {
        yield return new WaitForSeconds(wait);
        for (float i = 0.05f; i <= 1; i += 0.05f)
        {
            Color c = image.color;
            c.a = i;
            image.color = c;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Alpha falls from 1 in 0.05 steps, one step every 0.01 s.
    /// </summary>
    IEnumerator FadeOut(Image image, float wait)
    {
        yield return new WaitForSeconds(wait);
        for (float i = 1f; i > -0.05f; i -= 0.05f)
        {
            Color c = image.color;
            c.a = i;
            image.color = c;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Runs before Start, so the saved level is known when Start reads levels[currentLevelType];
    /// the inspector value is the default.
    /// </summary>
    void Awake()
    {
        currentLevelType = PlayerPrefs.GetInt("currentLevelType", currentLevelType);
    }

    /// <summary>
    /// The main menu leaves to the left while the game container, placed 2000 units to the right,
    /// slides in from the right with a 50-unit overshoot and ends at x = 0.
    /// </summary>
    public void loadAwake()
    {
        StartCoroutine(SlideOutAnimation(mainMenu, 0, 2000, 20, 50, "left"));
        masterContainer.transform.localPosition = new Vector3(2000, 0, 0);
        masterContainer.SetActive(true);
        loadScreenAnimation("right");
    }

    void Start()
    {
        // Moves the highscore label 600 units left, so the 600-unit slide in from the left returns
        // it to where it was placed.
        RectTransform thing = highscoreText.GetComponent<RectTransform>();
        thing.localPosition = thing.localPosition - new Vector3(600, 0);
        StartCoroutine(FadeIn(calorateLogo, 0));
        StartCoroutine(popInAnimation(playButton, 1));
        StartCoroutine(SlideInAnimation(highscoreText, 1, 600, 30, 20, "left"));

        caloriesGuessed = 0;
        score = 0;

        stars = 1;

        junkMaxText.GetComponent<Text>().text = "ALL";
        healthyMaxText.GetComponent<Text>().text = levels[currentLevelType].levelDescription;

        spawnHealthy();
        spawnJunk();

        // Loaded after the first foods spawn; the saved best is 0 on the first run.
        highscore = PlayerPrefs.GetInt("highscore", 0);

        scoreText.GetComponent<Text>().text = "Correct: " + guessed + " / " + needToGuess;
        triesText.GetComponent<Text>().text = "Tries: " + (triesAvailable - tries);
        junkLeftToGuessText.GetComponent<Text>().text = caloriesGuessed + " / " + caloriesNeeded;
        currentLevelText.GetComponent<Text>().text = levels[currentLevelType].levelDescription;

        highscoreText.GetComponent<Text>().text = highscore.ToString();

    }
	
	void Update ()
    {
		// Escape quits from the main menu; anywhere else it slides the game screen out to the
		// right and brings the menu in from the left.
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            //back to menu
            if(mainMenu.activeInHierarchy)
            {
                Application.Quit();
            }
            else
            {
                clearScreen("right");
                slideInMenu();
            }
        }
	}
}
