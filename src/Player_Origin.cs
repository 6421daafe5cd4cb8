/*
 * Drives a 2D platformer player. Each frame, Update toggles pause. While the player is alive and
 * canMove is true, it also refreshes the HP and stamina bars and probes for a wall. It then
 * handles the jump, move, melee and skill keys, unless a plunge, wall contact or wall-jump lock is
 * active. FixedUpdate separately restores jumps on landing and runs the wall slide and wall jump.
 * Coroutines hold short-lived flags such as isAttack, isSkillZ and isSkillDown, which gate the
 * input checks, while a repeating 0.2 s timer refills stamina. Progress goes to PlayerPrefs on
 * quit and comes back in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player_Origin : MonoBehaviour
{
    /// <summary>
    /// Saved under the "isNew" key: Start sets it to "No", reset sets it to "Yes", and
    /// OnApplicationQuit saves only while it is "No".
    /// </summary>
    public string isNew;
    /// <summary>
    /// Saved map index: Load opens "Boss1Scene" for 11, scene "1-" plus the number for any other
    /// nonzero value, and nothing for 0, which Die sets.
    /// </summary>
    public int curMap;
    /// <summary>
    /// Jumps left: Jump needs more than 0 and spends one, a wall jump adds one, and landing or
    /// ending a plunge restores 2. The X plunge requires a value other than 2, so it only works
    /// after the count has changed.
    /// </summary>
    public int jumpCnt = 2;
    public int comboCnt;
    public int combostep;

    public float MaxHp;
    public float curHp;
    /// <summary>
    /// Seconds since the last HP change: Damaged and RestoreHP zero it, and HPManager adds
    /// deltaTime while a bar trails, easing that bar over chipSpeed seconds.
    /// </summary>
    public float lerpTime;
    public float chipSpeed;
    /// <summary>
    /// StaCharge adds 1 every 0.2 s (5 per second) and Stamanage clamps the result to 0..maxSta; a
    /// dash costs 30, the plunge 20 and UseSkill 15.
    /// </summary>
    public float curSta;
    public float maxSta;

    public float moveSpeed;
    public float jumpPower;
    public float downPower;
    public float DashPower;

    public float ScaleRange1;
    public float ScaleRange2;
    float range;

    /// <summary>
    /// ShakeCam overwrites both values, and CamShake counts shakeTime down to 0.
    /// </summary>
    public float shakeTime;
    public float shakeIntensity;

    public float comTime;
    public float curComTime;

    /// <summary>
    /// When false, Update still runs Pause but skips the bars, the wall probe and all other input.
    /// </summary>
    public bool canMove = true;

    public GameObject MainCam;
    public GameObject DieCanvas;
    public GameObject PauseCanvas;
    /// <summary>
    /// Flipped by Escape in Pause; while true the time scale is held at 0 every frame.
    /// </summary>
    public bool isPause;
    public GameObject Hand_1;
    public GameObject Hand_2;
    public SpriteRenderer hand_1;
    public Rigidbody2D hand_2;
    public Transform Hand_2_pos;
    public GameObject SkillEffect_X;
    public ParticleSystem Effect_Z;
    public ParticleSystem Effect_X;
    public GameObject Light_X;
    public GameObject SkillEffect_Down;
    public SpriteRenderer SkillEffect_C;
    public Image Hpbar;
    public Image Hpbar_;
    public Image StaBar;
    public Text Hptxt;

    bool comboPossible;
    /// <summary>
    /// True for the 0.25 s of a melee swing; it blocks jumping, sideways movement, hand turning and
    /// another swing.
    /// </summary>
    public bool isAttack;
    public bool isSkillDown;
    /// <summary>
    /// Set by Die; from then on Update runs only Pause and OnApplicationQuit skips saving.
    /// </summary>
    public bool isDie;
    bool isSkillZ;
    bool isSkillX;
    bool isSkillC;

    BoxCollider2D col;
    SpriteRenderer sprite;
    Rigidbody2D rigid;
    Animator anim;
    public Transform respawnPos;
    /// <summary>
    /// Local position from the previous Update, compared by CheckChangePosition to set isMoved.
    /// </summary>
    public Vector3 lastpos;
    public Transform wallChk;

    public float wallchkDistance;
    public LayerMask w_Layer;
    /// <summary>
    /// Set every Update from the wall ray. FixedUpdate clears it on landing and right after a wall
    /// jump.
    /// </summary>
    public bool isWall;
    public bool isMoved;
    /// <summary>
    /// Facing sign that Move sets to 1 or -1. It aims the wall ray, sends the wall jump the
    /// opposite way, and picks the side and rotation of spawned skills. At 0, UseSkill and Skill_4
    /// spawn nothing.
    /// </summary>
    public float isRight;
    /// <summary>
    /// Multiplies vertical speed on each physics step against a wall; e.g. 0.9 turns a speed of -5
    /// into -4.5 on that step.
    /// </summary>
    public float slipSpeed;
    public float wallJumpPower;
    /// <summary>
    /// True from a wall jump until FreezeX runs 0.3 s later, or until a physics step finds the wall
    /// again without Space held.
    /// </summary>
    public bool isWallJump;

    public GameObject Dontdestroy;

    /// <summary>
    /// Prefabs by index: 0-2 for pairs (1,2), (1,3) and (1,4); 3 then 4 for (2,3); 5 for (2,4); 6
    /// for (3,4).
    /// </summary>
    [Space(20f)]
    public GameObject[] Skill_;

    [Space(5f)] [Space(10f)] [Header("Sounds")] public AudioSource WalkSnd, JumpSnd, DashSnd, AttackSnd, HealSnd, HitSnd;

    void Awake()
    {
        // Only a stored "isNew" of "No" counts as a save; without it the Inspector values stand.
        if (PlayerPrefs.HasKey("isNew") && PlayerPrefs.GetString("isNew") == "No")
        {
            Load();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<BoxCollider2D>();
        sprite = GetComponent<SpriteRenderer>();
        rigid = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        // Destroy takes effect at the end of the frame, so the lines below still run.
        if (GameObject.Find("portal") == null)
        {
            Destroy(gameObject);
        }

        // Invoke timing uses scaled time, so refilling stops while paused.
        InvokeRepeating("StaCharge", 0.2f, 0.2f);

        // Marks the run as started so that quitting saves progress.
        isNew = "No";
    }

    // Update is called once per frame
    void Update()
    {
        Pause();

        if (!isDie && canMove)
        {
            HPManager();
            Stamanage();
            // The wall probe runs before the input block so the isWall check below uses this
            // frame's ray.
            Slip_wallJump();

            CheckChangePosition();

            // While plunging or touching a wall, normal jump, move, attack and skills are locked;
            // wall jumps are handled in FixedUpdate instead, and their push is not cut short.
            if (!isSkillDown && !isWall)
            {
                if (!isWallJump)
                {
                    Jump();
                    Move();
                    Attack();
                    Skill();
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Only while falling: a Map hit less than 0.5 units below the body counts as landing. For
        // example, a hit at 0.3 lands, while one at 0.7 is inside the 1-unit ray but ignored.
        if (rigid.velocity.y < 0)
        {
            Vector2 Wcast = rigid.position;

            RaycastHit2D raycastHit = Physics2D.Raycast(Wcast, Vector3.down, 1f, LayerMask.GetMask("Map"));

            if (raycastHit.collider != null)
            {
                if (raycastHit.distance < 0.5f)
                {
                    isWall = false;
                    anim.SetBool("isJump", false);
                    anim.SetBool("isSlip", false);
                    jumpCnt = 2;
                }
            }
        }

        // Space is read with GetKey, not GetKeyDown, so holding it is enough to jump off a wall.
        if (isWall)
        {
            anim.SetBool("isJump", false);
            //wall jump
            if (Input.GetKey(KeyCode.Space))
            {
                isWallJump = true;
                anim.SetBool("isJump", true);
                JumpSnd.Play();
                jumpCnt++;
                // Push is away from the wall and twice as strong upward; e.g. isRight 1 and
                // wallJumpPower 5 give (-5, 10).
                rigid.velocity = new Vector2(-isRight * wallJumpPower, 2f * wallJumpPower);

                // For 0.3 s Update skips Jump and Move, so no key can cancel the push off the wall.
                Invoke("FreezeX", 0.3f);
                // Further physics steps before Update checks the wall again give no more jumps.
                isWall = false;
            }

            else
            {
                // Without Space the body is held still sideways, its fall is scaled by slipSpeed
                // and any wall-jump lock ends.
                rigid.velocity = new Vector2(0, rigid.velocity.y * slipSpeed);
                isWallJump = false;
            }
        }
    }

    void FreezeX()
    {
        isWallJump = false;
    }

    /// <summary>
    /// Reapplies the time scale every frame, so it stays 0 while paused and is forced back to 1
    /// otherwise.
    /// </summary>
    void Pause()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPause = !isPause;
        }
        if (isPause == true)
        {
            PauseCanvas.SetActive(true);
            Time.timeScale = 0f;
        }
        if (isPause == false)
        {
            Time.timeScale = 1f;
            PauseCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// Hpbar is the front bar and Hpbar_ the trailing one. On damage, the front bar snaps to the
    /// new ratio and the red back bar eases down; on healing, the green back bar snaps up and the
    /// front bar eases up. The ease factor is (lerpTime / chipSpeed) squared, e.g. chipSpeed 2
    /// after 1 s gives 0.25. Because each frame lerps from the current fill, the bar closes in
    /// faster than that curve alone.
    /// </summary>
    void HPManager()
    {
        float Bfill = Hpbar.fillAmount;
        float Bfill_ = Hpbar_.fillAmount;
        float Bhp = curHp / MaxHp;

        if (Bfill_ > Bhp)
        {
            Hpbar_.color = new Color(1f, 0.5f, 0.5f);
            Hpbar.fillAmount = Bhp;
            lerpTime += Time.deltaTime;

            float percent = lerpTime / chipSpeed;
            percent *= percent;

            Hpbar_.fillAmount = Mathf.Lerp(Bfill_, Bhp, percent);
        }

        if (Bfill < Bhp)
        {
            Hpbar_.color = new Color(0.5f, 1f, 0.5f);
            Hpbar_.fillAmount = Bhp;
            lerpTime += Time.deltaTime;

            float percent = lerpTime / chipSpeed;
            percent *= percent;

            Hpbar.fillAmount = Mathf.Lerp(Bfill, Hpbar_.fillAmount, percent);
        }

        // Clamping follows the bar update, which used the raw ratio. The text rounds to whole
        // numbers, so 37.6 of 100 shows "38 / 100".
        curHp = Mathf.Clamp(curHp, 0, MaxHp);

        Hptxt.text = curHp.ToString("0") + " / " + MaxHp.ToString("0");

        // Once Die sets isDie, Update stops calling HPManager, so Die runs a single time.
        if (curHp <= 0)
        {
            Die();
        }
    }

    void Stamanage()
    {
        curSta = Mathf.Clamp(curSta, 0, maxSta);
        // E.g. 45 of 100 fills the bar to 0.45.
        StaBar.fillAmount = curSta / maxSta;
    }

    void StaCharge()
    {
        // No upper bound here; Stamanage caps it, but only on frames when Update reaches it.
        curSta++;
    }

    void Move()
    {
        // Right is checked after left, so holding both arrows leaves the player moving and facing
        // right.
        if (Input.GetKey(KeyCode.LeftArrow) && !isAttack && !isSkillZ)
        {
            if (!isWall || isRight != -1)
            {
                isRight = -1f;
                sprite.flipX = true;
                rigid.velocity = new Vector2(-1 * moveSpeed, rigid.velocity.y);
                anim.SetBool("Walk", true);
            }
        }
        if (Input.GetKey(KeyCode.RightArrow) && !isAttack && !isSkillZ)
        {
            if (!isWall || isRight != 1)
            {
                isRight = 1f;
                sprite.flipX = false;
                rigid.velocity = new Vector2(1 * moveSpeed, rigid.velocity.y);
                anim.SetBool("Walk", true);
            }
        }
        // The melee hand mirrors to the facing side 0.4 units out; a dash does not block this,
        // only a swing does.
        if (Input.GetKey(KeyCode.LeftArrow) && !isAttack)
        {
            hand_1.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            hand_1.gameObject.transform.localPosition = new Vector3(-0.4f, 0f, 0f);
        }
        if (Input.GetKey(KeyCode.RightArrow) && !isAttack)
        {
            hand_1.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            hand_1.gameObject.transform.localPosition = new Vector3(0.4f, 0f, 0f);
        }

        // With no arrow held, horizontal speed drops to 0 at once.
        if (!Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow))
        {
            anim.SetBool("Walk", false);
            rigid.velocity = new Vector2(0, rigid.velocity.y);
        }
    }

    public void WalkSoundManage()
    {
        WalkSnd.Play();
    }

    void CheckChangePosition()
    {
        // isMoved is true only on frames where the local position changed.
        if (lastpos != transform.localPosition)
        {
            lastpos = transform.localPosition;
            isMoved = true;
        }
        else isMoved = false;
    }

    void Jump()
    {
        if (Input.GetKeyDown(KeyCode.Space) && !isWall && !isAttack && !isSkillDown && !isSkillC && jumpCnt > 0)
        {
            // Zeroing velocity first gives every jump the same height; the impulse then adds
            // jumpPower divided by mass to the upward speed.
            rigid.velocity = new Vector3(0, 0, 0);
            rigid.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
            anim.SetBool("isJump", true);
            JumpSnd.Play();
            jumpCnt--;
        }
    }

    void Slip_wallJump()
    {
        // A hit on w_Layer within wallchkDistance in the facing direction counts as wall contact
        // and drives the slip animation.
        isWall = Physics2D.Raycast(wallChk.position, Vector2.right * isRight, wallchkDistance, w_Layer);
        Debug.DrawRay (wallChk.position, Vector2.right * isRight, Color.red, wallchkDistance);
        anim.SetBool("isSlip", isWall);
    }

    void Die()
    {
        isDie = true;
        curMap = 0;
        Time.timeScale = 0.7f;
        anim.SetTrigger("isDie");
        MainCam.GetComponent<FollowCamera>().offset = new Vector3(0, 0, 0);
        // This loop finishes inside this one call, leaving the size just below 1 before the next
        // frame is drawn.
        while (MainCam.GetComponent<Camera>().orthographicSize >= 1)
        {
            MainCam.GetComponent<Camera>().orthographicSize -= 0.005f * Time.deltaTime;
        }
        // Invoke counts scaled time, so the delay stretches when time runs slower and halts while
        // paused.
        Invoke("DieCanvas_active", 2f);
    }

    void DieCanvas_active()
    {
        DieCanvas.SetActive(true);
    }

    void Attack()
    {
        // flipX picks the coroutine; both have the same body, showing Hand_1 and holding isAttack
        // for 0.25 s.
        if (Input.GetKeyDown(KeyCode.LeftControl) && sprite.flipX && !isAttack)
        {
            StartCoroutine("AttackMotion_L");
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) && !sprite.flipX && !isAttack)
        {
            StartCoroutine("AttackMotion_R");
        }
    }

    IEnumerator AttackMotion_L()
    {
        Hand_1.SetActive(true);
        isAttack = true;
        AttackSnd.Play();
        yield return new WaitForSeconds(0.25f);
        Hand_1.SetActive(false);
        isAttack = false;
        yield return null;
    }
    IEnumerator AttackMotion_R()
    {
        Hand_1.SetActive(true);
        isAttack = true;
        AttackSnd.Play();
        yield return new WaitForSeconds(0.25f);
        Hand_1.SetActive(false);
        isAttack = false;
        yield return null;
    }

// 5hit combo attack, not used now
    void Combo()
    {
        // Time accumulates only once comboCnt is above 0. ComboAtk starts on any call where the
        // count is 5, 10 or another nonzero multiple of 5. After comTime has passed, the count
        // drops to 0.
        if (comboCnt > 0)
        {
            curComTime += Time.deltaTime;
        }
        if (comboCnt % 5 == 0 && comboCnt != 0)
        {
            StartCoroutine("ComboAtk");
        }
        if (curComTime > comTime)
        {
            comboCnt = 0;   
        }
        // Spawn point 0.5 units ahead in the facing direction and 0.5 up.
        Hand_2_pos.localPosition = new Vector3(0.5f * isRight, 0.5f, 0);
    }
    IEnumerator ComboAtk()
    {
        Hand_2.SetActive(true);
        Hand_2.transform.position = Hand_2_pos.position;
        hand_2.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.5f);
        // After a still 0.5 s, the hand drops at 15 units/s if it is above local y -0.1; otherwise
        // it stays put.
        if (Hand_2.transform.localPosition.y > -0.1f)
        {
            hand_2.velocity = Vector2.down * 15f;
        }
        else hand_2.velocity = Vector2.zero;
        yield return new WaitForSeconds(0.5f);
        Hand_2.SetActive(false);
    }

    void Skill()
    {
        // With both arrows held only the left dash starts, because Dash_L sets isSkillZ before its
        // first yield, ahead of the right check.
        if (Input.GetKeyDown(KeyCode.Z) && Input.GetKey(KeyCode.LeftArrow)
         && !isSkillZ && !isSkillX && !isSkillC && !isSkillDown && curSta >= 30)
        {
            StartCoroutine("Dash_L");
        }
        if (Input.GetKeyDown(KeyCode.Z) && Input.GetKey(KeyCode.RightArrow)
         && !isSkillZ && !isSkillX && !isSkillC && !isSkillDown && curSta >= 30)
        {
            StartCoroutine("Dash_R");
        }
        // The plunge needs the jump count changed from 2, which only happens in the air after a
        // jump or wall jump.
        if (Input.GetKeyDown(KeyCode.X) && !isSkillZ && !isSkillX && !isSkillC && jumpCnt != 2 && curSta >= 20)
        {
            StartCoroutine("Skill_Down");
        }
    }

    public void ShakeCam(float shakeTime = .2f, float shakeIntensity = .1f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        // Stopping by name first keeps two shakes from fighting over the camera.
        StopCoroutine("CamShake");
        StartCoroutine("CamShake");
    }

    IEnumerator CamShake()
    {
        // The start is captured once; each frame the camera sits at a random point within
        // shakeIntensity of it, and it returns exactly there at the end.
        Vector3 startPos = MainCam.transform.position;
        
        while (shakeTime > 0)
        {
            MainCam.transform.position = startPos + Random.insideUnitSphere * shakeIntensity;
            shakeTime -= Time.deltaTime;

            yield return null;
        }

        MainCam.transform.position = startPos;
    }

    IEnumerator Dash_L()
    {
        // Spends 30 stamina and moves to layer 11 for 1 s. The sideways DashPower lasts only 0.05
        // s, after which both velocity axes are zeroed, halting any fall for that instant.
        StopCoroutine("Skill_X");

        isSkillX = false;
        isSkillZ = true;

        combostep = 0;
        curSta -= 30;
        gameObject.layer = 11;

        rigid.velocity = new Vector2(DashPower * -1f, rigid.velocity.y);

        anim.SetTrigger("Dash");
        DashSnd.Play();
        Effect_Z.Play();

        ShakeCam(0.2f, 0.1f);

        yield return new WaitForSeconds(0.05f);

        rigid.velocity = new Vector2(0, 0);
        isSkillZ = false;

        yield return new WaitForSeconds(0.95f);

        gameObject.layer = 6;
    }
    /// <summary>
    /// Same as Dash_L, with the push to the right.
    /// </summary>
    IEnumerator Dash_R()
    {
        StopCoroutine("Skill_X");

        isSkillX = false;
        isSkillZ = true;

        combostep = 0;
        curSta -= 30;
        gameObject.layer = 11;

        rigid.velocity = new Vector2(DashPower * 1f, rigid.velocity.y);

        anim.SetTrigger("Dash");
        DashSnd.Play();
        Effect_Z.Play();

        ShakeCam(0.2f, 0.1f);

        yield return new WaitForSeconds(0.05f);

        rigid.velocity = new Vector2(0, 0);
        isSkillZ = false;

        yield return new WaitForSeconds(0.95f);

        gameObject.layer = 6;
    }

    IEnumerator Skill_Down()
    {
        // Holds the body in the air for 0.5 s with gravity off, then sets gravity scale to 1 and
        // slams down with a downPower impulse. isSkillDown and layer 12 stay until
        // OnCollisionStay2D meets a Map collider.
        StopCoroutine("Skill_X");

        isSkillX = false;
        isSkillDown = true;

        combostep = 0;
        curSta -= 20;
        gameObject.layer = 12;

        rigid.velocity = new Vector3(0, 0, 0);
        rigid.gravityScale = 0f;

        anim.SetBool("isSkillDown", true);
        anim.SetBool("isSkillDown", false);
        anim.SetTrigger("SkillDown");
        yield return new WaitForSeconds(0.5f);
        rigid.gravityScale = 1f;
        rigid.AddForce(Vector3.down * downPower, ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.1f);
    }

    public void UseSkill(int first, int second)
    {
        // Costs 15 stamina on every call, even for a pair that matches nothing. Pairs are ordered,
        // so (1,2) spawns a skill and (2,1) does not. A spawn sits 0.5 units on the facing side,
        // turned 180 degrees about Y when facing left.
        curSta -= 15;

        if (first == 1 && second == 2)
        {
            if (isRight == 1)
            {
                Instantiate(Skill_[0], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
            }
            if (isRight == -1)
            {
                Instantiate(Skill_[0], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
            }
        }
        if (first == 1 && second == 3)
        {
            if (isRight == 1)
            {
                Instantiate(Skill_[1], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
            }
            if (isRight == -1)
            {
                Instantiate(Skill_[1], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
            }
        }

            if (first == 1 && second == 4)
        {
            if (isRight == 1)
            {
                Instantiate(Skill_[2], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
            }
            if (isRight == -1)
            {
                Instantiate(Skill_[2], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
            }
        }

        if (first == 2 && second == 3)
        {
            StartCoroutine("Skill_4", isRight);
        }

        if (first == 2 && second == 4)
        {
            if (isRight == 1)
            {
                Instantiate(Skill_[5], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
            }
            if (isRight == -1)
            {
                Instantiate(Skill_[5], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
            }
        }

        if (first == 3 && second == 4)
        {
            if (isRight == 1)
            {
                Instantiate(Skill_[6], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
            }
            if (isRight == -1)
            {
                Instantiate(Skill_[6], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
            }
        }
    }

    /// <summary>
    /// dir is fixed at the call, but the second spawn uses the player's position 0.5 s later.
    /// </summary>
    IEnumerator Skill_4(float dir)
    {
        if (dir == 1)
        {
            Instantiate(Skill_[3], transform.position + new Vector3(0.5f,0,0), Quaternion.Euler(0, 0, 0));
            yield return new WaitForSeconds(0.5f);
            Instantiate(Skill_[4], transform.position + new Vector3(0.5f, 0,0), Quaternion.Euler(0, 0, 0));
        }
        if (dir == -1)
        {
            Instantiate(Skill_[3], transform.position + new Vector3(-0.5f,0,0), Quaternion.Euler(0, 180, 0));
            yield return new WaitForSeconds(0.5f);
            Instantiate(Skill_[4], transform.position + new Vector3(-0.5f, 0,0), Quaternion.Euler(0, 180, 0));
        }
    }

    public void Damaged(float damage)
    {
        // Restarting the flash lets each hit show a full 0.1 s red. Zeroing lerpTime starts a
        // fresh bar ease. HP can fall below 0 here until HPManager clamps it and calls Die.
        StopCoroutine("Damaged_Effect");
        lerpTime = 0f;
        curHp -= damage;
        HitSnd.Play();
        StartCoroutine("Damaged_Effect");
    }

    IEnumerator Damaged_Effect()
    {
        sprite.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
    }

    public void RestoreHP(float healAmount)
    {
        // curHp can exceed MaxHp until HPManager clamps it.
        lerpTime = 0f;
        curHp += healAmount;
        HealSnd.Play();
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Stay fires on every physics step while touching, but clearing isSkillDown makes this run
        // once per plunge.
        if (collision.collider.tag == "Map" && isSkillDown)
        {
            isSkillDown = false;
            this.gameObject.layer = 6;
            jumpCnt = 2;
            Instantiate(SkillEffect_Down, transform.position + new Vector3(0, 0.055f, 0), Quaternion.identity);
            ShakeCam(0.2f, 0.1f);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Moves the player to respawnPos without damage and without changing velocity.
        if (collision.tag == "Trap")
        {
            transform.position = respawnPos.position;
        }
    }

    void OnApplicationQuit()
    {
        // A dead player saves nothing, or its 0 HP would kill it again at the next start.
        if (isNew == "No" && !isDie)
        {
            Save();
        }
    }

    void Save()
    {
        // Only these four values are saved; position and the jump count are not.
        PlayerPrefs.SetString("isNew", isNew);
        PlayerPrefs.SetInt("curMap", curMap);
        PlayerPrefs.SetFloat("curHp", curHp);
        PlayerPrefs.SetFloat("curSta", curSta);
    }

    void Load()
    {
        curMap = PlayerPrefs.GetInt("curMap");
        // E.g. curMap 3 loads "1-3", while 0 stays in the current scene. LoadScene switches on the
        // next frame, so the values below are still set here.
        if (curMap == 11)
        {
            SceneManager.LoadScene("Boss1Scene");
        }
        else if (curMap != 0)
        {
            SceneManager.LoadScene("1-" + curMap.ToString());
        }
        curHp = PlayerPrefs.GetFloat("curHp");
        curSta = PlayerPrefs.GetFloat("curSta");
    }

    public void reset()
    {
        // "Yes" keeps OnApplicationQuit from saving until a later Start sets it back to "No".
        isNew = "Yes";
        PlayerPrefs.DeleteKey("isNew");
        PlayerPrefs.DeleteKey("curMap");
        PlayerPrefs.DeleteKey("curHp");
        PlayerPrefs.DeleteKey("curSta");
        SceneManager.LoadScene("tutorial");
        Destroy(Dontdestroy);
    }
}
