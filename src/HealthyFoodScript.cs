/*
 * Holds the running calorie total, grams and item count of one healthy container.
 */
using UnityEngine;


public class HealthyFoodScript : MonoBehaviour
{
    public float calories;
    public float grams;
    public int items;
 
}
