using UnityEngine;

/// <summary>
/// Unity calls the OnMouse handlers only while this object has a collider.
/// </summary>
public class SwipeScript : MonoBehaviour
{
    Vector2 fingerDownPosition;
    Vector2 fingerUpPosition;
    Vector2 lastFingerDownPosition;
    float minDistanceForSwipe = 20f;
    public LevelManagerScript levelManager;
    int value;
    float downTimer;

    // Start is called before the first frame update
    void Start()
    {
        // Throws at startup if no object carries the LevelManager tag.
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManagerScript>();
    }

    private void OnMouseDown()
    {
        // initialize the fingerpositions
        fingerUpPosition = Input.mousePosition;
        // Both start at the press point, so the value starts at 0.
        fingerDownPosition = Input.mousePosition;
        // spawn the text prefab
        levelManager.addedText = Instantiate(levelManager.addTextPrefab, gameObject.transform.parent);
    }

    void OnMouseDrag()
    {
        // fingerDownPosition works like mouse position.
        fingerDownPosition = Input.mousePosition;
        DragValue();
    }

    void OnMouseUp()
    {
        // Recomputed from the last drag position so the applied amount is the one last shown.
        DragValue();
        // delete text prefab
        Destroy(levelManager.addedText, 0);
        // add or remove grams from player
        levelManager.changeGrams(value);
    }

    // Records the difference between start and end of drag.
    // Records the value of the drag.
    void DragValue()
    {
        // calculate value
        // current position (down) - origin position (up) = positive value going up
        // * 0.8 slows down value change speed
        value = Mathf.RoundToInt((fingerUpPosition.y - fingerDownPosition.y) *0.8f);
        // make positive to negative
        value = value * -1;
        // if value goes beyond our liking, snap it to the limit
        if (value <= -levelManager.healthyGrams)
        {
            // Only removals are clamped: with healthyGrams 50, a 100 px downward drag gives -80,
            // snapped to -50.
            value = -levelManager.healthyGrams;
        }
        // if grams will remove,
        if (value < 0)
        {
            // color the added text red
            levelManager.addedText.GetComponent<UnityEngine.UI.Text>().color = UnityEngine.Color.red;
            // add value to the addedText and add g to it for notification
            levelManager.addedText.GetComponent<UnityEngine.UI.Text>().text = value + " g";
        }
        // else if grams will add,
        else if (value >= 0)
        { 
            // give the added text the color of the text prefab
            levelManager.addedText.GetComponent<UnityEngine.UI.Text>().color = levelManager.addTextPrefab.GetComponent<UnityEngine.UI.Text>().color;
            // add value to the addedText and add + and g to it for notification
            levelManager.addedText.GetComponent<UnityEngine.UI.Text>().text = "+" + value + " g";
        }
    }
}
