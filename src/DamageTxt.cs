/*
 * Floating damage number: shows the damage rounded to a whole number, drifts up, fades, and
 * removes itself after destroyTime.
 */
using TMPro;
using UnityEngine;

public class DamageTxt : MonoBehaviour
{
    public float moveSpeed;
    public float alphaSpeed;
    public float destroyTime;
    public float damage;

    TextMeshPro txt;
    Color alpha;

    void Start()
    {
        txt = GetComponent<TextMeshPro>();
        txt.text = damage.ToString("f0");
        alpha = txt.color;
        Invoke("Destroy", destroyTime); 
    }

    void Update()
    {
        transform.Translate(new Vector3 (0, moveSpeed * Time.deltaTime,0));
        // Alpha moves toward 0 by a share each frame, so it never quite reaches 0; the timed
        // destroy ends it.
        alpha.a = Mathf.Lerp(alpha.a, 0, Time.deltaTime * alphaSpeed);
        txt.color = alpha;
    }

    void Destroy() => Destroy(gameObject);
}
