/*
 * Forwards a click on this object to the level manager's calorie check, locating that manager by
 * its tag at start.
 */
using UnityEngine;

public class CheckButtonScript : MonoBehaviour
{
    public LevelManagerScript levelManager;

    private void OnMouseUpAsButton()
    {
        levelManager.checkCalories();
    }

    void Start()
    {
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManagerScript>();
    }

    void Update()
    {
        
    }
}
