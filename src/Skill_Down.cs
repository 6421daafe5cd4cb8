/*
 * Damages what its trigger touches by tag: enemy, training dummy or boss, through a coroutine
 * named Damaged on that object's component.
 */
using UnityEngine;

public class Skill_Down : MonoBehaviour
{
    public float damage;

    private void OnTriggerEnter2D(Collider2D collision) // 충돌 시 적에게 데미지 전달
    {
        if (collision.tag == "enemy")
        {
            // The float Random.Range includes both ends, so a damage of 20 gives a value from 15
            // to 26.
            collision.GetComponent<Enemy>().StartCoroutine("Damaged", Random.Range(damage - 5, damage + 6));
        }
        if (collision.tag == "training")
        {
            collision.GetComponent<Training>().StartCoroutine("Damaged", Random.Range(damage - 5, damage + 6));
        }
        if (collision.tag == "Boss")
        {
            collision.GetComponent<Boss1Manager>().StartCoroutine("Damaged", Random.Range(damage - 5, damage + 6));
        }
    }
}
