/*
 * Moves a coin back and forth between its placed position and a point a set number of tiles right
 * and up, reversing each axis's speed when it passes either end. It moves only while on screen and
 * given some travel, or always when renderOutsideView is set. Speeds are added once per rendered
 * frame, in world units.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    
    public float horizontalSpeed;
    public float verticleSpeed;
    public int tilesMovedHorizontal;
    public int tilesMovedVerticle;

    private Vector2 startingPos, finishPos;

    public bool renderOutsideView;

    // Start is called before the first frame update
    void Start()
    {

        startingPos = transform.position;

        // Each tile is 0.4 world units, so 5 tiles from a start x of 2 gives a finish x of 4.
        finishPos.x = startingPos.x + tilesMovedHorizontal * .4f;
        finishPos.y = startingPos.y + tilesMovedVerticle * .4f;

    }

    // Update is called once per frame
    void Update()
    {

        if ((GetComponent<Renderer>().isVisible && (tilesMovedVerticle > 0 || tilesMovedHorizontal > 0)) || renderOutsideView == true)
        {
            // Speed flips only after a bound has been passed, so the coin can overshoot by up to
            // one step before turning back.
            if (transform.position.x > finishPos.x)
            {
                horizontalSpeed *= -1;
            }
            else if (transform.position.x < startingPos.x)
            {
                horizontalSpeed *= -1;
            }

            if (transform.position.y > finishPos.y)
            {
                verticleSpeed *= -1;
            }
            else if (transform.position.y < startingPos.y)
            {
                verticleSpeed *= -1;
            }

            transform.position = new Vector2(transform.position.x + horizontalSpeed, transform.position.y + verticleSpeed);
        }
    }
}
