/*
 * Moves the player's rigidbody from Rewired input in one of two modes. Intense gives walking, a
 * dash on a double tap with a cooldown, jumps and wall jumps. Stealth gives slower walking, rolls,
 * crawling with a shorter collider and hiding in a nearby bush. The collision callbacks record the
 * last contact's normal and tag, and whether the surface counts as ground. Update reads these to
 * reset jumps, choose wall jumps and allow dropping through DropDownWall surfaces. Many branches
 * set the Animator's integer playerState in one frame, and the last value set in that frame is the
 * one that stays.
 */
using Rewired;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

//controls the player movement, 2 modes
public class PlayerMovement : MonoBehaviour
{
    private int playerIndex = 0; //player index based on Rewired
    /// <summary>
    /// The Rewired player, fetched once in Awake; all input in Update goes through it.
    /// </summary>
    private Player p;
    private Rigidbody2D rb;
    private Animator anim;
    //current mode of player
    public enum Modes{ Intense, Stealth };
    /// <summary>
    /// SwitchMode toggles this, and Update takes a completely different branch for each value.
    /// </summary>
    public Modes CurrentMode = Modes.Intense;
    /// <summary>
    /// The normal of the first contact in the latest collision, or zero after leaving a surface
    /// (and on steep surfaces in Stealth).
    /// </summary>
    private Vector2 lastNormal;
    public bool isHiding = false;
    /// <summary>
    /// Counts seconds of standing still with no input, to switch to the long-idle animation.
    /// </summary>
    private float timer = 0;
    AudioSource source;

    public AudioClip crawl;
    public AudioClip dash;

    public Vector3 checkpointPosition;

    private void Awake()
    {
        p = ReInput.players.GetPlayer(playerIndex);
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }


    //any starting fields
    void Start()
    {
        // The spawn position is the first checkpoint that Reset returns to.
        checkpointPosition = transform.position;
    }

    //each frame check movement and update animations if needed
    private void Update()
    {
        // held-direction impulses are scaled by the frame's share of a physics step, so the push per
        // second doesn't depend on frame rate.
        float frameShare = Time.deltaTime / Time.fixedDeltaTime;
        // Touching ground restores jumps: one in Intense and none in Stealth, whose jump relies
        // only on the ground check.
        if (!InAir)
        {
            UnityEngine.Debug.Log("Reset jump");
            if (CurrentMode == Modes.Intense)
            {
                jumpsRemaining = 1;
            }
            else
            {
                jumpsRemaining = 0;
            }
        }

        if(CurrentMode == Modes.Intense)
        {
            // Intense never crawls, so it keeps the full-height box.
            GetComponent<BoxCollider2D>().size = new Vector2(0.414f, 0.769f);
            GetComponent<BoxCollider2D>().offset = new Vector2(0.008f, -0.0329f);
            // Touching a WallJump surface gives a jump again, even though it counts as being in
            // the air.
            if (lastTag == "WallJump")
            {
                jumpsRemaining = 1;
            }
            else if (rb.velocity.x == 0)
            {
                anim.SetInteger("playerState", 5);
            }
            isHiding = false;
            // Holding Down on a DropDownWall stops walking so the player crouches in place, ready
            // to drop.
            if (!p.GetButton("Down") || !(lastTag == "DropDownWall"))
            {
                if (p.GetButton("Right"))
                {
                    rb.AddForce(new Vector2(movementSpeed, 0) * frameShare, ForceMode2D.Impulse);
                }
                if (p.GetButton("Left"))
                {
                    rb.AddForce(new Vector2(-movementSpeed, 0) * frameShare, ForceMode2D.Impulse);
                }
            }
            anim.SetInteger("playerState", 1);
    
            // Dashing also starts ResetDash, which clears lastTag, so right after a dash the code
            // no longer treats the player as on a wall or drop-down surface.
            if (p.GetButtonDoublePressDown("Right") && canDash)
            {
                    rb.AddForce(new Vector2(dashSpeed * movementSpeed, 0), ForceMode2D.Impulse);
                    StartCoroutine(ResetDash());
                    anim.SetInteger("playerState", 7);
                
                GetComponent<AudioSource>().clip = dash;
                GetComponent<AudioSource>().Play();
            }
            if(p.GetButtonDoublePressDown("Left") && canDash)
            {
                    rb.AddForce(new Vector2(-dashSpeed*movementSpeed, 0), ForceMode2D.Impulse);
                    StartCoroutine(ResetDash());
                    anim.SetInteger("playerState", 7);
                
                GetComponent<AudioSource>().clip = dash;
                GetComponent<AudioSource>().Play();
            }
            // Down plus Jump on a DropDownWall drops through it instead of jumping, which is why
            // this check comes before the jump.
            if (p.GetButton("Down") && lastTag == "DropDownWall")
            {
                anim.SetInteger("playerState", 2);
                if (p.GetButtonDown("Jump"))
                {
                    StartCoroutine(DropDown());
                }
            }
            else if (p.GetButtonDown("Jump") && jumpsRemaining > 0)
            {
                if (lastTag == "WallJump")
                {
                    anim.SetInteger("playerState", 3);
                    // The wall normal plus straight up, cut to length 1, is the jump direction.
                    // For a normal of (1,0) that gives (0.707,0.707), so with jumpPower 600 the
                    // impulse is about (636,636).
                    rb.AddForce(Vector2.ClampMagnitude((lastNormal + new Vector2(0, 1)), 1) * 1.5f * jumpPower, ForceMode2D.Impulse);
                }
                else
                {
                    anim.SetInteger("playerState", 3);
                    // Clearing vertical speed first makes the jump height the same whether the
                    // player is falling or rising.
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                    rb.AddForce(new Vector2(0, 1) * jumpPower, ForceMode2D.Impulse);
                }
                jumpsRemaining--;
            }
        }
        else
        {
            if (InAir)
            {
                if (rb.velocity.x == 0)
                {
                    anim.SetInteger("playerState", 5);
                }
            }
           
            if (!p.GetButton("Down"))
            {
                if (p.GetButton("Right"))
                {
                    rb.AddForce(new Vector2(movementSpeed * stealthMovementMultiplier, 0) * frameShare, ForceMode2D.Impulse);
                }
                if (p.GetButton("Left"))
                {
                    rb.AddForce(new Vector2(-movementSpeed * stealthMovementMultiplier, 0) * frameShare, ForceMode2D.Impulse);
                }
                anim.SetInteger("playerState", 1);
            }

            if(isHiding)
            {
                anim.SetInteger("playerState", 2);
            }
           
            // Rolls have no cooldown. At the default values the impulse is 20*50 = 1000, against
            // 40*50 = 2000 for a dash.
            if (p.GetButtonDoublePressDown("Right"))
            {
                rb.AddForce(new Vector2(rollSpeed * movementSpeed, 0), ForceMode2D.Impulse);
                anim.SetInteger("playerState", 6);
            }
            if (p.GetButtonDoublePressDown("Left"))
            {
                rb.AddForce(new Vector2(-rollSpeed * movementSpeed, 0), ForceMode2D.Impulse);
                anim.SetInteger("playerState", 6);
            }

            if(p.GetButtonDown("Up"))
            {
                GameObject closestBush = ClosestBush();
                // The player can only hide if the nearest bush is less than 2 units away.
                if(closestBush != null && (this.transform.position-closestBush.transform.position).magnitude < 2)
                {
                    isHiding = true;
                    closestBush.GetComponent<Bush>().hidingHere = true;
                    anim.SetInteger("playerState", 9);
                }
            }

            // Any movement ends hiding and clears the flag on the nearest bush. This is checked
            // after the Up press, so hiding only holds while the body stays fully still.
            if(rb.velocity.magnitude != 0)
            {
                GameObject closestBush = ClosestBush();
                if (closestBush != null)
                    closestBush.GetComponent<Bush>().hidingHere = false;
                isHiding = false;
            }
            if (p.GetButton("Down"))
            {
                // Crawling halves the collider height and lowers its centre, so the player fits
                // under low gaps. The else branch puts back the full box.
                GetComponent<BoxCollider2D>().size = new Vector2(0.414f, 0.379f);
                GetComponent<BoxCollider2D>().offset = new Vector2(0.008f, -0.227f);
                if (p.GetButton("Right"))
                {
                    rb.AddForce(new Vector2(movementSpeed * stealthMovementMultiplier, 0) * frameShare, ForceMode2D.Impulse);
                }
                if (p.GetButton("Left"))
                {
                    rb.AddForce(new Vector2(-movementSpeed * stealthMovementMultiplier, 0) * frameShare, ForceMode2D.Impulse);
                }
                anim.SetInteger("playerState", 6);

                // The clip is only changed when it differs, and playback only started when
                // stopped, so holding Down doesn't restart the crawl sound every frame.
                if (GetComponent<AudioSource>().clip != crawl)
                {
                    GetComponent<AudioSource>().clip = crawl;
                }

                if (GetComponent<AudioSource>().isPlaying == false)
                {
                    GetComponent<AudioSource>().Play();
                }

                if (lastTag == "DropDownWall")
                { 
                    anim.SetInteger("playerState", 2);
                    
                    if (p.GetButtonDown("Jump"))
                    {
                        StartCoroutine(DropDown());
                    }
                }
            }
            else
            {
                GetComponent<BoxCollider2D>().size = new Vector2(0.414f, 0.769f);
                GetComponent<BoxCollider2D>().offset = new Vector2(0.008f, -0.0329f);
                if (p.GetButtonDown("Jump") && !InAir)
                {
                    anim.SetInteger("playerState", 3);
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                    // The Stealth jump pushes along the ground normal, which is (0,1) on flat
                    // ground. On steep or WallJump surfaces the normal was set to zero, so the
                    // jump gives no push there.
                    rb.AddForce(lastNormal * jumpPower, ForceMode2D.Impulse);
                }
            }
        }
        //switch sprite flip based on direction
        GetComponent<SpriteRenderer>().flipX = ((rb.velocity.x < 0) ? true : ((rb.velocity.x > 0) ? false : GetComponent<SpriteRenderer>().flipX));
        //update idle based on time not moving
        if (rb.velocity.magnitude == 0 && !p.GetAnyButton() && (CurrentMode != Modes.Stealth || !isHiding))
        {
            // The player only counts as idle with no velocity, no button held and not hiding.
            // After 5 s of that, the long-idle state replaces state 0.
            anim.SetInteger("playerState", 0);
            timer += Time.deltaTime;
            if (timer >= 5)
            {
                anim.SetInteger("playerState", 8);
            }
        }
        else
        {
            timer = 0;
        }
        
        // Holding any button on a wall shows the wall animation, with the sprite flipped by
        // horizontal direction.
        if (lastTag == "WallJump" && p.GetAnyButton())
        {
            anim.SetInteger("playerState", 4);
            GetComponent<SpriteRenderer>().flipX = rb.velocity.x > 0;
        }

        if (rb.velocity.y != 0 && !p.GetAnyButton() && InAir)
        {
            anim.SetInteger("playerState", 5);
        }
    }

    //drop down for a bit then stop
    public IEnumerator DropDown()
    {
        // The collider becomes a trigger for 0.5 s of scaled time, so the player falls through the
        // platform below.
        GetComponent<Collider2D>().isTrigger = true;
        yield return new WaitForSeconds(0.5f);
        GetComponent<Collider2D>().isTrigger = false;
    }

    bool canDash = true;
    public float dashCooldown = 2f;
    public IEnumerator ResetDash()
    {
        canDash = false;
        lastTag = string.Empty;
        // Uses real time, so the dash cooldown keeps running while Time.timeScale is 0 (for
        // example in the pause menu).
        yield return new WaitForSecondsRealtime(dashCooldown);
        canDash = true;
    }

    int jumpsRemaining = 1;
    /// <summary>
    /// Starts as true, so no ground jump is available until the first collision marks a surface as
    /// ground.
    /// </summary>
    bool InAir = true;
    string lastTag = string.Empty;
    public float jumpPower = 600.0f;
    public float movementSpeed = 50f;
    public float stealthMovementMultiplier = 0.8f;
    public float dashSpeed = 40f;
    public float rollSpeed = 20f;

    //bump against enemies
    public void BumpCharacter(bool right)
    {
        // Only works while in the air. The push goes left when right is true. If the player is
        // already moving in the push's direction, horizontal speed is zeroed and vertical speed
        // cut to a tenth first. At the defaults the push is 40*50 = 2000.
        if (InAir)
        {
            if(rb.velocity.x > 0 && !right)
            {
                rb.velocity = new Vector2(0, rb.velocity.y / 10);
            }
            else if (rb.velocity.x < 0 && right)
            {
                rb.velocity = new Vector2(0, rb.velocity.y / 10);
            }
            rb.AddForce(new Vector2(dashSpeed * movementSpeed* ((right) ? -1 : 1), 0), ForceMode2D.Impulse);
        }
       
    }

    //switch between the two modes
    public void SwitchMode()
    {
        if(CurrentMode == Modes.Intense)
            CurrentMode = Modes.Stealth;
        else
            CurrentMode = Modes.Intense;
    }

    //set normal based on how sloped the incoming surface is
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the first contact point is used, so when touching several surfaces one of them
        // decides the state.
        lastNormal = collision.contacts[0].normal; //get normal
        lastTag = collision.contacts[0].collider.tag; //get tag of surface
        // Atan2(x, y) is the normal's angle from straight up; at 0.942 rad (about 54°) or more to
        // either side, or on a WallJump surface, the player counts as airborne.
        if(Mathf.Abs(Mathf.Atan2(lastNormal.x, lastNormal.y)) >= 0.9424779f || lastTag == "WallJump")
        {
            InAir = true;
            if (CurrentMode == Modes.Stealth)
                lastNormal = Vector2.zero;
        }
        else
        {
            InAir = false;
        }
    }

    //just do the entery stuff
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Running the enter logic on every frame of contact keeps the ground state current while
        // the player slides onto different slopes.
        OnCollisionEnter2D(collision);
    }

    //reset the contact info and mark as in air
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Leaving any collider clears the state, even when another is still touched; the next Stay
        // callback from that one sets it again.
        lastNormal = new Vector2(0, 0);
        lastTag = null;
        InAir = true;
    }

    //find the closest bush in the level
    GameObject ClosestBush()
    {
        // Checks every Bush in the scene on each call. When two are equally close, the first one
        // found is kept.
        Bush[] bushes = FindObjectsOfType<Bush>();
        if(bushes.Length == 0)
        {
            return null;
        }
        else
        {
            GameObject closest = bushes[0].gameObject;
            float minDist = (this.transform.position - bushes[0].transform.position).magnitude;

            foreach(Bush b in bushes)
            {
                if((this.transform.position-b.transform.position).magnitude < minDist)
                {
                    closest = b.gameObject;
                    minDist = (this.transform.position - b.transform.position).magnitude;
                }
            }

            return closest;
        }
    }

    //return to start
    public void Reset()
    {
        // the editor sends Reset when the component is added; only play mode returns to start.
        if (!Application.isPlaying)
            return;
        // Velocity is cleared as well, so the player doesn't keep old momentum after returning to
        // the checkpoint.
        this.transform.position = checkpointPosition;
        rb.velocity = Vector2.zero;
    }
}
