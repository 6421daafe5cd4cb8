using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stone : MonoBehaviour
{
    public float curHp;
    public float maxHp;

    public Image Hpbar;
    public Image Hpbar_;
    private float lerpTime;
    public float chipSpeed;
    private float shakeTime;
    private float shakeIntensity;
    private Vector3 startPos;
    private SpriteRenderer sprite;
    private AudioSource audio;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        audio = GetComponent<AudioSource>();
        startPos = transform.position;
    }

    void Update()
    {
        // Hpbar drops at once on damage while Hpbar_ trails behind in red. On healing the roles
        // swap and Hpbar_ turns green.
        float preFillamount = Hpbar.fillAmount;   // 변경 전 체력량
        float preFillamount_ = Hpbar_.fillAmount; // 변경 후 체력량
        float curFillamount = curHp / maxHp;      // 현재 체력량 / 최대 체력

        if (preFillamount_ > curFillamount)       // 데미지를 입었을경우 (현재 체력이 감소한 경우)
        {
            Hpbar_.color = new Color(1f, 0.5f, 0.5f); // HP basr 색 변경
            Hpbar.fillAmount = curFillamount;     // 피격 시 즉시 감소
            lerpTime += Time.deltaTime;           // hp가 서서히 감소되도록
            
            // Squaring eases in, and each frame applies it to the gap still left. With chipSpeed 1
            // and lerpTime 0.5, the bar covers a quarter of the remaining gap.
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
        // The clamp runs before the break check, so any curHp at or below 0 breaks the stone.
        curHp = Mathf.Clamp(curHp, 0, maxHp); // hp를 0~최대체력으로 제한

        if (curHp <= 0)
        {
            Break();
        }
    }

    /// <summary>
    /// Private, so it can only be reached by its string name through StartCoroutine. Renaming it
    /// breaks those calls without a compile error.
    /// </summary>
    private IEnumerator Damaged(float damage)
    {
        // Each hit starts the trailing bar's ease again.
        lerpTime = 0f;
        curHp -= damage;
        ShakeStone(0.2f, 0.1f);
        audio.Play();
        sprite.color = new Color(0.3f, 0, 0);
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
    }

    /// <summary>
    /// A new hit restarts the shake with fresh time and intensity instead of running two at once.
    /// </summary>
    public void ShakeStone(float shakeTime = 0.2f, float shakeIntensity = 0.1f)
    {
        this.shakeTime = shakeTime;
        this.shakeIntensity = shakeIntensity;
        StopCoroutine("StoneShake");
        StartCoroutine("StoneShake");
    }

    IEnumerator StoneShake()
    {
        // When the shake ends, the stone goes back to where it stood at Awake, even if a new hit
        // restarted the shake midway.
        while (shakeTime > 0f)
        {
            transform.position = startPos + Random.insideUnitSphere * shakeIntensity;
            shakeTime -= Time.deltaTime;
            yield return null;
        }
        transform.position = startPos;
    }

    private void Break()
    {
        Destroy(this.gameObject);
    }
}
