/*
 * Shows the stored lives count as up to nine icons, and provides static helpers that change the
 * count in PlayerPrefs. Start builds all nine icons once and hides those past the count. Update
 * compares the stored count with the last one shown and, on any change, enables exactly the first
 * that many icons.
 */
using UnityEngine.UI;
using UnityEngine;

public class Lives : MonoBehaviour
{

    public GameObject livesIcon;
    int displayedLives;
    GameObject[] iconList = new GameObject[9];

    void Start()
    {

        int lives = PlayerPrefs.GetInt("lives");
       
        for (int i = 0; i < iconList.Length; i++)
        {
            // Icons sit 30 units apart starting at 15, so icon 3 is at x 105. SetParent with false
            // keeps these as local values under this object.
            Vector3 iconPosAnchored = new Vector3((15 + 30 * i), 0, -3.227374f);
            GameObject lifeAdded = Instantiate(livesIcon, iconPosAnchored, Quaternion.identity);
            lifeAdded.transform.SetParent(this.transform, false);
            iconList[i] = lifeAdded;

            if (i >= lives)
            {
                lifeAdded.SetActive(false);
            }
        }

        displayedLives = lives;
    }
   
    void Update()
    {
        if (displayedLives != PlayerPrefs.GetInt("lives"))
        {
            for (int i = 0; i < iconList.Length; i++)
            {
                if (i < PlayerPrefs.GetInt("lives"))
                {
                    iconList[i].SetActive(true);
                }
                else
                {
                    iconList[i].SetActive(false);
                }
            }
            displayedLives = PlayerPrefs.GetInt("lives");
        }
    }

    public static void addLives(int livesToAdd)
    {
        int lives = PlayerPrefs.GetInt("lives");             

        // No life is added while the count is exactly 9.
        if (lives != 9)
        {
            PlayerPrefs.SetInt("lives", (lives + livesToAdd));
        }
    }

    public static void loseLives(int livesToLose)
    {
        int lives = PlayerPrefs.GetInt("lives");

        // Nothing is taken while the count is already 0.
        if (lives != 0)
        {
            PlayerPrefs.SetInt("lives", (lives - livesToLose));
        }
    }

    public static void setLives(int livesToSet)
    {
        PlayerPrefs.SetInt("lives", livesToSet);
    }


}
