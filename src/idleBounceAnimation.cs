/*
 * Makes the object pulse in size every three seconds, starting three seconds after Start. Each
 * pulse grows the scale to 120 percent in ten steps, shrinks back in ten more, and then restores
 * the captured scale. Pulses are skipped while the object is inactive in the hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class idleBounceAnimation : MonoBehaviour
{

    IEnumerator IdleBounceAnimation()
    {
        Vector3 add = transform.localScale / 100;
        Vector3 defaultScale = transform.localScale;
        for(int i = 0; i < 10; i++)
        {
            transform.localScale += add * 2;
            yield return new WaitForSeconds(0.01f);
        }       
        
        for (int i = 0; i < 10; i++)
        {
            transform.localScale -= add * 2;
            yield return new WaitForSeconds(0.01f);
        }
        // Restores the captured scale exactly, so repeated pulses cannot drift.
        transform.localScale = defaultScale;
    }

    private void idleBounce()
    {
        if(!gameObject.activeInHierarchy)
        {
            return ;
        }
        StartCoroutine(IdleBounceAnimation());

    }
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("idleBounce", 3, 3);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
