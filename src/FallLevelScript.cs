/*
 * Runs a falling-tile level in which each tile pairs a random junk food with a healthy container
 * below a shared parent. FixedUpdate spawns tiles at the top, moves every tile down and removes
 * those far below. When the tracked active tile drops past a line, checkCalories judges it and
 * advances to the next sibling tile. checkHealthyContainer is called from outside to feed healthy
 * calories into the active tile and to grow the calorie bar. The bar shrinks steadily through the
 * shared barDelta field, which FixedUpdate copies to the bar each step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FallLevelScript : MonoBehaviour
{
    public GameObject ScoreText;
    public GameObject MasterContainer;
    public GameObject tilePrefab;
    public GameObject activeTile;
    public GameObject nextTile;
    public GameObject spawnedTile;
    public GameObject caloriesTextPrefab;
    public Text generalCaloriesText;
    public RectTransform caloriesBar;
    public GameObject junkContainer;
    public GameObject healthyContainer;
    public GameObject inventoryContainer;
    public GameObject nextSpawn;
    public GameObject previousSpawn;
    public GameObject activeHealthyContainer;
    public GameObject nextHealthyContainer;
    public GameObject[] junkList;
    public GameObject[] healthyList;
    public Vector2 barDelta;
    public float padding;
    public float speed;
    public float score;

    private void moveItem(Transform item)
    {
        // Moves the tile down by speed per second; called from FixedUpdate, where Time.deltaTime
        // is the fixed step.
        item.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, Time.deltaTime * speed);
    }

    /// <summary>
    /// Shrinks the bar at the same rate the tiles fall, stopping once the height is no longer
    /// positive, so it may end one step below zero.
    /// </summary>
    private void barDecrease(RectTransform item)
    {
        if(barDelta.y > 0)
        {
            float delta = Time.deltaTime * speed;
            barDelta -= new Vector2(0,delta);
        }
    }

    /// <summary>
    /// Flashes the tile's background red five times, 0.1 s per colour, about one second in total,
    /// and ends on the given colour; the tile itself stays until FixedUpdate removes it.
    /// </summary>
    IEnumerator blinkDestroy(GameObject tile, Color color)
    {
        for(int i = 0; i < 5; i++)
        {
            tile.transform.GetChild(0).GetComponent<Image>().color = Color.red;
            yield return new WaitForSeconds(0.1f);
            tile.transform.GetChild(0).GetComponent<Image>().color = color;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Spreads the bar increase over equal steps 0.01 s apart; for example, add 125 over 50 frames
    /// grows barDelta.y by 2.5 per step.
    /// </summary>
    IEnumerator caloriesBarFillAnimation(RectTransform bar, float add, int frames)
    {
        for(int i = 0; i < frames; i ++)
        {
            barDelta += new Vector2(0, add / frames);
            yield return new WaitForSeconds(0.01f);
        }
    }

    private void createJunk()
    {
        // A new tile is spawned only once the last spawned one has fallen to y 500 or lower, which
        // keeps tiles 500 units apart when they enter at y 1000.
        RectTransform rect = spawnedTile.GetComponent<RectTransform>();
        if(rect.anchoredPosition.y <= 500)
        {
            spawnedTile = Instantiate(tilePrefab, MasterContainer.transform);
            rect = spawnedTile.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector3(0, 1000, 0);
            // The junk prefab goes into the tile's first child, which is where checkCalories and
            // checkHealthyContainer look for its FoodScript.
            GameObject junk = Instantiate(junkList[UnityEngine.Random.Range(0, junkList.Length)], spawnedTile.transform.GetChild(0).transform);
            GameObject text = Instantiate(caloriesTextPrefab, junk.transform);
            text.GetComponent<Text>().text = junk.GetComponent<FoodScript>().calories + " kcal";
        }
    }

    public void createHealthy()
    {
        GameObject healthy = Instantiate(healthyList[UnityEngine.Random.Range(0, healthyList.Length)], inventoryContainer.transform);
        GameObject text = Instantiate(caloriesTextPrefab, healthy.transform);
        text.GetComponent<Text>().text = healthy.GetComponent<FoodScript>().calories + " kcal";
    }

    public void checkHealthyContainer(float healthyCalories)
    {
        // Child 0 of a tile holds the junk food and child 1 holds the healthy container, whose
        // first child carries the running totals.
        activeHealthyContainer = activeTile.transform.GetChild(1).gameObject;
        FoodScript food = activeTile.transform.GetChild(0).GetChild(0).GetComponent<FoodScript>();
        HealthyFoodScript healthy = activeHealthyContainer.transform.GetChild(0).GetComponent<HealthyFoodScript>();

        if(healthy.calories + healthyCalories >= food.calories)
        {
            StartCoroutine(blinkDestroy(activeTile, Color.green));
            // Computed from the container's total before this call's calories are added, then
            // carried into the next tile's container.
            float extrajunk = healthy.calories - food.calories;
            int index = activeTile.transform.GetSiblingIndex();
            // Needs a later sibling tile to exist, because GetChild is given an index one past the
            // current tile.
            activeTile = MasterContainer.transform.GetChild(index + 1).gameObject;
            activeHealthyContainer = activeTile.transform.GetChild(1).gameObject;
            food = activeTile.transform.GetChild(0).GetChild(0).GetComponent<FoodScript>();
            healthy = activeHealthyContainer.transform.GetChild(0).GetComponent<HealthyFoodScript>();
            healthy.calories += extrajunk;
        }
        // Equals 500 * healthyCalories / food.calories; for example, 100 kcal against a 400 kcal
        // food adds 125 to the bar.
        StartCoroutine(caloriesBarFillAnimation(caloriesBar, 500 / (food.calories / healthyCalories), 50));
        healthy.calories += healthyCalories;
        generalCaloriesText.text = healthy.calories + " kcal";

        healthy.items += 1;
        // After the fifth item the tile's background is set to green.
        if (healthy.items > 4)
        {
            activeTile.transform.GetChild(0).GetComponent<Image>().color = Color.green;
            activeHealthyContainer = activeTile.transform.GetChild(1).gameObject;
            food = activeTile.transform.GetChild(0).GetChild(0).GetComponent<FoodScript>();
            healthy = activeHealthyContainer.transform.GetChild(0).GetComponent<HealthyFoodScript>();
        }

    }

    private void nextContainer()
    {
        int index = activeTile.transform.GetSiblingIndex();
        activeTile = MasterContainer.transform.GetChild(index + 1).gameObject;
    }

    private void checkCalories()
    {
        // Judges the tile that crossed the line, then moves on to the next one.
        activeHealthyContainer = activeTile.transform.GetChild(1).gameObject;
        FoodScript food = activeTile.transform.GetChild(0).GetChild(0).GetComponent<FoodScript>();
        HealthyFoodScript healthy = activeHealthyContainer.transform.GetChild(0).GetComponent<HealthyFoodScript>();


        // Ratio-based gap between the two totals; food 500 and healthy 460 give 1 - 460/500 =
        // 0.08, which counts as a match.
        float percentage = 1 - (Mathf.Min(food.calories, healthy.calories) / Mathf.Max(food.calories, healthy.calories));        
        if(percentage < 0.1)
        {
            StartCoroutine(blinkDestroy(activeTile, Color.green));
        } else
        {
            // A gap of exactly 0.1 satisfies neither test, so that tile gets no blink.
            if (percentage > 0.1)
            {
                
                StartCoroutine(blinkDestroy(activeTile, Color.red));
            }
        }
        // The next tile becomes active whatever the result, so each tile is judged once.
        nextContainer();
    }

    void count(GameObject text, float before, float after)
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        // activeTile must already be set before Start, since the container lookup reads its second
        // child.
        barDelta = new Vector2(200, 1520);
        activeHealthyContainer = activeTile.transform.GetChild(1).gameObject;
    }


    void FixedUpdate()
    {
        createJunk();
        // Destroy takes effect at the end of the frame, so removing children inside this loop does
        // not disturb the iteration.
        foreach (Transform item in MasterContainer.transform)
        {
            moveItem(item);
            if (item.GetComponent<RectTransform>().anchoredPosition.y < -1520)
            {
                Destroy(item.gameObject);
            }
        }

        // Checked every step, but checkCalories moves activeTile on, so the same tile is not
        // judged again.
        if(activeTile.GetComponent<RectTransform>().anchoredPosition.y < -1020)
        {
            checkCalories();
        }

        barDecrease(caloriesBar);
        caloriesBar.sizeDelta = barDelta;
    }

    void Update()
    {
        // Escape quits the application from this level.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
