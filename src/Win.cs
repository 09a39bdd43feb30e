/*
 * Runs the end-of-game screen. Start records completion, resets coins and lives, and after two
 * seconds displayStats turns per-section coins and lives into a percentage and a row of up to five
 * stars. displayStats then sets finishedAnim, which lets a tap or the G key start the end ad when
 * online or load the menu when offline. Every ad result, including a five-second timeout, loads
 * the Menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Win : MonoBehaviour
{
    public GameObject starActive;
    public GameObject starInactive;
    public Transform iceSection;
    public Transform townSection;
    public Transform forestSection;
    public Text icePercetange;
    public Text townPercetange;
    public Text forestPercetange;
    /// <summary>
    /// Parallel to the parents list in displayStats: index 0 is ice, 1 is town, 2 is forest.
    /// </summary>
    List<Text> percentageList;

    private string IOSGameId = "YOUR_IOS_GAME_ID";
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    private bool finishedAnim;
    private float adWaitTime = 5;


    // Start is called before the first frame update
    void Start()
    {
        Advertisement.Initialize(androidGameId);

        percentageList = new List<Text>()
        {
            icePercetange,
            townPercetange,
            forestPercetange
        };

        // Coins and lives are reset here, while the per-section keys displayStats reads are left
        // as they are.
        PlayerPrefs.SetInt("completed", 1);
        PlayerPrefs.SetInt("coins", 0);
        PlayerPrefs.SetInt("lives", 5);
        StartCoroutine(PauseTime());
    }
    IEnumerator PauseTime()
    {
        yield return new WaitForSeconds(2);
        displayStats();
    }

    void Update()
    {
        // && binds tighter than ||, so either a touch that has just begun or the G key qualifies.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetKeyDown(KeyCode.G))
        {
            if (finishedAnim)
            {
                // Cleared before anything else happens, so later taps cannot start the ad or load
                // the scene a second time.
                finishedAnim = false;
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    StartCoroutine(ShowAdWhenReady());
                }
                else
                {
                    SceneManager.LoadScene("Menu");
                }

            }
        }
    }

    public void displayStats()
    {
        List<Transform> parents = new List<Transform>()
        {
            iceSection,
            townSection,
            forestSection
        };

        // Each score is coins × 0.925 + lives × 7, rounded to a whole number through "F0" text;
        // e.g. 40 coins and 3 lives give 37 + 21 = 58.
        List<float> section_scores = new List<float>()
        {
            float.Parse((PlayerPrefs.GetInt("iceCoins") * 0.925f + PlayerPrefs.GetInt("iceLives") * 7).ToString("F0"), CultureInfo.InvariantCulture.NumberFormat),
            float.Parse((PlayerPrefs.GetInt("townCoins") * 0.925f + PlayerPrefs.GetInt("townLives") * 7).ToString("F0"), CultureInfo.InvariantCulture.NumberFormat),
            float.Parse((PlayerPrefs.GetInt("forestCoins") * 0.925f + PlayerPrefs.GetInt("forestLives") * 7).ToString("F0"), CultureInfo.InvariantCulture.NumberFormat)
        };

        for (int j = 0; j < parents.Count; j++)
        {
            // Twenty points per star: 58 floors to 2 active stars; 100 or more would mark all
            // five.
            double activeStars = Math.Floor(section_scores[j] / 20);
            percentageList[j].text = section_scores[j] + "%";
            for (int i = 0; i < 5; i++)
            {
                Vector3 position = new Vector3(-80 + 50 * i, 0f, -3.227374f);
                // Star i is active when i < activeStars; with 2, stars 0 and 1 are active and 2 to
                // 4 are inactive.
                GameObject prefabWithImage = (i > activeStars - 1) ? starInactive : starActive;
                GameObject obj = Instantiate(prefabWithImage, position, Quaternion.identity);
                // Passing false keeps the computed coordinates as local positions under the
                // section, so x runs -80, -30, 20, 70, 120.
                obj.transform.SetParent(parents[j], false);

            }
        }

        // The result children are shown only once the stars exist, and then input is unlocked.
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
        finishedAnim = true;

    }

    IEnumerator ShowAdWhenReady()
    {
        float waited = 0;
        while (!Advertisement.IsReady())
        {
            if (waited >= adWaitTime)
            {
                AdCallbackhandler(ShowResult.Failed);
                yield break;
            }
            waited += Time.deltaTime;
            yield return null;
        }

        Advertisement.Show("endVideo", new ShowOptions() { resultCallback = AdCallbackhandler });

    }
    /// <summary>
    /// The outcome does not matter here: every branch loads the menu.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                SceneManager.LoadScene("Menu");
                break;
            case ShowResult.Skipped:
                SceneManager.LoadScene("Menu");
                break;
            case ShowResult.Failed:
                SceneManager.LoadScene("Menu");
                break;
        }
    }
}
