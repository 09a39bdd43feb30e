/*
 * Displays the "coins" preference as text and offers static helpers that change that stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    private Text scoreText;

    private void Start()
    {
        scoreText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {

        // The value is read again every frame, so changes made through the static helpers appear
        // on the next frame.
        int score = PlayerPrefs.GetInt("coins");

        scoreText.text = score.ToString();
    }

    public static void addPoints(int pointsToAdd)
    {
        int score = PlayerPrefs.GetInt("coins");
        PlayerPrefs.SetInt("coins", score + pointsToAdd);
    }

    /// <summary>
    /// Subtracts the argument from the stored value, e.g. 30 stored and setPoints(10) leaves 20.
    /// </summary>
    public static void setPoints(int pointsToSet)
    {
        int score = PlayerPrefs.GetInt("coins");
        PlayerPrefs.SetInt("coins", score - pointsToSet);
    }
}
