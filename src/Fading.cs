/*
 * Fades the full-screen black Image on this object. It starts opaque and fades to clear as the
 * scene starts. beginFade turns the fade, 1 towards black and -1 towards clear, and returns
 * fadeSpeed, the seconds a whole fade takes, which callers wait before loading the next scene.
 */
using UnityEngine.UI;
using UnityEngine;

public class Fading : MonoBehaviour
{
    public float fadeSpeed = 0.8f;
    private Image fadeImage;
    private float alpha = 1.0f;
    private int fadeDir = -1;

    void Start()
    {
        fadeImage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame moves alpha by its share of the whole fade, kept within 0 and 1.
        alpha = Mathf.Clamp(alpha + fadeDir * Time.deltaTime / fadeSpeed, 0, 1);
        Color color = fadeImage.color;
        color.a = alpha;
        fadeImage.color = color;
    }

    public float beginFade(int direction)
    {
        fadeDir = direction;
        return fadeSpeed;
    }
}
