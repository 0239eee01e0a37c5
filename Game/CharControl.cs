/*
 * Drives a side-scrolling runner character. Each frame, Update reads input through GetInput while
 * controlPlayer is set. GetInput handles jumping, sliding and sprinting, then calls GetAccel for
 * strafe and Move, which sends a local velocity to the CharacterController and picks an animation.
 * LateUpdate runs Balance instead while balanceMode is on. Coroutines such as Slide, PowerSlide,
 * Roll, LateJump, Cannon, MegaJump and SpringBoard change the controller height and the speed
 * bonuses over time, and coordinate only through the shared `states` flags and speed fields.
 * ResetController restores the height and center that Awake saved, and Start replaces attr with
 * the config values.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CharControl : MonoBehaviour
{
    [NonSerialized]
    public static CharControl info;
    /// <summary>
    /// Replaced in Start by Config.info.player through GetConfig, but Awake already reads runSpeed
    /// from the serialized value.
    /// </summary>
    public PlayerConfig attr;
    /// <summary>
    /// Awake sets this false and Respawn sets it true after its one-second wait; while false,
    /// Update calls Move without reading input.
    /// </summary>
    public bool controlPlayer = true;         //is controlling charater or just running
    public bool run;                          //character is running
    public bool invincible;                         //indestructable
    public bool hidePlayer;                         //turns player renderer on and off
    public SkinnedMeshRenderer meshRenderer;
    // balancing
    public bool balanceMode;                        //use Mouse to balance on ladders etc
    public Transform balancePoint;                  //snap to position
    public Transform balancePivot;                  //pivot point to rotate around
    public Balance balanceScript;

    public Transform lLimit;                        //left limit
    public Transform rLimit;                        //right limit

    public Transform camA;                          //position 1 for camera control
    public Transform camB;                          //position 2 for camera control

    public Transform spawnPoint;                    //this is where you spawn
    //
    public float energy = 1;                        //energy for sprinting and actions, if you try to sprint without it, you are slowed down
    public CharacterStates states;                  //states of player like skiding rolling sprinting etc
    public Transform respawn;                       //just a marker
    public LayerMask raycastMask = -1;                      //layers that are searched for on rooftop detection

    /// <summary>
    /// Stays in 0..1 and changes by 2 per second, so blending fully in or out of balance takes 0.5
    /// s.
    /// </summary>
    private float balanceBlend;                     //balance interpolation
    /// <summary>
    /// Added to the velocity on every Move. HandleSpeed zeroes it on the ground, and Balance adds
    /// ±5 on x when the character tips off.
    /// </summary>
    private Vector3 push;                           //add these to velocity controller
    /// <summary>
    /// GetInput clamps this to runSpeed..sprintSpeed before Move uses it.
    /// </summary>
    private float speed = 0;                        //just spiting the control logic up
    private float strafe;                           //just to spite the control logic up some more
    private float tilt;                             //used to compare tilt with val and strafe, 
    private bool canJump = true;        
    private bool lateJump;                          //if character is already in lateJump state

    [HideInInspector]
    public CharacterController controller;          //should be obvious by now aint it
    private Vector3 moveDirection = Vector3.zero;   //just to get the current moveDirection
    /// <summary>
    /// Set to 100 by a mid-air push-down and added to gravity; cleared again whenever the character
    /// is grounded.
    /// </summary>
    private float pushDown;                         // amt to push down (in next frame to snap to ground) when jumping from high distance
    /// <summary>
    /// Full standing height captured in Awake. ResetController restores it, and the ceiling raycast
    /// uses it to measure the missing headroom.
    /// </summary>
    private float hightBuffer;                      //save default controler entry
    private float centerBuffer;                     //save default controler entry
    private float extraSpeed;                       //gets set on powerslide
    private float extraSlideSpeed;                  //boosts speed when powerslideing async ontrol curve node

    /// <summary>
    /// Kept between -runSpeed and 0 and added to forward speed, so sliding gradually eats into the
    /// run speed.
    /// </summary>
    private float slideDamping;                     //used to simulate inertia when controler height resets

    private float lastJumpTime;                     //used to calculate gap between double and 3rd jump (ability to triple jump);
    private float lastSlideTime;                    //connect multiple slides when holding down the buton
    /// <summary>
    /// Time the character was last grounded, used for the short grace window in which a jump still
    /// counts after leaving a ledge.
    /// </summary>
    private float lastGroundTime;
    private Collider bpCollider;

    #region blink
    private bool blink;                             //makes the player blink and player col invincible
    #endregion
    #region touchcontrols
    private TouchControl touchControl;
    #endregion
    #region  flag stuff
    private bool bl;                             //blink flag
    private bool boost;                          //flags the boost action for speedup grass/road sections
    #endregion
    [HideInInspector]
    public bool inCannon;                           //in cannon waiting for take off
    [HideInInspector]
    public bool onSpringBoard;                      //used for frointflip/backflip over resting stagecoach for example
    [HideInInspector]
    public SpringBoard springBoard;
    private Transform thisTransform;

    #region sound
    private AudioSource _audio;
    #endregion
    //
    #region handle speed support
    private bool somethingAbove;
    #endregion
    private bool stop;                              // deactivate controls and sets pos to respawn
    [HideInInspector]
    public float bTime;
    [HideInInspector]
    public float accDamp;
    /// <summary>
    /// Stays in 0..1 and selects which side balance gravity pulls toward; it moves 3 per second
    /// toward the side the pivot leans to.
    /// </summary>
    private float bDir;
    private bool lockCol;

    public virtual void Awake()
    {
        // Falls back to the first SkinnedMeshRenderer found in the children when none is assigned.
        if (meshRenderer == null) //find the main mesh renderer in charactor
            meshRenderer = this.GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;

        info = this;
        //cache
        thisTransform = transform;
        controller = GetComponent(typeof(CharacterController)) as CharacterController;
        //
        speed = attr.runSpeed;
        // Height and center are saved before any slide can shrink the controller, so they must be
        // read here in Awake.
        hightBuffer = controller.height;
        centerBuffer = controller.center.y;
        // Uses the legacy Component.collider and Component.audio shortcuts; Balance disables this
        // collider when the character tips over.
        bpCollider = balancePivot.collider;
        _audio = audio;
        //
        controlPlayer = false;
    }
    public virtual void Start()
    {
        // Start runs after every Awake, so Config.info and TouchControl.info are expected to exist
        // by now.
        _audio.mute = !Config.info.sound;
        touchControl = TouchControl.info;
        GetConfig();
    }
    public virtual void LateUpdate()
    {
        // Once the run has ended, balance handling stops entirely.
        if (states.end)
            return;

        if (balanceMode)
        {
            GetInput();
            Balance();

            #region interpolation
            // For example, after 0.125 s in balance mode the blend is 0.25.
            balanceBlend += Time.deltaTime * 2;
            balanceBlend = Mathf.Clamp01(balanceBlend);
            #endregion
        }
        else if (balanceBlend > 0)
        {
            #region undo modifications
            balanceBlend -= Time.deltaTime * 2;
            balanceBlend = Mathf.Clamp01(balanceBlend);

            // With the blend at 0 the result equals the character's rotation, and each frame
            // starts from the pivot's current rotation, so the pivot eases back upright.
            balancePivot.rotation = Quaternion.Slerp(transform.rotation, balancePivot.rotation, balanceBlend);
            #endregion
        }
    }
    public virtual void Update()
    {
        //energy bar
        GameStats.info.energy = energy;
        //energy reg
        if (!states.sprinting && !states.powerSliding)
            EnergyRefill();
        //hulk!!!
        if (GameStats.info.playerUnlocks.rage)
            invincible = true;

        // At the end of a run this returns before RunSound, so the run loop sound is not updated
        // any more.
        if (states.end)
        {
            //play end animation
            AnimControl.info.End();
            return;
        }

        RunSound();

        // RunSound has already run at this point and stops the loop itself while paused.
        if (GameManager.info.pause)
            return;
        //keep visible in other methods
        if (Config.info.hidePlayer)
            meshRenderer.enabled = false;
        else
            meshRenderer.enabled = !hidePlayer;
        //grenade or mine who cares wired flashing
        if (blink)
            StartCoroutine(Blink());

        GetStats();

        // SpringBoard is restarted each frame so it can keep easing the pivot toward the attach
        // point until the board fires.
        if (onSpringBoard)
        {
            StartCoroutine(SpringBoard());
            return;
        }

        if (inCannon || balanceMode || onSpringBoard)
            return;

        if (GameStats.info.playerDead || stop)
        {
            //stop for fell al the way down
            return;
        }


        // Falling below y = -2 counts as falling into a hole; Die plays a splash for this case
        // instead of a hit.
        if (thisTransform.position.y < -2)
        {
            Die();
        }

        // The ray starts at the top of the current, possibly shrunken, controller and covers the
        // missing height plus 0.1. For example, with full height 2 and slide height 1 it runs 1.1
        // up from y+1; standing, it only probes 0.1.
        somethingAbove = Physics.Raycast(thisTransform.position + new Vector3(0, controller.height, 0), Vector3.up, hightBuffer - controller.height + 0.1f, raycastMask);

        if (!controlPlayer)//for balance mode etc
        {
            Move();
        }
        else//controls from player events
        {
            GetInput();
            HandleSpeed();

            // Besides being grounded, a jump is allowed when not yet jumped, falling, and grounded
            // within lateJumpTime. With lateJumpTime 0.2, stepping off a ledge 0.1 s ago still
            // allows a jump.
            canJump = controller.isGrounded || ((!states.jumped) && lastGroundTime > Time.time - attr.lateJumpTime && (controller.velocity.y < 0));

            canJump = canJump && !somethingAbove;

            // Once no slide, roll or double jump holds the controller low, it is restored to full
            // height. Under a ceiling a Slide starts instead to keep it low; Slide ignores the
            // call if one is already running.
            if (!states.sliding && !states.powerSliding && !states.rolling && controller.height != hightBuffer && !balanceMode && !states.jumpedTwice)
            {
                if (!somethingAbove)
                {
                    states.sliding = false;
                    ResetController();
                }
                else
                    StartCoroutine(Slide());
            }

            energy = Mathf.Clamp01(energy);//never -
        }
    }
    public virtual void HandleSpeed()
    {
        #region balancemode
        // Balancing cancels both speed bonuses so the character does not leave the beam with
        // leftover momentum.
        if (balanceMode)
        {
            extraSpeed = 0;
            extraSlideSpeed = 0;
        }
        #endregion
        //speed boosts
        if (extraSpeed > 0)//while in air dwindle down
            if (!controller.isGrounded)
                extraSpeed -= Time.deltaTime * 5;
            else
                extraSpeed -= Time.deltaTime * 20;

        extraSpeed = Mathf.Clamp(extraSpeed, 0, 1000);//some big number
        //slide boosts
        if (!states.powerSliding || !controller.isGrounded)
            extraSlideSpeed -= Time.deltaTime * 35;//while not sliding or in air dwindle down


        extraSlideSpeed = Mathf.Clamp(extraSlideSpeed, 0, 1000);
        //if in a air after slide we want to keep inertia
        if (states.sliding && controller.isGrounded)
            slideDamping -= Time.deltaTime * attr.slideSpeedDamp;
        else if (!states.sliding && controller.isGrounded)
            slideDamping += Time.deltaTime * 35;

        // With speed at least runSpeed after the clamp in GetInput, this lower bound stops the
        // damping from driving the forward term below zero.
        slideDamping = Mathf.Clamp(slideDamping, -attr.runSpeed, 0);
        //
        if (controller.isGrounded)//while in air dwindle down
            push = Vector3.zero;
    }
    public virtual void GetStats()
    {
        // Distance is measured along world x from the recorded start position.
        if (thisTransform.position.y > -2 & controlPlayer)//recalc distnace
            GameStats.info.distance = thisTransform.position.x - GameStats.info.startPosition;
    }
    public virtual void GetInput()
    {
        // CHECK FOR GROUND & GET SLIDE INPUT
        if (controller.isGrounded || springBoard != null)
        {
            lastGroundTime = Time.time;

            states.jumped = false;
            states.jumpedTwice = false;
            pushDown = 0;
            
            //roll
            if (touchControl.doubleTap)
            {
                if (states.sliding)
                    StartCoroutine(PowerSlide());
                else
                    StartCoroutine(Roll());
            }

            //SLIDE
            if (Input.GetButtonDown("Slide") || touchControl.down)
            {
                if (states.sliding)
                    StartCoroutine(PowerSlide());
                else
                    StartCoroutine(Slide());
            }

            //RUN
            if ((Input.GetButton("Run") || touchControl.onTouch) && !states.sliding && !states.powerSliding)//speed up if fast mode
            {
                if (!(energy <= 0))
                {
                    speed += Time.deltaTime * attr.speedUp;
                    states.sprinting = true;
                }

                energy -= Time.deltaTime * attr.energySprintPerSec;
            }
            else
            {//nomal movement
                // Without the sprint input, speed decays toward runSpeed, and an active Boost
                // still reports as sprinting.
                if (speed != attr.runSpeed)
                {
                    speed -= Time.deltaTime * attr.slowDown;
                    states.sprinting = boost;
                }
                else
                    states.sprinting = boost;
            }
        }
        else
        {
            states.sprinting = false;

            //PUSH DOWN
            if (Input.GetButtonDown("Slide") || touchControl.down)
            {
                // Push-down works only in the air, when not rising at 2 or more, and with ground
                // within pushDownHeight below; the extra 100 gravity then slams the character down
                // into a slide.
                if (!controller.isGrounded && moveDirection.y < 2 && Physics.Raycast(thisTransform.position - new Vector3(0, 0.1f, 0), Vector3.down, attr.pushDownHeight, raycastMask))
                {
                    pushDown = 100;
                    StartCoroutine(Slide());
                }
            }
            //DOUBLE JUMP
            if (Input.GetButtonDown("Jump") || touchControl.up)//constantly listen
                if (states.jumped && !states.jumpedTwice && !(Time.time <= lastJumpTime + attr.doubleJumpTime))//we only can do that during the set gap time
                    if (!(energy <= attr.energyActionLimit))
                    {
                        states.jumpedTwice = true;
                        Jump(attr.doubleJumpSpeed);

                        //shrink controller
                        StartCoroutine(ShrinkController(0.6f));
                        //
                        UseEnergy(attr.energyDoubleJump);
                        //play sound
                        SoundFx.info.DJump();
                    }
        }
        //JUMP
        if (canJump && !states.jumped && !states.jumpedTwice)
            if (Input.GetButtonDown("Jump") || touchControl.up)
            {
                //1st jump
                Jump(attr.jumpSpeed);
                SoundFx.info.Jump();
            }

        //if we dont have energy anymore force slow down
        if (speed != attr.runSpeed)
            if (!(energy > 0))
            {
                speed -= Time.deltaTime * attr.slowDown;
                states.sprinting = false;
            }

        speed = Mathf.Clamp(speed, attr.runSpeed, attr.sprintSpeed);
        //further use
        GetAccel();
        Move();
    }

    public virtual void GetAccel()
    {
        //GET STRAFE
        float accelVal = (!attr.invertAccel) ? Input.acceleration.x : -Input.acceleration.x;

        // Tilt inside ±0.1 is a dead zone where the stored tilt eases toward 0 at rate 2 instead
        // of following the sensor.
        if (accelVal > 0.1f)
            tilt = Vector3.Slerp(Vector3.zero, new Vector3(1, 0, 0), accelVal).x;
        else if (accelVal < -0.1f)
            tilt = -Vector3.Slerp(Vector3.zero, new Vector3(1, 0, 0), Mathf.Abs(accelVal)).x;
        else
            tilt = Mathf.Lerp(tilt, 0, Time.deltaTime * 2);

        // Keyboard or stick input and device tilt are combined, with tilt scaled by accelSens and
        // subtracted.
        strafe = Input.GetAxis("Horizontal") - (tilt * attr.accelSens);
        //make slowly accelerate and validate point
        accDamp += Time.deltaTime * 2;
        // Multiplying by the ramp makes steering build up after a respawn resets accDamp to 0.
        strafe *= accDamp;
        accDamp = Mathf.Clamp01(accDamp);
        //
    }
    public virtual void EnergyRefill()
    {
        // None of these energy helpers clamp; Update clamps energy to 0..1 while controlPlayer is
        // set.
        energy += Time.deltaTime * attr.energyRegenPerSec;
    }
    public virtual void UseEnergy(float amt)
    {
        energy -= amt;
    }
    public virtual void AddEnergy(float amt)
    {
        energy += amt;
    }
    public virtual void Move()
    {
        //OFFSET TRANSFORM FOR ANIMATION
        //axe on z cause nobody thought of doing 2D with this anymore
        if (run)
            moveDirection.z = speed + extraSpeed + extraSlideSpeed + slideDamping;
        else
            moveDirection.z = 0;

        // The strafe multiplier depends on the state: airborne, sliding or power-sliding, or
        // normal running.
        if (!controller.isGrounded)
            moveDirection.x = strafe * attr.strafeSpeedAir;
        else if (states.sliding || states.powerSliding)
            moveDirection.x = strafe * attr.strafeSpeedSlide;//cause sliding we wan teasier strafe then at normal running and slower strafe when jumping
        else
            moveDirection.x = strafe * attr.strafeSpeed;

        moveDirection += push;

        //CHECK FOR GROUND
        if (!controller.isGrounded)//gravity in air
            moveDirection.y -= (attr.gravity + pushDown) * Time.deltaTime;
        else if (!states.jumped && moveDirection.y < 1)
            moveDirection.y = -3;//we should not disable gravity since cc.isGrounded will not be updated

        //MOVE CONTROLLER

        moveDirection = thisTransform.TransformDirection(moveDirection);
        controller.Move(moveDirection * Time.deltaTime);
        //USE RESULT
        Animate();
    }

    public virtual void Animate()
    {
        // While rolling, Roll has already started its animation, so nothing is overridden.
        if (states.rolling)//animation playing, dont mess with it
            return;

        if (controller.isGrounded)
        {
            if (!states.sliding && !states.powerSliding)
                if (states.sprinting)
                    AnimControl.info.Sprint();
                else
                    AnimControl.info.Run();

            if (states.sliding && !states.powerSliding)
                AnimControl.info.Slide();

            if (states.powerSliding)
                AnimControl.info.PowerSlide();
        }
        else
        {
            AnimControl.info.Fall();
        }
    }
    public virtual void Jump(float js)
    {
        // Jumping from a slide under a ceiling is deferred to LateJump, which retries once the
        // headroom is clear.
        if (states.sliding || states.powerSliding)
            if (somethingAbove)
            {
                StartCoroutine(LateJump());
                return;
            }

        SoundFx.info.StopSlide();

        // The double-jump gap in GetInput is measured from this time.
        lastJumpTime = Time.time;

        states.jumped = true;

        states.sliding = false;
        states.powerSliding = false;
        states.rolling = false;

        if (states.jumpedTwice)
            AnimControl.info.DoubleJump();
        else
            AnimControl.info.Jump();
        //
        if (springBoard != null)
        {
            StartCoroutine(MegaJump(springBoard.powerLow.x, springBoard.powerLow.y));

            onSpringBoard = false;
            springBoard = null;

            CamOffset.info.offset = CamOffset.info.defaultOffset;

            ResetController();
        }
        else
        {
            ResetController();

            // Jump strength scales with the current speed ratio. For example, js 8 at speed 12
            // with runSpeed 10 gives 9.6, which is then capped at maxJumpSpeed.
            moveDirection.y = js * (speed / attr.runSpeed);

            moveDirection.y = Mathf.Clamp(moveDirection.y, -(attr.gravity + pushDown), attr.maxJumpSpeed);
        }
        //
    }
    public virtual IEnumerator LateJump()
    {
        // Only one LateJump runs at a time, and it is skipped after a jump has already happened.
        if (states.jumped || lateJump)
            yield break;

        lateJump = true;

        float t = 0;
        bool jumped = false;

        // Retries for at most attr.lateJumpTime; the lateJump flag is released on success, after
        // 0.6 s or when the retries end, so later attempts can start again.
        while (!(t >= attr.lateJumpTime) && !jumped)
        {
            // Jump resets lateJump itself and is retried each frame until there is no ceiling.
            if (!somethingAbove)
            {
                Jump(attr.jumpSpeed);
                jumped = true;
                lateJump = false;
            }

            t += Time.deltaTime;

            if (t > 0.6f)
                lateJump = false;

            yield return null;
        }
        lateJump = false;
    }
    public virtual IEnumerator Slide()
    {
        // A slide that is already running is not restarted; the height check in Update calls here
        // every frame under a ceiling.
        if (states.sliding || states.powerSliding)
            yield break;

        lastSlideTime = Time.time;

        // The controller shrinks to slide height with its center at half that height, so its
        // bottom stays in place.
        if (controller.height != attr.slideHeight)
        {
            controller.height = attr.slideHeight;
            var _cache = controller.center;
            _cache.y = attr.slideHeight / 2;
            controller.center = _cache;
        }

        states.sliding = true;
        SoundFx.info.Slide();
        

        yield return new WaitForSeconds(attr.slideTime);

        // If a newer slide started more than 0.5 s after this one, that slide owns the flags and
        // this one leaves them alone. For example, with slideTime 1, a slide at 0 and another at
        // 0.7: at t = 1, 0.7 > 0.5, so this exits.
        if (lastSlideTime > Time.time - attr.slideTime + 0.5f)
            yield break;

        // An upgrade to a power slide keeps the slide sound running; PowerSlide stops it.
        if (states.powerSliding)
        {
            states.sliding = false;
            yield break;
        }

        // The height is not restored here; Update's height check does that once no slide state
        // remains.
        if (states.sliding)
            SoundFx.info.StopSlide();

        states.sliding = false;
    }
    public virtual IEnumerator PowerSlide()
    {
        // A power slide needs an active slide and at least energyActionLimit energy.
        if (states.powerSliding || !states.sliding || energy < attr.energyActionLimit)
            yield break;

        states.powerSliding = true;
        states.sliding = false;

        StartCoroutine(ParticleFx.info.SlideTrail(thisTransform, attr.powerSlideTime));
        UseEnergy(attr.energyPowerSlide);

        // This bonus holds while power-sliding on the ground and otherwise drains in HandleSpeed.
        extraSlideSpeed = attr.powerSlideSpeed;

        if (controller.height != attr.slideHeight)
        {
            controller.height = attr.slideHeight;
            var _cache = controller.center;
            _cache.y = attr.slideHeight / 2;
            controller.center = _cache;
        }
        SoundFx.info.PowerSlide();
        yield return new WaitForSeconds(attr.powerSlideTime);

        // If the slide ends in the air, the bonus is kept and drains at 35 per second instead,
        // preserving momentum over a jump.
        if (controller.isGrounded)
            extraSlideSpeed = 0;

        //whatever state we still in from power slid sound
        if (states.powerSliding)
            SoundFx.info.StopSlide();

        states.powerSliding = false;
    }
    public virtual void Die()
    {
        //only die if not dead
        if (GameManager.info.resume || GameStats.info.playerDead || stop || invincible && thisTransform.position.y > -2)//hulk protection
            return;
        //
        stop = true;
        hidePlayer = true;
        SoundFx.info.StopSlide();

        // A fall pulls the camera back and up and splashes; any other death shakes the camera and
        // shows a hit marker.
        if (thisTransform.position.y <= -2)//where falling down hole
        {
            CamOffset.info.offset.z -= 5;
            CamOffset.info.offset.y += 3;
            SoundFx.info.WaterSplash();
        }
        else//normal distraction
        {
            TpCamera.info.Shake(0.2f, 0.6f);
            SoundFx.info.Die();
            HudControl.info.Ouch(thisTransform.position + Vector3.up);
        }
        // Clearing controlPlayer and setting stop keeps Update from moving the body until Respawn.
        speed = 0;
        moveDirection = Vector3.zero;
        controlPlayer = false;
        GameStats.info.playerDead = true;
    }
	
    /// <summary>
    /// p is the upward launch speed, s the extra forward speed, d the fuse delay in seconds, and
    /// anim is played at launch.
    /// </summary>
    public virtual IEnumerator Cannon(float p, float s, float d, Animation anim)
    {
        if (inCannon)
            yield break;

        // While inCannon is set, Update skips movement, so the character waits in the barrel for d
        // seconds.
        inCannon = true;

        StartCoroutine(SoundFx.info.Fuse(d));
        
        speed = attr.runSpeed;
        extraSpeed = 0;
        extraSlideSpeed = 0;
        states.sliding = false;
        states.powerSliding = false;
        //
        balancePivot.gameObject.SetActive(false);

        CamOffset.info.offset.z -= 8;
        yield return new WaitForSeconds(d);

        StartCoroutine(TpCamera.info.Pause(0.65f, 0.5f, 0));

        TpCamera.info.Shake(0.4f, 0.6f);
        SoundFx.info.Cannon();

        StartCoroutine(SoundFx.info.Fly(0.3f));
        //
        anim.Play();

        lastJumpTime = Time.time;

        states.jumped = true;

        CamOffset.info.offset = CamOffset.info.defaultOffset;

        // speed was reset to runSpeed above, so the ratio is normally 1 and the launch speed
        // equals p, capped at p.
        moveDirection.y = p * (speed / attr.runSpeed);

        moveDirection.y = Mathf.Clamp(moveDirection.y, -(attr.gravity + pushDown), p);

        extraSpeed = s;
        // Clearing inCannon lets Update resume Move on the next frame with the launch velocity and
        // bonus in place.
        inCannon = false;
        //
        yield return new WaitForSeconds(0.3f);

        AnimControl.info.Jump();

        // Set again after the delay, so the airborne state holds even if GetInput cleared it on a
        // grounded frame in between.
        states.jumped = true;

        balancePivot.gameObject.SetActive(true);
        StartCoroutine(ParticleFx.info.SmokeTrail(thisTransform,3));
    }
	
    public virtual void ResetController()
    {
        // Each field is written only when it differs from the values saved in Awake.
        if (controller.center.y != centerBuffer)
        {
            var _cache = controller.center;
            _cache.y = centerBuffer;
            controller.center = _cache;
        }

        if (controller.height != hightBuffer)
            controller.height = hightBuffer;
    }
    /// <summary>
    /// p and s mean the same as in Cannon: upward speed scaled by the speed ratio and capped at p,
    /// and a forward bonus that then decays in HandleSpeed.
    /// </summary>
    public virtual IEnumerator MegaJump(float p, float s)
    {
        lastJumpTime = Time.time;

        states.jumped = true;
        states.sliding = false;
        states.powerSliding = false;

        springBoard = null;

        AnimControl.info.Jump();

        ResetController();

        moveDirection.y = p * (speed / attr.runSpeed);

        moveDirection.y = Mathf.Clamp(moveDirection.y, -(attr.gravity + pushDown), p);

        extraSpeed = s;
        //
        yield return typeof(WaitForFixedUpdate);//we wait and set the flag again, because raycast would be a overkill and not full proof
        states.jumped = true;
    }
    public virtual void Balance()
    {
        //disbale
        if (Input.GetButtonDown("Jump") || touchControl.up)
            if (balancePoint != null)
            {
                balanceMode = false;
                balancePoint = null;
                StartCoroutine(balanceScript.Bypass());
                balanceScript = null;

                Jump(attr.jumpSpeed);
                SoundFx.info.Jump();

                return;
            }
        //while in balance mode
        speed = 0;
        extraSpeed = 0;
        extraSlideSpeed = 0;

        moveDirection = Vector2.zero;

        states.jumped = false;
        states.jumpedTwice = false;
        //semi normal behaviour
        float val;
        bool left = false;
        bool right;
        float angle = 0;

        if (balancePoint != null)
        {
            // The character is pinned to the balance point; only the pivot rotates.
            thisTransform.position = balancePoint.position;
            //
            accDamp += Time.deltaTime * 2;
            accDamp = Mathf.Clamp01(accDamp);
            //
            val = -tilt * attr.balanceAccelSens + Input.GetAxis("Horizontal") / 1.5f;//can be much slower
            val *= accDamp;
            // right is true when the pivot is closer to rLimit than to lLimit, and left is its
            // complement, so a tie counts as left.
            left = !(Quaternion.Angle(lLimit.rotation, balancePivot.rotation) > Quaternion.Angle(rLimit.rotation, balancePivot.rotation));
            right = Quaternion.Angle(lLimit.rotation, balancePivot.rotation) > Quaternion.Angle(rLimit.rotation, balancePivot.rotation);
            // The lean is the angle between the character's upright rotation and the pivot.
            angle = Quaternion.Angle(transform.rotation, balancePivot.rotation);

            // steer while normal gravity continues to pull the ladder down
            var steer = val * (attr.balanceSteerForce - angle * 6);
            //direction
            if (right)
                bDir += Time.deltaTime * 3;
            else
                bDir -= Time.deltaTime * 3;

            bDir = Mathf.Clamp01(bDir);
            //
            var grav = Mathf.Lerp(-attr.balanceGravity, attr.balanceGravity, bDir);

            // Past the limit the pull is halved, leaving a short chance to recover.
            if (angle >= attr.balanceLimit)
                grav /= 2;
            //
            var rollSpeed = steer + grav;
            // The pivot turns around the back axis by rollSpeed degrees per second.
            balancePivot.Rotate(Vector3.back * Time.deltaTime * rollSpeed); //roll balance towards base rotation with diff as speed
            //
            AnimControl.info.Balance(angle, right, attr.balanceLimit);
            HudControl.info.Balance(angle, right, attr.balanceLimit);
        }

        // bTime builds while the lean is past the limit and is reset only when the fall fires.
        // Then the pivot collider is disabled, the character is pushed 5 toward the leaning side,
        // and balancing ends. Without a balance point, angle stays 0 and this never fires.
        if (angle > attr.balanceLimit)//about to fall back...
        {
            bTime += Time.deltaTime;

            if (bTime > 0.3f)
            {
                bpCollider.enabled = false;

                push.x += left ? -5 : 5;

                balanceMode = false;

                bTime = 0;
            }
        }
        //
    }
    public virtual void SetBalanceDirection()
    {
        // A random ±0.1 lean on z gives Balance a side to fall toward from the start.
        var dir = MyTools.Choice() ? -0.1f : 0.1f;
        var angle = balancePivot.localEulerAngles;
        
        angle.z = dir;

        balancePivot.localEulerAngles = angle;
    }
    public virtual void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Collisions are ignored without player control or when GameStats disables checks.
        if (!controlPlayer || GameStats.info.noCollisionCheck)
            return;

        if (lockCol)
            return;

        var breakStuff = hit.transform.gameObject.GetComponent(typeof(BreakStuff));

        // Power-sliding, rolling or invincible characters smash breakable objects instead of
        // dying; the break point is 3 units ahead of the character.
        if (breakStuff != null)
            if (states.powerSliding || states.rolling || invincible)
            {
                //break stuff...
                if (((BreakStuff)breakStuff).Break(hit.point + thisTransform.TransformDirection(Vector3.forward) * 3, invincible))
                {
                    // A successful break of an Explosive still kills. Either way the hit ends
                    // here.
                    if (hit.transform.tag == "Explosive")
                        Die();

                    return;
                }

                return;
            }

        // Deadly kills; Explosive breaks any BreakStuff and then kills.
        if (hit.transform.tag == "Deadly" && !invincible)
            Die();
        else if (hit.transform.tag == "Explosive" && !invincible)
        {
            if (breakStuff != null)
                ((BreakStuff)breakStuff).Break(hit.point + thisTransform.TransformDirection(Vector3.forward) * 3, invincible);
            Die();
        }
        else if (controller.velocity.x < 0.15f && !GameManager.info.pause && controller.collisionFlags != CollisionFlags.None && run)
            if (!states.powerSliding && !states.rolling)
                Die();

    }
    public virtual IEnumerator Blink()
    {
        // Each run is one flash: hidden after one blinkInterval and shown after the next. Update
        // restarts it while blink is set.
        if (bl)
            yield break;

        bl = true;

        yield return new WaitForSeconds(attr.blinkInterval);

        hidePlayer = true;

        yield return new WaitForSeconds(attr.blinkInterval);

        hidePlayer = false;

        bl = false;
    }
    public virtual IEnumerator Respawn()
    {
        // Running coroutines are stopped first so slides, jumps or launches in progress cannot
        // change state after the reset.
        StopAllCoroutines();
        balanceScript = null;
        RestSpeeds();
        states.Reset();
        springBoard = null;//also survive

        // The body stays hidden until the blink cycles after the one-second wait show it again.
        hidePlayer = true;
        bl = false;

        transform.position = spawnPoint.position;

        // The ocean is reset to the spawn x.
        GameManager.info.ResetOcean(spawnPoint.position.x);

        GameStats.info.playerDead = false;
        StartCoroutine(TpCamera.info.Follow(0.2f));
        TpCamera.info.weight = 1;
        CamOffset.info.offset = CamOffset.info.defaultOffset;

        yield return new WaitForSeconds(1);

        // After a one-second pause, control returns with steering ramping in from 0.
        accDamp = 0;
        run = true;
        controlPlayer = true;
        stop = false;
        //respawn stuff

        invincible = true;
        blink = true;

        yield return new WaitForSeconds(2);

        invincible = false;
        blink = false;

    }
    public virtual void RestSpeeds()
    {
        // Speed returns to runSpeed, energy to full, and all bonuses and pushes to zero.
        speed = attr.runSpeed;
        energy = 1;
        extraSpeed = 0;
        extraSlideSpeed = 0;
        push = Vector3.zero;
        pushDown = 0;
    }
	
    public virtual void GetConfig()
    {
        // Without a config object, attr keeps its serialized values.
        if (Config.info == null)
        {
            Debug.Log("no config object found!!!");
            return;
        }

        attr = Config.info.player;
    }
    public virtual IEnumerator ShrinkController(float t)
    {
        // The height is halved for t seconds and then the saved height is restored; the center is
        // left unchanged.
        var height = controller.height;

        controller.height = controller.height / 2;

        yield return new WaitForSeconds(t);

        controller.height = height;
    }
    public virtual void RunSound()
    {
        // The run loop plays only while running on the ground outside cannon, balance, pause, stop
        // and slides; sprinting switches its pitch.
        if (controller.isGrounded && run && !inCannon && !balanceMode && !GameManager.info.pause && !stop && !states.sliding)
        {
            _audio.clip = SoundFx.info.runSound.clip;
            _audio.pitch = states.sprinting ? SoundFx.info.sprintPitch : SoundFx.info.runSound.pitch;
            _audio.volume = SoundFx.info.runSound.volume;

            if (!_audio.isPlaying)
                _audio.Play();
        }
        else
        {
            // Muting as well as stopping silences any frame where the conditions fail.
            _audio.volume = 0;
            _audio.Stop();
        }
    }
	
    public virtual IEnumerator SpringBoard()
    {
        // Called every frame from Update while onSpringBoard; without a board it does nothing.
        if (springBoard == null)
            yield break;

        speed = attr.runSpeed;
        extraSpeed = 0;
        extraSlideSpeed = 0;

        moveDirection = Vector3.zero;

        var offsetBuffer = CamOffset.info.offset.z;

        CamOffset.info.offset.z = -3;

        // Each frame moves the pivot 15 × frame time of the way to the attach point, about a
        // quarter per frame at 60 fps.
        balancePivot.position = Vector3.Lerp(balancePivot.position, springBoard.attachPoint.position, Time.deltaTime * 15);

        if (springBoard.boing)
        {
            // When the board fires, the character moves to the pivot, the pivot is zeroed, and
            // MegaJump launches with the board's full power.
            pushDown = 0;
            //position balance pivot
            transform.position = balancePivot.position;
            balancePivot.localPosition = Vector3.zero;

            controller.Move(Vector3.right*0.2f);

            // Clearing the flag before the launch stops Update from starting this again next
            // frame.
            onSpringBoard = false;

            StartCoroutine(MegaJump(springBoard.power.x, springBoard.power.y));
            springBoard = null;

            // The camera offset lowered to -3 above is restored one second after the launch.
            yield return new WaitForSeconds(1);

            CamOffset.info.offset = CamOffset.info.defaultOffset;
        }
    }

    public virtual IEnumerator Roll()
    {
        // A roll needs no slide, power slide or roll in progress and at least energyRoll energy.
        if (states.powerSliding || states.sliding || states.rolling || energy < attr.energyRoll)
            yield break;

        states.rolling = true;

        UseEnergy(attr.energyRoll);

        AnimControl.info.Roll();

        StartCoroutine(ParticleFx.info.SlideTrail(thisTransform, attr.rollTime));

        // The roll bonus drains in HandleSpeed because the character is not power-sliding, and the
        // shrunken height is restored by Update once rolling ends.
        extraSlideSpeed = attr.rollSpeed;

        if (controller.height != attr.slideHeight)
        {
            controller.height = attr.slideHeight;
            var _cache = controller.center;
            _cache.y = attr.slideHeight / 2;
            controller.center = _cache;
        }
        SoundFx.info.PowerSlide();
        yield return new WaitForSeconds(attr.rollTime);

        if (controller.isGrounded)
            extraSlideSpeed = 0;

        //whatever state we still in from power slid sound
        if (states.powerSliding)
            SoundFx.info.StopSlide();

        states.rolling = false;
    }

    public virtual IEnumerator Boost(float power, float t)
    {
        // Bonuses from several boosts add up and decay in HandleSpeed, while the boost flag keeps
        // grounded running marked as sprinting for t seconds; the first boost to finish clears it.
        boost = true;
        extraSpeed += power;
        SoundFx.info.Boost();
        yield return new WaitForSeconds(t);
        boost = false;
    }

    public virtual void OnEnable()
    {
        // Re-enabling the component clears the invincibility, blink and hidden states left from a
        // respawn.
        invincible = false;
        blink = false;
        hidePlayer = false;
    }
}
