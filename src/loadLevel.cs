/*
 * Ends a level when the player enters this trigger while not dead: it fades out and loads the next
 * scene. When the next scene is Win and the current scene is one of three named levels, the
 * running coins and lives are first copied into per-area keys and saved. Leaving the Tutorial
 * resets coins to 0. With levelSplit set, a random roll picks between levelToSplit and
 * levelToLoad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class loadLevel : MonoBehaviour
{

     public string levelToLoad;
     public bool levelSplit;
     public string levelToSplit;
     public int splitLevelChance;
     public int SplitDenominator;
     public Player player;
     public GameObject splashScreen;
    private Fading fading;

    private void Start()
    {
        fading = splashScreen.GetComponent<Fading>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // The entering collider is matched by object name, and a dead player cannot finish a
        // level.
        if(collision.name == "Player" && !player.dead)
        {
            StartCoroutine(loadNextLevel());
        }
    }

    IEnumerator loadNextLevel()
    {
        if (levelToLoad == "Win")
        {
            if (SceneManager.GetActiveScene().name == "levelFive")
            {
                PlayerPrefs.SetInt("iceCoins", PlayerPrefs.GetInt("coins"));
                PlayerPrefs.SetInt("iceLives", PlayerPrefs.GetInt("lives"));
            }else if (SceneManager.GetActiveScene().name == "levelSix")
            {
                PlayerPrefs.SetInt("townCoins", PlayerPrefs.GetInt("coins"));
                PlayerPrefs.SetInt("townLives", PlayerPrefs.GetInt("lives"));
            }
            else if (SceneManager.GetActiveScene().name == "levelSeven")
            {
                PlayerPrefs.SetInt("forestCoins", PlayerPrefs.GetInt("coins"));
                PlayerPrefs.SetInt("forestLives", PlayerPrefs.GetInt("lives"));
            }

            // Save writes these values to disk straight away.
            PlayerPrefs.Save();
        }

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            PlayerPrefs.SetInt("coins", 0);
        }


        if (levelSplit == false)
        {
            float fadeTime = fading.beginFade(1);
            yield return new WaitForSeconds(fadeTime);
            SceneManager.LoadScene(levelToLoad);
        }
        else
        {
            // Integer Random.Range excludes its upper bound, so the roll runs from 1 to
            // SplitDenominator. With splitLevelChance 1 and SplitDenominator 4, only a roll of 1
            // sends the player to levelToSplit, a 1 in 4 chance.
            int dice = UnityEngine.Random.Range(1, SplitDenominator + 1);
            if (dice <= splitLevelChance)
            {
                float fadeTime = fading.beginFade(1);
                yield return new WaitForSeconds(fadeTime);
                SceneManager.LoadScene(levelToSplit);
            }
            else
            {
                float fadeTime = fading.beginFade(1);
                yield return new WaitForSeconds(fadeTime);
                SceneManager.LoadScene(levelToLoad);
            }
        }

    }

}
