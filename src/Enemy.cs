/*
 * Patrols an enemy between its placed position and a point a set number of 0.4-unit tiles right
 * and up, flipping the horizontal or vertical speed whenever it passes an end. Steps run once per
 * frame, only while the enemy is visible and has some travel, or always when renderOutsideView is
 * set.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{

    private Player player;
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

        finishPos.x = startingPos.x + tilesMovedHorizontal * .4f;
        // Negative tile counts would put finish below start, and the visibility test requires a
        // positive count on at least one axis.
        finishPos.y = startingPos.y + tilesMovedVerticle * .4f;

    }

    // Update is called once per frame
    void Update()
    {

        if ((GetComponent<Renderer>().isVisible && (tilesMovedVerticle > 0 || tilesMovedHorizontal > 0)) ||  renderOutsideView == true)
        {
            // Reversal happens after the bound is crossed, so each turn can overshoot by one step.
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
