/*
 * Keeps the music on or off as the stored music preference says, and lets a button toggle it.
 * Start applies the saved value to the button sprite and the AudioSource, and updateMusic flips
 * the value, swaps the sprite and saves at once.
 */
using UnityEngine.UI;
using UnityEngine;


public class Music : MonoBehaviour
{

    public Sprite musicOnImage;
     public Sprite musicOffImage;
    public AudioSource musicPlayer;

    void Start()
    {
        // An unset preference reads 0, so music starts off until it is toggled.
        if(PlayerPrefs.GetInt("music") == 1)
        {
            GetComponent<Image>().sprite = musicOnImage;
            musicPlayer.Play();
        }
        else
        {
            GetComponent<Image>().sprite = musicOffImage;
            musicPlayer.Pause();
        }

        PlayerPrefs.Save();
    }

    public void updateMusic()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            GetComponent<Image>().sprite = musicOffImage;
            PlayerPrefs.SetInt("music", 0);
            musicPlayer.Pause();
        }
        else
        {
            GetComponent<Image>().sprite = musicOnImage;
            PlayerPrefs.SetInt("music", 1);
            musicPlayer.Play();
        }
        PlayerPrefs.Save();
    }
}
