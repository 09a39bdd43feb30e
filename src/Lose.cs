/*
 * Runs the game over scene. A touch or G press fades out, then goes straight to the Menu when
 * there is no network, or otherwise waits up to adWaitTime seconds for a video ad to be ready,
 * shows it, and loads the Menu from the ad callback whatever the result; a wait that ends with no
 * ad counts as failed. Start initializes the Advertisements service so that the readiness loop can
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Advertisements;

public class Lose : MonoBehaviour
{
    public GameObject fadingObject;
    private Fading fading;

    private string IOSGameId = "YOUR_IOS_GAME_ID";
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    private float adWaitTime = 5;

    void Start()
    {
        fading = fadingObject.GetComponent<Fading>();
        Advertisement.Initialize(androidGameId);
    }

    // Update is called once per frame
    void Update()
    {
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetKeyDown(KeyCode.G))
        {
            StartCoroutine(loadNextLevel());
            enabled = false;
        }
    }

    IEnumerator loadNextLevel()
    {
        float fadeTime = fading.beginFade(1);

        yield return new WaitForSeconds(fadeTime);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SceneManager.LoadScene("Menu");
        }
        else
        {
            StartCoroutine(ShowAdWhenReady());
        }
    }

    IEnumerator ShowAdWhenReady()
    {
        // Yields one frame per check until Advertisement.IsReady reports an ad available, or
        // handles the ad as failed after adWaitTime seconds.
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
        // The callback runs when the ad ends, so the scene change is left to it.
        ShowOptions options = new ShowOptions { resultCallback = AdCallbackhandler };
        Advertisement.Show("video", options);
    }

    void AdCallbackhandler(ShowResult result)
    {
        // All three results lead to the Menu scene; the printed text only records which one
        // happened.
        switch (result)
        {
            case ShowResult.Finished:
                print("finished");
                SceneManager.LoadScene("Menu");
                break;
            case ShowResult.Skipped:
                print("skipped");
                SceneManager.LoadScene("Menu");
                break;
            case ShowResult.Failed:
                print("failed");
                SceneManager.LoadScene("Menu");
                break;
        }
    }


}
