/*
 * Plays a logo fade and then loads the next scene by name. Start launches three coroutines at
 * once, and their delays all count from that moment, so they run in order: fade in after 1 s, fade
 * out after 3 s, scene load after 4 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class alteVoLogo : MonoBehaviour
{
    IEnumerator FadeIn(Image image, float wait)
    {
        yield return new WaitForSeconds(wait);
        // Raises alpha in 0.05 steps, twenty steps with at least 0.01 s each.
        for (float i = 0.05f; i <= 1; i += 0.05f)
        {
            Color c = image.color;
            c.a = i;
            image.color = c;
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator FadeOut(Image image, float wait)
    {
        yield return new WaitForSeconds(wait);
        // The lower bound below zero lets the loop reach an alpha near zero despite float rounding
        // in the steps.
        for (float i = 1f; i > -0.05f; i -= 0.05f)
        {
            Color c = image.color;
            c.a = i;
            image.color = c;
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator loadScene(string scene, float wait)
    {
        yield return new WaitForSeconds(wait);
        SceneManager.LoadScene(scene);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(FadeIn(GetComponent<Image>(), 1f));
        StartCoroutine(FadeOut(GetComponent<Image>(), 3f));
        StartCoroutine(loadScene("SizeComparing", 4f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
