/*
 * Drives the player character. Update turns touches and keys into the left, right and up flags,
 * and FixedUpdate combines those flags with overlap-circle probes for ground, ice, walls and roof
 * to set the Rigidbody2D velocity. Trigger callbacks handle enemy deaths, coin pickups and the
 * slowfall and wind zones, and set flags that the next physics step reads. Lives are stored in
 * PlayerPrefs through Lives. RespawnPlayer either resets the player at spawn or, with no lives
 * left, hides it and shows the reward ad UI, which leads on to gameOver and the Lose scene.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
    public class Player : MonoBehaviour
    {
        public Transform leftGroundCheck;
        public Transform rightGroundCheck;
        public Transform leftWallCheck;
        public Transform rightWallCheck;
        public Transform roofCheck;
        public float groundCheckRadius;
        public float wallCheckRadius;
        public LayerMask whatIsEnv;
        public LayerMask whatIsIce;
        private Rigidbody2D playerBody;
        public Animator animator;
        private bool playerLeft;
        private bool playerRight;
        private bool playerUp;
        /// <summary>
        /// Sets the ice slide direction. Input changes it only while not slipping, or in
        /// FixedUpdate when just one ground probe is on ice, so pressing the other way on full ice
        /// does not turn the slide.
        /// </summary>
        private bool lastMoveRight = true;
    public float moveSpeed;
    public float jumpHeight;
    public float maxJumpVelocity;
    public float bounce;
        /// <summary>
        /// Set when a jump starts and cleared in FixedUpdate whenever a ground probe overlaps or
        /// the player is dead; while it is set, no further jump is applied.
        /// </summary>
        private bool jumping;
        public GameObject spawnLocation;
    public GameObject deathParticle;
    public GameObject coinParticle;
    public GameObject allCoinsParticle;
        public bool dead;
        public bool snowy;
        private bool slowfall;
        private bool slipping;
    private bool hitLeftWall;
    private bool hitRightWall;
    private bool hitRoof;
    public float iceSpeed;
    public float maxFallSpeed;
    private bool inWind;
    private bool inWindUp;
    /// <summary>
    /// Counts coins taken since this Player started; only the tenth coin gives an extra life.
    /// </summary>
    private int coinsCollected = 0;
    public SplashScreen splashScreen;
    public GameObject sfxController;
    private SFX sfx;
    public Fading fading;
    public bool disableMovment = false;
    public GameObject rewardAdUI;

    /// <summary>
    /// Touches being held, each with the x where it began, so a release clears the control for the
    /// zone the finger started in, even if the finger has moved.
    /// </summary>
    private List<FingerTouch> currentTouches = new List<FingerTouch>();


    public class FingerTouch
    {
        public int id;
        public float beganXPos;

        public FingerTouch(int fingerId, float fingerBegan)
        {
            id = fingerId;
            beganXPos = fingerBegan;
        }
    }

    private void Start()
        {
            playerBody = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();
            animator.SetBool("snowy", snowy);
            // Multi-touch lets one finger hold a direction while another holds jump.
            Input.multiTouchEnabled = true;
            sfx = sfxController.GetComponent<SFX>();
        // With no Fading assigned, the one on the splash screen object is used, so splashScreen
        // must be set in that case.
        if (!fading)
        {
            fading = splashScreen.GetComponent<Fading>();
        }
    }

        private void FixedUpdate()
        {
            // check collision with ground/ice
            bool onGround = collisionCheck(leftGroundCheck, groundCheckRadius, whatIsEnv) || collisionCheck(rightGroundCheck, groundCheckRadius, whatIsEnv) || collisionCheck(leftGroundCheck, groundCheckRadius, whatIsIce) || collisionCheck(rightGroundCheck, groundCheckRadius, whatIsIce);
            // Slipping needs only one ground probe on ice, while overIce below needs both; this
            // tells an ice edge apart from full ice.
            slipping = collisionCheck(leftGroundCheck, groundCheckRadius, whatIsIce) || collisionCheck(rightGroundCheck, groundCheckRadius, whatIsIce);

            // check Collsion with Walls
            hitLeftWall = collisionCheck(leftWallCheck, wallCheckRadius, whatIsEnv) || collisionCheck(leftWallCheck, wallCheckRadius, whatIsIce);
            hitRightWall = collisionCheck(rightWallCheck, wallCheckRadius, whatIsEnv) || collisionCheck(rightWallCheck, wallCheckRadius, whatIsIce);
            hitRoof = collisionCheck(roofCheck, wallCheckRadius, whatIsEnv) || collisionCheck(roofCheck, wallCheckRadius, whatIsIce);

            // if on ground/ice (or dead) then jumping = false
            if (onGround || dead)
            {
                jumping = false;

            }

            // bug fix for ice sliding to the left when going right etc.
            bool overIce = (collisionCheck(leftGroundCheck, groundCheckRadius, whatIsIce) && collisionCheck(rightGroundCheck, groundCheckRadius, whatIsIce));

            // if jumped to the left but hit a wall to the left, stop moving
            if (hitLeftWall && playerLeft)
            {
                // Zeroing x before the move step stops any sideways speed into a left wall; the
                // move step is then skipped by its own wall test.
                playerBody.velocity = new Vector2(0, playerBody.velocity.y);
            }

            // Left input sets x directly to -moveSpeed, with no acceleration. It is refused when
            // the player is dead, against a wall, in wind, or sliding right across full ice (x of
            // at least 0.0001).
            if (playerLeft && !dead && !(slipping && playerBody.velocity.x >= 0.0001 && overIce) && !hitLeftWall && !inWind)
            {
                playerBody.velocity = new Vector2(-moveSpeed, playerBody.velocity.y);
                setAnimationState("playerLeft");
            }
            else if (playerBody.velocity.x < 0)
            {
                // With no left input, full ice keeps the slide speed unchanged; elsewhere, the 0.8
                // factor per physics step brings the player to a quick stop, for example -5
                // becomes -4 and then -3.2.
                if (slipping && overIce)
                {

                }
                else if (!hitLeftWall && !inWind)
                {
                    playerBody.velocity = new Vector2(playerBody.velocity.x * .8f, playerBody.velocity.y);
                }
            }


            // similar to above for ice sliding right
            if (hitRightWall && playerRight)
            {
                playerBody.velocity = new Vector2(0, playerBody.velocity.y);
            }


            // Mirrors the left case: right input is refused while sliding left across full ice.
            if (playerRight && !dead && !(slipping && playerBody.velocity.x <= -0.0001 && overIce) && !hitRightWall && !inWind)
            {
                playerBody.velocity = new Vector2(moveSpeed, playerBody.velocity.y);
                setAnimationState("playerRight");
            }
            else if (playerBody.velocity.x > 0)
            {
                if (slipping && overIce)
                {

                }
                else if (!hitRightWall && !inWind)
                {
                    playerBody.velocity = new Vector2(playerBody.velocity.x * .8f, playerBody.velocity.y);
                }
            }

            // Any ice contact then overwrites x with a constant iceSpeed in lastMoveRight's
            // direction, replacing whatever the steps above set; iceSpeed 3 with lastMoveRight
            // false gives x = -3.
            if (slipping)
            {
                // Held input can change the slide direction only while one ground probe is off the
                // ice.
                if(overIce == false && playerRight)
                {
                lastMoveRight = true;
                }else if(overIce == false && playerLeft)
            {
                lastMoveRight = false;
                }

                    float speed;
                if (lastMoveRight)
                {
                    speed = iceSpeed;
                }
                else
                {
                    speed = -iceSpeed;
                }

                playerBody.velocity = new Vector2(speed, playerBody.velocity.y);

            }


            // A ground jump sets y directly to jumpHeight, and only when no roof is overhead.
            if (playerUp && onGround && !jumping && !dead)
            {

                if (!hitRoof)
                {
                    playerBody.velocity = new Vector2(playerBody.velocity.x, jumpHeight);
                    jumping = true;
                }
            }
            else if (playerUp && !onGround && !jumping && !dead && !slowfall && !hitRoof)
            {
                // An air jump happens when off the ground with jumping false, as after walking off
                // a ledge. Falling slower than 5 gives jumpHeight, falling between 5 and 10 gives
                // five sixths of it, and anything else (rising, or exactly -5 or -10) adds
                // jumpHeight to the current y. With jumpHeight 12: -3 gives 12, -7 gives 10, and
                // -12 gives 0.
                float velocityY;

                if (playerBody.velocity.y < 0 && playerBody.velocity.y > -5)
                {
                    velocityY = jumpHeight;
                }
                else if (playerBody.velocity.y < -5 && playerBody.velocity.y > -10)
                {
                    velocityY = jumpHeight - (jumpHeight / 6);
                }
                else
                {
                    velocityY = playerBody.velocity.y + jumpHeight;
                }
                playerBody.velocity = new Vector2(playerBody.velocity.x, velocityY);

                jumping = true;
            }

            // Upward speed is capped at maxJumpVelocity outside wind zones, so wind can push the
            // player higher.
            if (playerBody.velocity.y > maxJumpVelocity && !inWind && !inWindUp)
            {
                playerBody.velocity = new Vector2(playerBody.velocity.x, maxJumpVelocity);
            }


            if (slowfall)
            {
                // While falling in a slowfall zone, each physics step scales the downward speed by
                // 0.72, so -10 becomes -7.2.
                if (playerBody.velocity.y < 0)
                {
                    float slowSpeed = playerBody.velocity.y;
                    slowSpeed *= .72f;
                    if (slowSpeed > playerBody.velocity.y / 2)
                    {
                        slowSpeed = playerBody.velocity.y / 2;
                    }
                    playerBody.velocity = new Vector2(playerBody.velocity.x, slowSpeed);
                }
            }


            // gravity override
            if (playerBody.velocity.y < -maxFallSpeed)
            {
                playerBody.velocity = new Vector2(playerBody.velocity.x, -maxFallSpeed);
            }


        }

        private void Update()
        {
            // Touch input counts only once the splash screen is unassigned, no longer displayed or
            // inactive, and only while movement is enabled.
            if (!splashScreen || !splashScreen.display || !splashScreen.gameObject.activeInHierarchy)
            {
                if (disableMovment == false)
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        // Touches that begin while a UI element is selected are ignored, so button
                        // presses do not move the player.
                        if (Input.GetTouch(i).phase == TouchPhase.Began && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
                        {
                            float beganXPos = Input.GetTouch(i).position.x;
                            // The starting x picks the control by screen fifths, using integer
                            // division. On a 1000-pixel screen, x below 200 is left, above 800 is
                            // right, and 200 to 800 inclusive is jump.
                            if (beganXPos < Screen.width / 5)
                            {
                                playerLeft = true;
                                // While slipping, the slide direction is left to FixedUpdate.
                                if (!slipping)
                                {
                                    lastMoveRight = false;
                                }
                            }
                            else if (beganXPos > Screen.width / 5 * 4)
                            {
                                playerRight = true;
                                if (!slipping)
                                {
                                    lastMoveRight = true;
                                }
                            }
                            else
                            {
                                playerUp = true;
                            }
                            int fingerId = Input.GetTouch(i).fingerId;
                            currentTouches.Add(new FingerTouch(fingerId, beganXPos));
                        }
                        else if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                        {
                            if (currentTouches.Count != 0)
                            {
                                for (int j = 0; j < currentTouches.Count; j++)
                                {
                                    FingerTouch ft = currentTouches[j];
                                    // The released finger is matched by id; when only one touch is
                                    // stored, it is taken whatever its id.
                                    if (Input.GetTouch(i).fingerId == ft.id || currentTouches.Count == 1)
                                    {
                                        if (currentTouches[j].beganXPos < Screen.width / 5)
                                        {
                                            playerLeft = false;
                                        }
                                        else if (currentTouches[j].beganXPos > Screen.width / 5 * 4)
                                        {
                                            playerRight = false;
                                        }
                                        else
                                        {
                                            playerUp = false;
                                        }

                                        currentTouches.RemoveAt(j);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A release with no stored touch clears all three controls.
                                playerUp = false;
                                playerRight = false;
                                playerLeft = false;
                            }
                        }
                    }
                }
            }

            if (!splashScreen || !splashScreen.display || !splashScreen.gameObject.activeInHierarchy)
            {
                if (disableMovment == false)
                {
                    // Keys set and clear the same flags as the screen zones, so touch and keyboard
                    // input can be mixed.
                    if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        playerUp = true;
                    }

                    if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow))
                    {
                        playerUp = false;
                    }

                    if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        playerLeft = true;
                        if (!slipping)
                        {
                            lastMoveRight = false;
                        }
                    }

                    if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        playerRight = true;
                        if (!slipping)
                        {
                            lastMoveRight = true;
                        }
                    }

                    if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
                    {
                        playerLeft = false;
                    }

                    if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
                    {
                        playerRight = false;
                    }
                }
            }

            // set animation
            if ((!playerLeft && !playerRight && !jumping && !dead))
            {
                setAnimationState("playerIdle");
            }
            else if (jumping && !dead)
            {
                setAnimationState("playerJumping");
            }
        }

        private void setAnimationState(string state)
        {
            // All four bools are cleared first, so only the requested state stays true.
            animator.SetBool("playerJumping", false);
            animator.SetBool("playerLeft", false);
            animator.SetBool("playerRight", false);
            animator.SetBool("playerIdle", false);
            animator.SetBool(state, true);
        }

    public void RespawnPlayer()
    {
        // The enemy hit has already taken a life, so this reads the count after the loss. At zero,
        // the player is hidden by scaling to zero, input is blocked and the reward ad UI is shown.
        if (PlayerPrefs.GetInt("lives") != 0)
        {
            // Scale is restored because the zero-lives path and gameOver shrink the player to
            // nothing.
            playerBody.transform.localScale = new Vector3(1f, 1f, 1f);
            playerRight = false;
            playerLeft = false;
            playerUp = false;
            playerBody.velocity = new Vector2(0f, 0f);
            playerBody.transform.position = spawnLocation.transform.position;
            dead = false;
            // Playing Idle directly replaces the state that the Death trigger started.
            animator.Play("Idle");
        }else
        {
            disableMovment = true;
            playerBody.transform.localScale = new Vector3(0f, 0f, 0f);
            rewardAdUI.SetActive(true);
        }
    }

        IEnumerator loadNextLevel (string level)
        {
        // Waits for the duration that beginFade returns before loading the scene by name.
        float fadeTime = fading.beginFade(1);
        yield return new WaitForSeconds(fadeTime);
            SceneManager.LoadScene(level);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // The dead check makes one contact cost only one life; in this class it is cleared
            // only by RespawnPlayer.
            if (collision.gameObject.layer == LayerMask.NameToLayer("Enemies") && !dead)
            {
                dead = true;
                playerUp = false;
                jumping = false;
                Lives.loseLives(1);
                animator.SetTrigger("Death");
                // Sound effects play only when the sfx preference is 1.
                if (PlayerPrefs.GetInt("sfx") == 1)
                {
                    sfx.playDeath();
                }
                GameObject deathFX = Instantiate(deathParticle, playerBody.transform.position, playerBody.transform.rotation);
                // Effect objects are destroyed after a fixed delay so they do not pile up.
                Destroy(deathFX, .7f);
            }
            else if (collision.gameObject.layer == LayerMask.NameToLayer("Coins"))
            {
                if (PlayerPrefs.GetInt("sfx") == 1)
                {
                    sfx.playCoin();
                }
                coinsCollected ++;
                Destroy(collision.gameObject);
                Score.addPoints(1);
                // Only the tenth coin, exactly, swaps the normal effect for the larger one and
                // adds a life; at 9 lives, Lives.addLives leaves the count at 9.
                if (coinsCollected == 10)
                {
                GameObject coinFX = Instantiate(allCoinsParticle, collision.transform.position, collision.transform.rotation);
                Destroy(coinFX, 1.5f);
                Lives.addLives(1);
                }

                else
                {
                    GameObject coinFX = Instantiate(coinParticle, collision.transform.position, collision.transform.rotation);
                    Destroy(coinFX, .7f);
                }
        }

            // The zone checks are separate ifs, and each flag set here is cleared by the matching
            // check in OnTriggerExit2D.
            if (collision.gameObject.layer == LayerMask.NameToLayer("Slowfall"))
            {
                slowfall = true;
            }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Wind"))
        {
            inWind = true;
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("WindUp"))
        {
            inWindUp = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Slowfall"))
            {
                slowfall = false;
            }

            if (collision.gameObject.layer == LayerMask.NameToLayer("Wind"))
            {
                inWind = false;
            }

            if (collision.gameObject.layer == LayerMask.NameToLayer("WindUp"))
            {
                inWindUp = false;
            }
    }

        private bool collisionCheck(Transform Point, float radius, LayerMask layer)
        {
            // OverlapCircle returns the first collider found on the given layers, or null, and
            // Unity's object-to-bool conversion turns that into an overlap test.
            return Physics2D.OverlapCircle(Point.position, radius, layer);
        }

    public void gameOver()
    {
        // Hides the ad UI, zeroes the stored coins and lives, and fades to the Lose scene; the
        // zero scale keeps the player hidden during the fade.
        rewardAdUI.SetActive(false);
        if (PlayerPrefs.GetInt("sfx") == 1)
        {
            sfx.playGameOver();
        }
        playerBody.transform.localScale = new Vector3(0f, 0f, 0f);
        PlayerPrefs.SetInt("coins", 0);
        PlayerPrefs.SetInt("lives", 0);
        disableMovment = false;
        StartCoroutine(loadNextLevel("Lose"));
    }
}
