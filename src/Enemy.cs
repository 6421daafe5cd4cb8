/*
 * Patrolling enemy. Think picks a walk direction every 3 or 4 seconds, FixedUpdate applies it and
 * turns back at ledges, and StateManage flips the sprite and sets the walk animation. Hits arrive
 * through Damaged, which lowers health, knocks the enemy back and shakes the camera, while
 * HPManager eases two health bars. At zero health, Update either lays the enemy dead or, for the
 * splitting variants, replaces it with smaller copies.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
    public int nextmove;
    public float maxHp;
    public float curHp;
    public float lerpTime;
    public float chipSpeed;
    public float shakeTime;
    public float shakeIntensity;

    public GameObject MainCam;
    public GameObject HpBar,hudDamagetxt;
    public GameObject Enemy_4_2,Enemy_4_3,Enemy_4_attackRange;

    public ParticleSystem Hit_PS;

    public Image Hpbar, Hpbar_;

    public bool isHit,isDied,isEnemy_4_1,isEnemy_4_2,isEnemy_4_3;
    public Vector2 HitPos;

    public SpriteRenderer sprite;
    public Rigidbody2D rigid;
    BoxCollider2D col;
    public Animator anim;

    [Space(15),Header("Sound")]public AudioSource HitSnd;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        rigid = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        MainCam = GameObject.Find("Main Camera");
        
        Think();
    }

    void Update()
    {
        HPManager();
        StateManage();
        if (curHp <= 0f)
        {
            // Plain enemies stop, lose their collider and gravity so the body holds still, and
            // play the death animation. This branch repeats every frame while health stays at 0.
            if(isEnemy_4_1 == false && isEnemy_4_2 == false)
            {
                isDied = true;
                gameObject.tag = "enemy_died";
                anim.SetBool("isDied", true);
                nextmove = 0;
                rigid.velocity = new Vector2(0f, 0f);
                col.enabled = false;
                rigid.gravityScale = 0f;
                gameObject.layer = 9;
            }

            // The first splitting stage throws two Enemy_4_2 copies up and out, one to each side.
            // Destroy acts at frame end, so the split happens once. If both flags are set, no
            // branch runs.
            if(isEnemy_4_1 == true && isEnemy_4_2 == false)
            {
                GameObject clone = Instantiate(Enemy_4_2, gameObject.transform.position, Quaternion.identity);
                GameObject clone_ = Instantiate(Enemy_4_2, gameObject.transform.position, Quaternion.identity);
                clone.GetComponent<Rigidbody2D>().AddForce(new Vector2(-3f,2f), ForceMode2D.Impulse);
                clone_.GetComponent<Rigidbody2D>().AddForce(new Vector2(3f,2f), ForceMode2D.Impulse);
                Destroy(gameObject);
            }

            // The second stage throws four Enemy_4_3 copies in a fan: two wide and low, two narrow
            // and high.
            if(isEnemy_4_1 == false && isEnemy_4_2 == true)
            {
                GameObject clone = Instantiate(Enemy_4_3, gameObject.transform.position, Quaternion.identity);
                GameObject clone1 = Instantiate(Enemy_4_3, gameObject.transform.position, Quaternion.identity);
                GameObject clone2 = Instantiate(Enemy_4_3, gameObject.transform.position, Quaternion.identity);
                GameObject clone3 = Instantiate(Enemy_4_3, gameObject.transform.position, Quaternion.identity);

                clone.GetComponent<Rigidbody2D>().AddForce(new Vector2(-6f,2f), ForceMode2D.Impulse);
                clone1.GetComponent<Rigidbody2D>().AddForce(new Vector2(-2f,4f), ForceMode2D.Impulse);
                clone2.GetComponent<Rigidbody2D>().AddForce(new Vector2(2f,4f), ForceMode2D.Impulse);
                clone3.GetComponent<Rigidbody2D>().AddForce(new Vector2(6f,2f), ForceMode2D.Impulse);
                
                Destroy(gameObject);
            }
        }
    }

    void StateManage()
    {
        if(nextmove == -1)
        {
            // The unflipped sprite is used for leftward movement.
            sprite.flipX = false;
            anim.SetBool("isWalk", true);
        }
        if(nextmove == 0)
        {
            anim.SetBool("isWalk", false);
        }
        if(nextmove == 1)
        {
            sprite.flipX = true;
            anim.SetBool("isWalk", true);
        }
    }

    void FixedUpdate()
    {
        // Skipped during the 0.1 s hit window so the knockback impulse is not overwritten.
        if(isHit == false)
            rigid.velocity = new Vector2(nextmove, rigid.velocity.y);

        // Probes 0.3 units ahead in the walk direction for Map ground within 0.7 units below.
        Vector2 fronVec = new Vector2(rigid.position.x + nextmove * 0.3f, rigid.position.y);
        Debug.DrawRay(fronVec, Vector3.down *0.7f, Color.green);
        RaycastHit2D rayHit = Physics2D.Raycast(fronVec, Vector3.down,0.7f, LayerMask.GetMask("Map"));
    
        if(rayHit.collider == null)
        {
            nextmove = nextmove * -1;
            // Dropping the pending Think and scheduling a new one keeps the reversal for 3 or 4
            // seconds. While the enemy has no ground under it, this runs every physics step and
            // pushes Think back each time.
            CancelInvoke();

            Invoke("Think", Random.Range(3, 5));
        }           

    }

    void HPManager()
    {
        float fillb = Hpbar.fillAmount;
        float fillf = Hpbar_.fillAmount;
        float hFraction = curHp / maxHp;
        
        // A drain tints the trailing bar reddish, and healing tints it green. The timing matches
        // the boss bars: with chipSpeed 1, the ease factor is 0.25 half a second after a hit.
        if(fillf > hFraction)
        {
            Hpbar_.color = new Color(1f, 0.5f, 0.5f);
            Hpbar.fillAmount = hFraction;
         
            lerpTime += Time.deltaTime;
            float percentComplete = lerpTime / chipSpeed;
            percentComplete = percentComplete * percentComplete;
            Hpbar_.fillAmount = Mathf.Lerp(fillf, hFraction, percentComplete);
        }

        if(fillb < hFraction)
        {
            Hpbar_.color = new Color(.5f, 1f, 0.5f);
            Hpbar_.fillAmount = hFraction;

            lerpTime += Time.deltaTime;
            float percentComplete = lerpTime / chipSpeed;
            percentComplete = percentComplete * percentComplete;
            Hpbar.fillAmount = Mathf.Lerp(fillb, Hpbar_.fillAmount, percentComplete);
        }

        curHp = Mathf.Clamp(curHp, 0, maxHp);
    }

    public void Die()
    {
        Destroy(gameObject);
    }

    public void Think()
    {
        // The int Range excludes 2, so nextmove is -1, 0 or 1: left, stand or right.
        nextmove = Random.Range(-1, 2);
        Invoke("Think", Random.Range(3, 5));
    }

    IEnumerator Damaged(float damage)
    {
        // Each hit starts the trailing bar's ease again.
        lerpTime = 0f;
        curHp -= damage;
        GameObject TxtClone =Instantiate(hudDamagetxt, transform.position + new Vector3(0,0,1f), Quaternion.identity);
        TxtClone.GetComponent<DamageTxt>().damage = damage;

        sprite.color = Color.red;
        isHit = true;
        Ondamaged();
        Hit_PS.Play();
        ShakeCam();

        yield return new WaitForSeconds(0.1f);

        sprite.color = Color.white;
        isHit = false;
    }

    void Ondamaged()
    {
        // HitPos is only read here. An enemy to the right of it is pushed right; otherwise it is
        // pushed left, including when the x values are equal. The impulse is (±1.3, 1.3).
        int dirc = transform.position.x - HitPos.x > 0 ? 1 : -1;
        rigid.AddForce(new Vector2(dirc, 1) * 1.3f, ForceMode2D.Impulse);
        anim.SetTrigger("isHit");
        HitSnd.Play();
    }

    public void ShakeCam(float shakeTime = 0.2f, float shakeIntensity = 0.1f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        // StopCoroutine by name matches the coroutine started by name, so a new hit restarts the
        // shake.
        StopCoroutine("CamShake");
        StartCoroutine("CamShake");
    }

    IEnumerator CamShake()
    {
        Vector3 startPos = MainCam.transform.position;

        while(shakeTime > 0f)
        {
            MainCam.transform.position = startPos + Random.insideUnitSphere * shakeIntensity;
            shakeTime -= Time.deltaTime;
            yield return null;
        }

        MainCam.transform.position = startPos;
    }
}
