using UnityEngine;

public class scaleBackground : MonoBehaviour
{
    bool keepAspect;
    void Start()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        transform.localScale = new Vector3(1, 1, 1);
        float width = spriteRenderer.sprite.bounds.size.x;
        float height = spriteRenderer.sprite.bounds.size.y;
        float worldScreenHeight = Camera.main.orthographicSize * 2; 
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        Vector3 scale = new Vector3(1, 1, 1);
        if (keepAspect)
        {
            Vector2 spriteRatio = new Vector2(width / height, height / width);
            if (worldScreenWidth / width > worldScreenHeight / height)
            {
                //This sprite fits more in width than height, when proportionality applied -> Make the actual width the max width, 
                // and set the real height at maxWidth/width size
                scale.x = worldScreenWidth / width;
                scale.y = scale.x * spriteRatio.y;
            }
            else
            {
                //Same as above, but with sprite more fit in height
                scale.y = worldScreenHeight / height;
                scale.x = scale.y * spriteRatio.x;
            }
        }
        else
        {
            scale.x = worldScreenWidth / width;
            scale.y = worldScreenHeight / height;
        }
        //Apply the new scale
        transform.localScale = scale;
    }
    
}
