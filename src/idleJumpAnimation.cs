/*
 * Makes a UI element hop up and back every three seconds, starting one second after Start; hops
 * are skipped while the object is inactive, and disable deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class idleJumpAnimation : MonoBehaviour
{
    IEnumerator IdleJumpAnimation()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Steps grow by 3 per iteration (0, 3, … 27), rising 135 units in total; the second loop
        // subtracts the same amounts to land back at the start.
        for (int i = 0; i < 10; i++)
        {
            rect.localPosition += new Vector3(0, i*3);
            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < 10; i++)
        {
            rect.localPosition -= new Vector3(0, i*3);

            yield return new WaitForSeconds(0.01f);
        }
    }

    private void idleJump()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine(IdleJumpAnimation());

    }
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("idleJump", 1, 3);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void disable()
    {
        gameObject.SetActive(false);
    }
}
