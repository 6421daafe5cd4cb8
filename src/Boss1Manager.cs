/*
 * Runs a boss fight as a loop. The boss teleports to a random spot and starts one of four attack
 * coroutines, which spawn prefabs and then clear isPattern so Update picks the next attack. Hits
 * go through Damaged, which lowers health, shows a damage number, flashes red and shakes the
 * camera, while HPManager eases two health bars toward the new fraction. At zero health, Die stops
 * the loop, turns on the portal and starts a long shake and a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Boss1Manager : MonoBehaviour
{
    public float MaxHp;
    public float curHp;
    private float lerpTime;
    public float chipSpeed;

    public Image Hpbar;
    public Image Hpbar_;

    public GameObject hudDamagetxt;
    private SpriteRenderer sprite;
    private bool isHit;
    public ParticleSystem Hit_PS;
    public AudioSource HitSnd,teleportSnd;

    GameObject MainCam;
    float shakeTime;
    float shakeIntensity;

    public GameObject Pattern1,Pattern2,Pattern3,Pattern4;
    /// <summary>
    /// isPattern is true while an attack runs; Start holds it true for the first two seconds, so
    /// the first attack begins after that pause.
    /// </summary>
    bool isPattern;

    /// <summary>
    /// Teleport targets; the array must hold at least one entry, or the random index is out of
    /// range.
    /// </summary>
    public Transform[] ranPos;

    bool isDied;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        MainCam = GameObject.Find("Main Camera");

        isPattern = true;
        Invoke("Pattern_ready", 2f);
    }

    void Update()
    {
        HPManager();
        if(isPattern == false && isDied == false) Pattern();
        // The portal is hidden again each frame until the boss dies.
        if(isDied == false) portal.SetActive(false);
    }

    void HPManager()
    {
        float fillb = Hpbar.fillAmount;
        float fillf = Hpbar_.fillAmount;
        float hFraction = curHp / MaxHp;
        
        // On damage, Hpbar snaps to the new fraction and Hpbar_ trails behind. Example: MaxHp 100
        // and curHp 70 give 0.7; with chipSpeed 1, 0.5 s later the factor is 0.5 squared, 0.25.
        // The Lerp starts from the current fill each frame, so the trailing bar closes faster than
        // the factor alone suggests, and it sits at 0.7 once the factor reaches 1.
        if(fillf > hFraction)
        {
            Hpbar.fillAmount = hFraction;
         
            // Damaged resets lerpTime, so each drain eases in from the start.
            lerpTime += Time.deltaTime;
            float percentComplete = lerpTime / chipSpeed;
            percentComplete = percentComplete * percentComplete;
            Hpbar_.fillAmount = Mathf.Lerp(fillf, hFraction, percentComplete);
        }

        // Healing is the mirror case: Hpbar_ jumps up and Hpbar eases up to it.
        if(fillb < hFraction)
        {
            Hpbar_.fillAmount = hFraction;

            lerpTime += Time.deltaTime;
            float percentComplete = lerpTime / chipSpeed;
            percentComplete = percentComplete * percentComplete;
            Hpbar.fillAmount = Mathf.Lerp(fillb, Hpbar_.fillAmount, percentComplete);

        }

        // Clamping comes after the fraction is read, so one frame may use a negative curHp; it is
        // 0 from then on.
        curHp = Mathf.Clamp(curHp, 0, MaxHp);

        if(curHp <= 0 && !isDied)
        {
            // isDied makes Die run once, so the death shake and the fade run to their end.
            Die();
            
        }
    }

    void Die()
    {
        isDied = true;
        gameObject.layer = 18;
        portal.SetActive(true);
        // Attack coroutines, the hit flash and any shake are stopped first; the death shake and
        // the fade start after this, so they are not cut off.
        StopAllCoroutines();
        DieShakeCam();
        Fade();
    }
    
    void Pattern_ready()
    {
        isPattern = false;
    }

    void Pattern()
    {
        isPattern = true;
        transform.position = ranPos[Random.Range(0, ranPos.Length)].position;
        teleportSnd.Play();
        // The int Range excludes its upper bound, so i is 1 to 4, one value per attack.
        int i = Random.Range(1,5);

        switch (i)
        {
            case 1:
                StartCoroutine("pattern1");
                break;

            case 2:
                StartCoroutine("pattern2");
                break;

            case 3:
                StartCoroutine("pattern3");
                break;

            case 4:
                StartCoroutine("pattern4");
                break;
        }
    }

    /// <summary>
    /// Each attack ends by clearing isPattern. This one takes 4 s. pattern2 takes 6 s (five spawns
    /// a second apart plus one second), pattern3 takes 6 s, and pattern4 takes 6 s (ten spawns half
    /// a second apart plus one second).
    /// </summary>
    IEnumerator pattern1()
    {
        Instantiate(Pattern1, Vector3.zero, Quaternion.identity);
        yield return new WaitForSeconds(4f);
        isPattern = false;
    }

    IEnumerator pattern2()
    {
        for(int i = 0; i < 5; i++)
        {         
            // x is a whole number from -8 to 8; y is any value from -0.5 to 3.5.
            Instantiate(Pattern2, new Vector3(Random.Range(-8,9), Random.Range(-.5f, 3.5f)), Quaternion.identity);
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(1f);
        isPattern = false;
    }

    IEnumerator pattern3()
    {
        Instantiate(Pattern3, new Vector3(Random.Range(-5,6), Random.Range(3f,3.5f)), Quaternion.identity);
        yield return new WaitForSeconds(6f);
        isPattern = false;
    }

    IEnumerator pattern4()
    {
        for(int i = 0; i < 10; i++)
        {
            Instantiate(Pattern4, new Vector3(Random.Range(-8,9), Random.Range(-2.5f, 3.5f)), Quaternion.identity);
            yield return new WaitForSeconds(.5f);
        }
        yield return new WaitForSeconds(1f);
        isPattern = false;
    }
    
    IEnumerator Damaged(float damage)
    {
        lerpTime = 0f;
        curHp -= damage;
        GameObject TxtClone = Instantiate(hudDamagetxt, transform.position + new Vector3(0,0,-1f), Quaternion.identity);
        TxtClone.GetComponent<DamageTxt>().damage = damage;

        sprite.color = Color.red;
        isHit = true;
        HitSnd.Play();
        Hit_PS.Play();
        ShakeCam();

        yield return new WaitForSeconds(0.1f);

        sprite.color = Color.white;
        isHit = false;
    }

    /// <summary>
    /// The two shake entries differ only in their defaults. Both restart CamShake, which reads the
    /// shared shakeTime and shakeIntensity fields; the parameters shadow those fields, hence this.
    /// </summary>
    public void ShakeCam(float shakeTime = 0.2f, float shakeIntensity = 0.1f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        StopCoroutine("CamShake");
        StartCoroutine("CamShake");
    }

    public void DieShakeCam(float shakeTime = 5f, float shakeIntensity = 0.15f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        StopCoroutine("CamShake");
        StartCoroutine("CamShake");
    }

    /// <summary>
    /// Jitters the camera inside a sphere of radius shakeIntensity around where it stood when the
    /// shake began, counting shakeTime down by frame time, then puts it back. Example: the 0.2 s
    /// default at 60 fps gives about 12 jittered frames.
    /// </summary>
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

    public GameObject portal;
    float F_time = 1f;
    float time;
    public void Fade() => StartCoroutine("FadeFlow");

    IEnumerator FadeFlow()
    {
        time = 0f;
        // The sprite is turned black at full alpha before it fades out.
        sprite.color = new Color(0f, 0f, 0f, 1f);
        Color alpha = sprite.color;
        // Fades from alpha 1 to 0; the loop ends once the sprite is clear.
        while(alpha.a > 0f)
        {
            // With F_time 1, alpha goes from 1 to 0 over about one second.
            time += (Time.deltaTime / F_time);
            alpha.a = Mathf.Lerp(1, 0, time);
            sprite.color = alpha;
            yield return null;
        }
        yield return null;
    }
}
