/*
 * Starts a new run from the main menu. Start stores startingLives as both the starting and the
 * current lives and sets the coins key. A touch or G press made while no UI element is selected
 * fades out and loads either the tutorial or the first level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Menu : MonoBehaviour
{
    public string loadTutorial;
    public string loadfirstLevel;
    public int startingLives;
    public bool musicOn;
    public bool sfxOn;
    public GameObject fadingObject;
    private Fading fading;
    private bool clickedButton = false;

    void Start()
    {
        PlayerPrefs.SetInt("startingLives", (startingLives));
        PlayerPrefs.SetInt("lives", (startingLives));
        PlayerPrefs.SetInt("coins", 0);
        fading = fadingObject.GetComponent<Fading>();
    }

    // Update is called once per frame
    void Update()
    {

        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)  || Input.GetKeyDown(KeyCode.G))
        {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
            {
                StartCoroutine(loadNextLevel());
            }
        }
    }

    IEnumerator loadNextLevel()
    {
        float fadeTime = fading.beginFade(1);
        yield return new WaitForSeconds(fadeTime);
        // A completed value of 1 goes straight to loadfirstLevel; anyone else, including a
        // first-time player whose unset key reads 0, gets the tutorial.
        string level = (PlayerPrefs.GetInt("completed") == 1) ? loadfirstLevel : loadTutorial;
        SceneManager.LoadScene(level);
    }
}
