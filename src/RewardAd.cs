/*
 * Offers a rewarded video for an extra life and restores the game according to the outcome.
 * secondChance checks connectivity, pauses music and starts a coroutine that waits up to five
 * seconds for an ad to be ready. Both a timeout and the ad's own result go to AdCallbackhandler. A
 * finished ad leads to adFinished, which grants a life and respawns the player; a skipped or
 * failed ad leads to tryAgain, which resets the prompt. Music resumes only when the "music"
 * preference is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardAd : MonoBehaviour
{

    public AudioSource musicPlayer;
    public Player player;
    public Text UIText;

    bool testing = true;
    private string IOSGameId = "YOUR_IOS_GAME_ID";
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    /// <summary>
    /// Seconds ShowAdWhenReady keeps polling before it gives up and reports ShowResult.Failed.
    /// </summary>
    private float adWaitTime = 5;

    public void Start()
    {
        // Only androidGameId is passed to Initialize here, whatever the platform.
        Advertisement.Initialize(androidGameId);
    }

    public void secondChance()
    {
        UIText.text = "Loading video...\nplease wait.";
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Stopping earlier coroutines makes a repeated tap restart the wait instead of running
            // two pollers that could each show an ad.
            StopAllCoroutines();
            StartCoroutine(ShowAdWhenReady());

            musicPlayer.Pause();
        }
        else
        {
            UIText.text = "No connection";
        }
    }

    /// <summary>
    /// Declines the second chance: clears disableMovment, resumes music if enabled, then hands
    /// control to player.gameOver.
    /// </summary>
    public void GameOver()
    {
        player.disableMovment = false;
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicPlayer.Play();
        }

        player.gameOver();

    }

    IEnumerator ShowAdWhenReady()
    {
        float waited = 0;
        // Advances one frame per pass and adds Time.deltaTime; at 60 fps the five-second limit is
        // reached after roughly 300 frames.
        while (!Advertisement.IsReady())
        {
            if (waited >= adWaitTime)
            {
                AdCallbackhandler(ShowResult.Failed);
                yield break;
            }
            waited += Time.deltaTime;
            yield return null;
            // This runs on the frame after the yield, so it logs once for each frame the loop
            // waits.
            print("ad not ready, returning null");
        }

        Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = AdCallbackhandler });
    }

    /// <summary>
    /// Receives both real ad results and the synthetic Failed from a timeout; Skipped and Failed
    /// are handled the same way.
    /// </summary>
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                adFinished();
                break;
            case ShowResult.Skipped:
                tryAgain();
                break;
            case ShowResult.Failed:
                tryAgain();
                break;
        }
    }

    /// <summary>
    /// Leaves the reward panel open with the original prompt, so the player can tap again or
    /// decline.
    /// </summary>
    public void tryAgain()
    {
        UIText.text = "Watch a short video\nfor an extra life ?";
        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicPlayer.Play();
        }
    }

    public void adFinished()
    {

        // The prompt text is reset here as well, so the panel reads correctly the next time it is
        // shown.
        UIText.text = "Watch a short video\nfor an extra life ?";
        player.disableMovment = false;
        player.rewardAdUI.SetActive(false);


        if (PlayerPrefs.GetInt("music") == 1)
        {
            musicPlayer.Play();
        }
        // The life is added before RespawnPlayer runs, so the respawn already sees the new count.
        Lives.addLives(1);
        player.RespawnPlayer();
    }


}
