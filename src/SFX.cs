/*
 * Shows and toggles a sound-effects on/off button backed by the "sfx" preference, and exposes
 * methods that play the coin, death and game-over sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SFX : MonoBehaviour
{
    public Sprite sfxOnImage;
    public Sprite sfxOffImage;
    public AudioSource coin;
    public AudioSource death;
    public AudioSource gameOver;

    void Start()
    {
        // Any stored value other than 1, including the default 0 of an unset key, shows the off
        // sprite.
        if(PlayerPrefs.GetInt("sfx") == 1)
        {
            gameObject.GetComponent<Image>().sprite = sfxOnImage;
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = sfxOffImage;

        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Flips the preference and the sprite together; starting from an unset key, the first tap
    /// turns effects on.
    /// </summary>
    public void updateSFX()
    {
        if (PlayerPrefs.GetInt("sfx") == 1)
        {
            gameObject.GetComponent<Image>().sprite = sfxOffImage;
            PlayerPrefs.SetInt("sfx", 0);

        }
        else
        {
            gameObject.GetComponent<Image>().sprite = sfxOnImage;
            PlayerPrefs.SetInt("sfx", 1);

        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// These play their sources directly; this class does not check the "sfx" preference before
    /// playing.
    /// </summary>
    public void playCoin()
    {
        coin.Play();
    }

    public void playDeath()
    {
        death.Play();
    }

    public void playGameOver()
    {
        gameOver.Play();
    }
 }
