/*
 * Keeps a single GameManager alive across scene loads and reloads the active scene one second
 * after sceneLoad is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    private Scene currentScene;
    public void sceneLoad()
    {
        currentScene = SceneManager.GetActiveScene();
        // The scene is captured at call time, so the same scene reloads by name after the wait.
        StartCoroutine(loadScene(currentScene, 1f));
    }

    IEnumerator loadScene(Scene scene, float wait)
    {
        yield return new WaitForSeconds(wait);
        SceneManager.LoadScene(scene.name);
    }

    void Awake()
    {
        // The first instance becomes the shared one; any later copy in a reloaded scene destroys
        // its own object.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }
}
