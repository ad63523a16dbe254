/*
 * Drives a single player character: health and death, weapon pickups, melee hit windows, animator
 * parameters for idle, walk, run, combat and climbing, jumping and a timed fly cycle. Flight goes
 * through OnNormalFlyDown, then OnNormalFlyUp, then the descent in FixedUpdate that calls
 * OnNormalFlyLanding, and finally OnNormalFlyLand. These steps share the IsNormalFly,
 * IsNormalFlying, IsFirstFly and isUpB4Fly flags and the upPos target. Hit colliders start
 * disabled in Start and are only live between paired enable and disable calls. Jumping and flying
 * disable the NavMeshAgent and turn it back on when they end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PlayerCtrl : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares these; Start resets them to zero and null.
    /// </summary>
    public static Vector3 targetPosition;
    public static Transform targetTransform;

    /// <summary>
    /// totalHealth is on a 0–100 scale that Damage divides by 100 for the bar. jumpWaitTime is the
    /// delay used by both JumpWait and NFDWait before the foot colliders switch.
    /// </summary>
    float totalHealth = 100.0f, jumpWaitTime = 1f;

    public GameObject flyEffectL, flyEffectR;

    public NavMeshAgent navMeshAgent;

    public bool IsClimbed;

    [Header("\tNormal Flying Variables")]
    public NormalFlyingManager NFM;
    [Range(0.001f, 25.0f)]
    [SerializeField]
    float normalFlySpeed = 2.0f;

    public bool IsNormalFly, IsNormalFlying, IsNormalFlyMove;
    /// <summary>
    /// IsFirstTime is shared by bat and gun pickups, so only the first pickup of either kind calls
    /// GetWeapon. IsFirstFly stops SetPos from running again until OnNormalFlyLand clears it.
    /// </summary>
    bool IsFirstTime, IsFirstFly;

    public bool IsNormalFlyLand;

    public ETCJoystick JoyStick;

    bool isDead;
    EnemyLocator HealthBar;
    RaycastHit hitInfo;

    /// <summary>
    /// upPos is the point 3 units above where SetPos ran. isUpB4Fly turns true one second after
    /// SetPos, ending the initial rise and allowing the descent.
    /// </summary>
    Vector3 upPos;
    bool isUpB4Fly;

    private bool isBeforeFly;

    GameObject playerController;

    public GunCS gun;

    public SphereCollider RightHandCollider;
    public SphereCollider LeftHandCollider;
    public SphereCollider RightFootCollider;
    public SphereCollider LeftFootCollider;
    public CapsuleCollider BatCollider;

    public CharacterController characterController;

    public int ShootTypeIndex;
    public int WalkTypeIndex;
    public int RunTypeIndex;

    public Animator myAnim;

    public bool CombatMode;

    //jump
    public bool isJump;
    public static bool IsOnRoof;
    public bool IsJumpFromRoof;
    ETCButton etcButton;

    /// <summary>
    /// The statics are cleared here so a new player does not inherit an earlier target.
    /// </summary>
    void Start()
    {
        targetPosition = Vector3.zero;
        targetTransform = null;//initializing

        myAnim = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        HealthBar = GetComponentInParent<EnemyLocator>();

        // All five hit colliders start off; they only deal contact during the windows opened by
        // the Punch, Kick and Bat methods.
        RightHandCollider.enabled = false;
        LeftHandCollider.enabled = false;
        LeftFootCollider.enabled = false;
        RightFootCollider.enabled = false;
        BatCollider.enabled = false;

        gun.SelectWeapon(5);
        JoyStick = GameObject.FindGameObjectWithTag("joyStick").GetComponent<ETCJoystick>();
    }
    public bool getDeathInfo()
    {
        return isDead;
    }

    /// <summary>
    /// Health clamps at 0 and dies only once it goes strictly below zero, so a hit that lands
    /// exactly on 0 leaves the player alive. Example: 100 minus 30 leaves 70, and the bar gets 0.7;
    /// a further 80 gives −10, clamped to 0, so PlayerDead runs and the bar is destroyed. Once
    /// dead, health stays at 0 and is not below zero, so PlayerDead is not called again.
    /// </summary>
    public void Damage(float dmg)
    {
        if (!isDead)
        {
            totalHealth -= dmg;
        }

        if (totalHealth < 0.0f)
        {
            totalHealth = 0.0f;
            isDead = true;
            PlayerDead();

            if (HealthBar)
            {
                HealthBar.DestroyHealthBar();
            }
        }
        float currentHealth = totalHealth / 100.0f;
        if (HealthBar)
        {
            HealthBar.updateBarValue(currentHealth);
        }
    }

    /// <summary>
    /// Lerp with t = Time.deltaTime moves a fixed fraction of the offset each physics step. With a
    /// 0.02 step, the +4 lift moves 0.08 units per step. The rise only runs while isUpB4Fly is
    /// false and the player is more than 0.5 from upPos.
    /// </summary>
    void FixedUpdate()
    {
        if(IsNormalFlying && Vector3.Distance(transform.position, upPos) > 0.5f &&  !isUpB4Fly )
        {
            Debug.Log("Inside Is Up B4 Fly : " + Time.time);
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y + 4.0f, transform.position.z), Time.deltaTime);
        }

        // While IsNormalFly is set, the player keeps climbing 2.5 × deltaTime per step, on top of
        // the initial rise.
        if(IsNormalFly)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z), Time.deltaTime);
        }
        else if(!IsNormalFly && IsNormalFlying )
        {
            // The descent waits until SetPosWait has set isUpB4Fly, so releasing the fly input
            // early still gives the one-second rise.
            if(!isUpB4Fly)
            {
                return;
            }

            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 4.0f, transform.position.z), Time.deltaTime);
            
            // The 1-unit downward ray reports a Floor or Roof hit on every step until
            // OnNormalFlyLand clears IsNormalFlying. As a result, OnNormalFlyLanding can run
            // several times in a row.
            if (Physics.Raycast(transform.position, -transform.up, out hitInfo, 1.0f))
            {
                if (hitInfo.collider.tag == "Floor" || hitInfo.collider.tag == "Roof")
                {
                    OnNormalFlyLanding();
                }

            }

        }
    }

    void Update()
    {
    }

    void OnControllerColliderHit(ControllerColliderHit other)
    {
        // Floor contacts return here, so the jump-landing animation below only fires on non-Floor
        // hits.
        if (other.collider.tag == "Floor")
            return;
        if (other.collider.tag == "BatWeapon")
        {
            // The PlayerPrefs key persists across sessions and is written only when absent.
            if (!PlayerPrefs.HasKey("GetBatWeapon"))
            {
                PlayerPrefs.SetInt("GetBatWeapon", 1);
            }
           
            // The first child is hidden at once; the object itself is deactivated one second later
            // by DisableWait.
            other.collider.transform.GetChild(0).gameObject.SetActive(false);

            StartCoroutine(DisableWait(other.collider.transform.gameObject));

            if (!IsFirstTime)
            {
                IsFirstTime = true;
                FindObjectOfType<PlayerInputCtrl>().GetWeapon(0);
            }
        }
        else if(other.collider.tag == "GunWeapon")
        {
            if (!PlayerPrefs.HasKey("GetGunWeapon"))
            {
                PlayerPrefs.SetInt("GetGunWeapon", 1);
            }

            other.collider.transform.GetChild(0).gameObject.SetActive(false);

            StartCoroutine(DisableWait(other.collider.transform.gameObject));

            if (!IsFirstTime)
            {
                IsFirstTime = true;
                FindObjectOfType<PlayerInputCtrl>().GetWeapon(2);
            }
        }

        // Roof jumps switch the animator to the landing blend (LandType 1) on the first non-Floor
        // contact.
        if(isJump && IsJumpFromRoof)
        {
            Debug.Log("Is Jump : Collide with : " + other.collider.name);
            myAnim.SetBool("JumpFlyLand", true);
            myAnim.SetFloat("LandType", 1);
        }
    }

    IEnumerator DisableWait(GameObject Obj)
    {
        yield return new WaitForSeconds(1f);
        Obj.SetActive(false);
        StopCoroutine(DisableWait(Obj));
    }

    /// <summary>
    /// Clears the landing flag and isJump one second after it is started.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        myAnim.SetBool("JumpFlyLand", false);
        isJump = false;
    }

    /// <summary>
    /// Guarded by IsFirstFly, so repeated fly or rope calls keep the first upPos and timer.
    /// Example: at y = 2, upPos.y becomes 5, and isUpB4Fly turns true after 1 s.
    /// </summary>
    void SetPos()
    {
        if(IsFirstFly)
        {
            return;
        }

        Debug.Log("First Fly... Set true");
        IsFirstFly = true;
        isUpB4Fly = false;
        upPos = transform.position;
        upPos.y += 3.0f;
        Invoke("SetPosWait", 1.0f);
    }
    
    void SetPosWait()
    {
        isUpB4Fly = true;
    }

    /// <summary>
    /// Each Active/Disable pair opens and closes one collider's hit window.
    /// </summary>
    public void PunchRightEventDisable()
    {
        print("Punch Right Disable");
        RightHandCollider.enabled = false;
    }
    public void PunchRightEventActive()
    {
        print("Punch Right Active");
        RightHandCollider.enabled = true ;
    }
    public void PunchLeftEventDisable()
    {
        print("Punch Left Disable");
        LeftHandCollider.enabled = false;
    }
    public void PunchLeftEventActive()
    {
        print("Punch Left Active");
        LeftHandCollider.enabled = true;
    }
    public void KickLeftEventActive()
    {
       LeftFootCollider.enabled  = true;
    }
    public void KickLeftEventDisable()
    {
        LeftFootCollider.enabled = false;
    }
    public void KickRightEventActive()
    {
        RightFootCollider.enabled = true;
    }
    public void KickRightEventDisable()
    {
        RightFootCollider.enabled = false;
    }
    public void BatEventActive()
    {
        BatCollider.enabled = true;
    }
    public void BatEventDisactive()
    {
        BatCollider.enabled = false;

    }
    public void evade()
    {
        myAnim.SetTrigger("Evading");
    }
    public void RunFast()
    {
    }

    #region Climb

    public void CreateRope()
    {
        SetPos();
    }

    /// <summary>
    /// Removes the player without the game-over flow that PlayerDead runs.
    /// </summary>
    public void Detach()
    {
        if (myAnim)
        {
            myAnim.Rebind();
        }
        HealthBar.DestroyHealthBar();
        Destroy(gameObject);
    }
    /// <summary>
    /// The animator is rebound before the Death trigger is set. The object is destroyed 2 seconds
    /// later, which leaves time for the death animation.
    /// </summary>
    public void PlayerDead()
    {
        if (myAnim)
        { 
        myAnim.Rebind();
        myAnim.SetTrigger("Death");
        }
        FindObjectOfType<UIManager>().GameOver();
        Destroy(gameObject, 2.0f);
    }
    /// <summary>
    /// In combat mode, this resets CombatType to 0 and aligns IdleType with the current weapon
    /// index. Otherwise, any MeleeType that differs from currentSpeed is set to 0, and Melee is
    /// cleared.
    /// </summary>
    public void StartIdle(float currentSpeed)
    {
        if (myAnim.GetBool("CombatMode"))
        {
            if (myAnim.GetFloat("CombatType") != 0)
            {
                myAnim.SetFloat("CombatType", 0f);
                myAnim.ResetTrigger("Evading");
            }
            if (myAnim.GetFloat("IdleType")!=ShootTypeIndex)
            {
                myAnim.SetFloat("IdleType", ShootTypeIndex);
            }
        }
        else
        {
            if (myAnim.GetFloat("MeleeType") != currentSpeed)
            {
                myAnim.SetFloat("MeleeType", 0f);
            }
            if (myAnim.GetBool("Melee"))
            {
                myAnim.SetBool("Melee", false);
                myAnim.ResetTrigger("Evading");
            }
        }
    }
    /// <summary>
    /// Walking and running share the same melee path; they differ only in the CombatType value, 1
    /// or 2, and the blend parameter written.
    /// </summary>
    public void StartWalking(float currentSpeed)
    {
        if (myAnim.GetBool("CombatMode"))
        {
            myAnim.SetFloat("CombatType", 1f);
            myAnim.SetFloat("WalkType", ShootTypeIndex);
        }
        else
        {
            myAnim.SetFloat("MeleeType", currentSpeed);
            if (!myAnim.GetBool("Melee"))
            {
                myAnim.SetBool("Melee", true);
            }
        }
    }
    public void StartRunning(float currentSpeed)
    {
        if (myAnim.GetBool("CombatMode"))
        {
            myAnim.SetFloat("CombatType", 2f);
            Debug.Log("Run Anim");
            myAnim.SetFloat("RunType", ShootTypeIndex);
        }
        else
        {
            myAnim.SetFloat("MeleeType", currentSpeed);
            if (!myAnim.GetBool("Melee"))
            {
                myAnim.SetBool("Melee", true);
            }
        }
    }
    /// <summary>
    /// index drives the animator's ShootType, while w is both the gun selection and the new
    /// ShootTypeIndex.
    /// </summary>
    public void SwitchMyWeapon(int index, int w)
    {
        myAnim.SetFloat("ShootType", index);
        gun.SelectWeapon(w);
        ShootTypeIndex = w;
    }
    /// <summary>
    /// Releasing the fire input writes ShootTypeIndex back into CombatType. The gun only receives
    /// the call when ShootTypeIndex is above 0.
    /// </summary>
    public void shoot(bool shoot)
    {
        print("Shooooting");
        if(shoot)
        {
            myAnim.SetFloat("CombatType", 3f);
        }
        else
        {
            myAnim.SetFloat("CombatType", ShootTypeIndex);
        }
        if (ShootTypeIndex > 0)
        {
            gun.shoot(shoot);
        }

    }

    /// <summary>
    /// This toggles the mode instead of setting it. The animator is rebound first, and the
    /// parameters are written after it, so the CombatMode and idle flags hold for the new state.
    /// Leaving combat always selects gun weapon 3.
    /// </summary>
    public void ChangePlayerMode(int index,int w)
    {
        CombatMode = !CombatMode;
        ShootTypeIndex = w;
        myAnim.Rebind();
        myAnim.SetBool("CombatMode", CombatMode);
        if (CombatMode)
        {
            myAnim.SetFloat("ShootType", index);
            gun.SelectWeapon(ShootTypeIndex);
            myAnim.SetBool("IdleCombat", true);
            myAnim.SetBool("IdleMelee", false);
            
        }
        else
        {
            myAnim.SetBool("IdleMelee", true);
            myAnim.SetBool("IdleCombat", false);
            gun.SelectWeapon(3);
        }
    }

    public bool getPlayerMode()
    {
        return CombatMode;
    }

    /// <summary>
    /// Reapplies the idle flags for the current mode without toggling or rebinding.
    /// </summary>
    public void ChangeMode()
    {
        if (CombatMode)
        {
            myAnim.SetBool("IdleCombat", true);
            myAnim.SetBool("IdleMelee", false);
        }
        else
        {
            myAnim.SetBool("IdleMelee", true);
            myAnim.SetBool("IdleCombat", false);
        }
    }

    public void punch(bool p)
    {
        myAnim.SetBool("Punch", p);      
    }
    public void kick(bool k)
    {
        myAnim.SetBool("Kick", k);
    }

    /// <summary>
    /// The CharacterController is disabled so it no longer moves or collides the body while flying,
    /// and all four limb colliders stay live for the flight.
    /// </summary>
    public void StartFlying()
    {
        myAnim.SetBool("Fly", true);
        characterController.enabled = false;
        RightHandCollider.enabled = true;
        LeftHandCollider.enabled = true;
        LeftFootCollider.enabled = true;
        RightFootCollider.enabled = true;
    }

    public void ClimbPos()
    {
        myAnim.SetBool("isClimbing",true);
    }

    /// <summary>
    /// The rise is 1 unit per second scaled by frame time; at 60 fps that is about 0.017 units per
    /// call.
    /// </summary>
    public void ClimbUp(float speed)
    {
        transform.position += Vector3.up * 1.0f * Time.deltaTime;
        myAnim.SetFloat("ClimbType", speed);
    }

    public void ClimbDown(float speed)
    {
        transform.position += Vector3.down * 1.0f * Time.deltaTime;
        myAnim.SetFloat("ClimbType", speed);
    }

    public void Climb(float speed)
    {
        myAnim.SetFloat("ClimbType", speed);
    }

    public void ClimbRoof()
    {
        myAnim.SetTrigger("Climbed");
    }

    #endregion

    #region Jump

    public void Jump()
    {
    }
    /// <summary>
    /// Positions above y = 6 count as a roof jump, which uses a lighter gravity on the button axis.
    /// Example: y = 7.5 gives gravity 6, and y = 1 gives 9.2.
    /// </summary>
    public void JumpUp(ETCButton etc)
    {
        Debug.Log("Is JumpUp call...");
        IsJumpFromRoof = transform.position.y > 6.0f;
        Debug.Log("IS JumpUp call : " + IsJumpFromRoof);
        etc.axis.gravity = IsJumpFromRoof ? 6.0f : 9.2f;
        etcButton = etc;
        JumpResponse(true);
    }

    /// <summary>
    /// A true value starts the jump and enables the foot colliders after jumpWaitTime. A false
    /// value ends it, turning root motion off and returning control to the NavMeshAgent.
    /// </summary>
    public void JumpResponse(bool jumpValue)
    {
        isJump = jumpValue;
        if (isJump)
        {
            navMeshAgent.enabled = false;
            myAnim.SetTrigger("Jump");
            StartCoroutine(JumpWait(true));
        }
        else
        {
            LeftFootCollider.enabled = false;
            RightFootCollider.enabled = false;
            myAnim.applyRootMotion = false;
            navMeshAgent.enabled = true;
            isJump = false;
        }
    }

    IEnumerator JumpWait(bool value)
    {
        yield return new WaitForSeconds(jumpWaitTime);
        LeftFootCollider.enabled = value;
        RightFootCollider.enabled = value;
        StopCoroutine(JumpWait(value));
    }

    #endregion

    Vector3 toClimb;
    /// <summary>
    /// IsClimbed stays true for one second. toClimb records a point 4 units above the current
    /// position.
    /// </summary>
    public void SetClimbedValue()
    {
        IsClimbed = true;
        toClimb = transform.position;
        toClimb.y += 4;
        StartCoroutine(WaitClimbed());
    }

    IEnumerator WaitClimbed()
    {
        yield return new WaitForSeconds(1f);
        IsClimbed = false;
        StopCoroutine(WaitClimbed());
    }

    #region NormalFly

    /// <summary>
    /// SetPos must run before the flags are set, so that upPos and the one-second rise timer exist
    /// when FixedUpdate starts lifting.
    /// </summary>
    public void OnNormalFlyDown()
    {
        SetPos();
        navMeshAgent.enabled = false;
        StartCoroutine(NFDWait(true));
        IsNormalFly = true;
        IsNormalFlying = true;
        NFM.OnStartFlyState();
        PlayerInputCtrl.isFly = true;
        FlyingModes(0);
    }

    IEnumerator NFDWait(bool value)
    {
        yield return new WaitForSeconds(jumpWaitTime);
        LeftFootCollider.enabled = value;
        RightFootCollider.enabled = value;
        StopCoroutine(NFDWait(value));
    }

    /// <summary>
    /// Clearing IsNormalFly switches FixedUpdate from climbing to descending.
    /// </summary>
    public void OnNormalFlyUp()
    {
        NFM.OnFlyIdleState();
        FlyingModes(3); //fly idle
        IsNormalFly = false;
    }

    /// <summary>
    /// Modes 0 and 1 play the fly animation, modes 2 and 3 play the fly-idle animation, 4 only
    /// notifies NFM, and 5 plays the landing and starts LandWait. Any other value does nothing.
    /// </summary>
    public void FlyingModes(int mode)
    {


        switch (mode)
        {
            case 0:
                NFM.OnFlyUpState();
                myAnim.SetBool("IsNormalFlyLand", false);
                myAnim.SetBool("IsNormalIdle", false);
                myAnim.SetBool("IsNormalFly", true);
                break;
            case 1:
                NFM.OnFlyForwardState();
                myAnim.SetBool("IsNormalFlyLand", false);
                myAnim.SetBool("IsNormalIdle", false);
                myAnim.SetBool("IsNormalFly", true);
                break;
            case 2:
                NFM.OnFlyBackwardState();
                myAnim.SetBool("IsNormalFlyLand", false);
                myAnim.SetBool("IsNormalFly", false);
                myAnim.SetBool("IsNormalIdle", true);
                break;
            case 3:
                NFM.OnFlyIdleState();
                myAnim.SetBool("IsNormalFlyLand", false);
                myAnim.SetBool("IsNormalFly", false);
                myAnim.SetBool("IsNormalIdle", true);
                break;
            case 4:
                NFM.OnFlyLandingState();

                break;
            case 5:
                NFM.OnNormalFlyState();
                myAnim.SetBool("IsNormalIdle", false);
                myAnim.SetBool("IsNormalFly", false);
                myAnim.SetBool("IsNormalFlyLand", true);
                StartCoroutine(LandWait());
                break;
            default:

                break;
        }
    }

    public void OnNormalFlyLanding()
    {
        FlyingModes(4);
    }

    /// <summary>
    /// Resets every fly flag, including IsFirstFly, so the next fly can call SetPos again, and
    /// returns control to the NavMeshAgent.
    /// </summary>
    public void OnNormalFlyLand()
    {
        navMeshAgent.enabled = true;
        LeftFootCollider.enabled = false;
        RightFootCollider.enabled = false;
        IsNormalFly = false;
        IsNormalFlying = false;
        IsFirstFly = false;
        PlayerInputCtrl.isFly = false;
        FlyingModes(5);
        
    }

    /// <summary>
    /// After 0.46 s, landing clears and the character leaves in the Melee state if the joystick's Y
    /// axis is positive, or idle otherwise.
    /// </summary>
    IEnumerator LandWait()
    {
        yield return new WaitForSeconds(0.46f);
        int animVal = JoyStick.axisY.axisValue>0 ? 1 : 0;
        myAnim.SetBool("IsNormalFlyLand", false);
        switch (animVal)
        {
            case 0:
                myAnim.SetBool("Melee", false);
                break;
            case 1:
                myAnim.SetBool("Melee", true);
                break;
            default:
                myAnim.SetBool("Melee", true);
                break;
        }
       
        StopCoroutine(LandWait());
    }


    #endregion
}
