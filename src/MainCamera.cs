/*
 * Follows the player with the main camera and clamps its centre so the view stays between the two
 * border transforms. Start compares the level's horizontal span with the camera's visible width.
 * When the level is narrower, x is pinned to onlyYPos and only y follows the player.
 */
using UnityEngine;

    public class MainCamera : MonoBehaviour
{
    public Transform bottomLeftBorder;
    public Transform topRightBorder;
    public Transform player;
    public bool onlyY = false;
    public Transform onlyYPos;

    void Start()
    {
        float levelWidth = topRightBorder.position.x - bottomLeftBorder.position.x;
        float camHeight = Camera.main.orthographicSize * 2f;
        // Visible width is height times screen aspect: size 5 on a 16:9 screen gives 10 by about
        // 17.8.
        float camWidth = camHeight * Screen.width / Screen.height;

        if (levelWidth < camWidth)
        {
            onlyY = true;
        }
        else
        {
            onlyY = false;
        }
    }

    void Update()
    {
        Camera cam = Camera.main;

        float height = 2f * cam.orthographicSize;
        float width = height * cam.aspect;

        Vector3 newPos = player.position;

        // Half the view size is added inward from each border; a view height of 10 with the bottom
        // border at y 0 gives a lowest centre y of 5.
        float xMin = bottomLeftBorder.position.x + width / 2;
        float xMax = topRightBorder.position.x - width / 2;

        float yMin = bottomLeftBorder.position.y + height / 2;
        float yMax = topRightBorder.position.y - height / 2;

        if (onlyY == false)
        {
            newPos.x = Mathf.Clamp(newPos.x, xMin, xMax);
        }
        else
        {
            newPos.x = onlyYPos.position.x;
        }
        newPos.y = Mathf.Clamp(newPos.y, yMin, yMax);
        newPos.z = transform.position.z;

        transform.position = newPos;
    }
}
