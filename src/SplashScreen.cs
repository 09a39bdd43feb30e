/*
 * Shows a splash overlay until the first touch or G press that is not on a selected UI element. It
 * then hides all its children, turns on gameUI and clears display, which Player reads to know when
 * to accept input. With display off from the start, the children are hidden at once.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SplashScreen : MonoBehaviour
{

    public GameObject gameUI;
    public bool display = true;
    private bool clickedButton = false;

    // Start is called before the first frame update
    void Start()
    {
        if (display == false)
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            display = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (display == true)
        {
            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetKeyDown(KeyCode.G))
            {

                // Checking for a selected UI element keeps a button tap from also dismissing the
                // splash.
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null && display)
                {
                    display = false;
                    foreach (Transform child in transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                    // gameUI is enabled only here, so it stays off while the splash is showing.
                    gameUI.SetActive(true);

                }
            }
        }
    }
}
