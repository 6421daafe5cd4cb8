using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Training dummy where sprites[0] means standing and sprites[1] means down. Going down starts a
/// countdown, and at zero it respawns with full HP.
/// </summary>
public class Training : MonoBehaviour
{
    public float maxHp;
    public float curHp;

    private float lerpTime;
    public float chipSpeed;
    public Image Hpbar;
    public Image Hpbar_;
    
    private bool isHit;
    private SpriteRenderer sprite;

    public ParticleSystem Hit_PS;
    public GameObject hudDamagetxt;
    public AudioSource audio;

    public GameObject MainCam;
    public float shakeTime;
    public float shakeIntensity;
    public Vector2 HitPos;
    public Text timer;
    public Sprite[] sprites;

    public float maxCool;
    public float curCool;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        MainCam = GameObject.Find("Main Camera");
    }

    void Update()
    {
        HPManager();
        // Counts down only while the timer object is active, which is only after Die. "f0" rounds,
        // so 2.6 shows as 3.
        timer.text = curCool.ToString("f0");
        if (timer.gameObject.activeSelf)
        {
            curCool -= Time.deltaTime;
        }
        // maxCool must be above 0. Otherwise reSpawn runs again every frame.
        if (curCool <= 0)
        {
            reSpawn();
        }
    }

    void HPManager()
    {
        float preFillamount = Hpbar.fillAmount;   // 변경 전 체력량
        float preFillamount_ = Hpbar_.fillAmount; // 변경 후 체력량
        float curFillamount = curHp / maxHp;      // 현재 체력량 / 최대 체력

        if (preFillamount_ > curFillamount)       // 데미지를 입었을경우 (현재 체력이 감소한 경우)
        {
            Hpbar_.color = new Color(1f, 0.5f, 0.5f); // HP basr 색 변경
            Hpbar.fillAmount = curFillamount;     // 피격 시 즉시 감소
            lerpTime += Time.deltaTime;           // hp가 서서히 감소되도록

            // Same eased trailing bar as Stone. With chipSpeed 1 and lerpTime 0.5, it covers a
            // quarter of the remaining gap.
            float percent = lerpTime / chipSpeed; // 뒷 배경 HP바가 서서히 감소할 속도
            percent *= percent;

            Hpbar_.fillAmount = Mathf.Lerp(preFillamount_, curFillamount, percent);
        }
        if (preFillamount < curFillamount)              // 힐 하는 경우 (현재 체력이 증가하는 경우)
        {
            Hpbar_.color = new Color(0.5f, 1f, 0.5f);   // HP basr 색 변경
            Hpbar_.fillAmount = curFillamount;          // 즉시 증가
            lerpTime += Time.deltaTime;                 // hp가 서서히 증가 되도록

            float percent = lerpTime / chipSpeed;       // 뒷 배경 HP바가 서서히 증가할 속도
            percent *= percent;

            Hpbar.fillAmount = Mathf.Lerp(preFillamount, Hpbar_.fillAmount, percent);
        }
        // The sprite check makes Die run once per knockdown, so hits while down don't restart the
        // timer.
        if (curHp <= 0 && sprite.sprite == sprites[0])
        {
            Die();
        }
        curHp = Mathf.Clamp(curHp, 0, maxHp); // hp를 0~최대체력으로 제한
    }

    IEnumerator Damaged(float damage)
    {
        // Each hit starts the trailing bar's ease again; reSpawn does the same for the heal.
        lerpTime = 0f;
        curHp -= damage;
        // The popup spawns 1 unit further along z than the dummy.
        Instantiate(hudDamagetxt, transform.position + new Vector3(0,0,1), Quaternion.identity).GetComponent<DamageTxt>().damage = damage;
        sprite.color = Color.red;
        isHit = true;
        Hit_PS.Play();
        audio.Play();
        ShakeCam(0.2f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
        isHit = false;
    }

    void Die()
    {
        timer.gameObject.SetActive(true);
        sprite.sprite = sprites[1];
        // With this tag, Skill_Down hits are ignored until reSpawn sets "training" again.
        this.tag = "trainingDie";
    }

    void reSpawn()
    {
        lerpTime = 0f;
        curHp = maxHp;
        curCool = maxCool;
        timer.gameObject.SetActive(false);
        sprite.sprite = sprites[0];
        this.tag = "training";
    }

    /// <summary>
    /// Shakes the camera found by name in Start and puts it back where the shake began.
    /// </summary>
    public void ShakeCam(float shakeTime = 0.2f, float shakeIntensity = 0.1f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        StopCoroutine("CamShake");
        StartCoroutine("CamShake");
    }

    IEnumerator CamShake()
    {
        Vector3 startPos = MainCam.transform.position;
        while (shakeTime > 0f)
        {
            MainCam.transform.position = startPos + Random.insideUnitSphere * shakeIntensity;
            shakeTime -= Time.deltaTime;
            yield return null;
        }
        MainCam.transform.position = startPos;
    }
}
