/*
 * Stores the name, weight and calories of one food item and provides two scale animations.
 * popOutAnimation grows a given object a little and shrinks it away, then starts popInAnimation on
 * this object, which overshoots to full size and settles. The level manager is found by tag at
 * start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodScript : MonoBehaviour
{
    public string foodName;
    public float grams;
    public float calories;
    public LevelManagerScript levelManager;
    private bool isRunning;

    IEnumerator popOutAnimation(GameObject thing, float wait)
    {
        yield return new WaitForSeconds(wait);
        Vector3 add = new Vector3(0.01f, 0.01f, 0.01f);
        // Ten steps of +0.02 then twelve of -0.1 change the scale by a net -1.0, so an object at
        // scale 1 peaks at 1.2 and ends at zero.
        for (int i = 0; i<10; i++)
        {
            thing.transform.localScale += add * 2;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 12; i++)
        {
            thing.transform.localScale -= add * 10;
            yield return new WaitForSeconds(0.01f);
        }
        StartCoroutine(popInAnimation(0));

    }

    IEnumerator popInAnimation(float wait)
    {
        yield return new WaitForSeconds(wait);
        transform.localScale = new Vector3(0, 0, 0);
        Vector3 add = new Vector3(0.01f, 0.01f, 0.01f);
        // Six steps of +0.2 from zero reach 1.2, then five steps of -0.04 settle back at 1.0.
        for (int i = 0; i < 6; i++)
        {
            transform.localScale += add * 20;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 5; i++)
        {
            transform.localScale -= add * 4;
            yield return new WaitForSeconds(0.01f);
        }
        // Sets the exact final scale so accumulated float steps leave no drift.
        transform.localScale = new Vector3(1,1,1);
    }
    // Start is called before the first frame update
    void Start()
    {
        isRunning = false;
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
