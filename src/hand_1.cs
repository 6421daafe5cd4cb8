/*
 * Applies a random damage roll to whatever the hand touches, picked by tag. The roll is
 * Random.Range(damage - 3, damage + 4); for example, damage 10 gives a value between 7 and 14. The
 * matching component's "Damaged" coroutine is started by name. Hitting an enemy, training target
 * or boss adds 5 to the player's curSta, but hitting a stone does not.
 */
using UnityEngine;

public class hand_1 : MonoBehaviour
{
    public float damage;
    public Player_Origin player;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "enemy")
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            // Only enemies get the player's position as HitPos.
            enemy.HitPos = player.transform.position;
            enemy.StartCoroutine("Damaged",Random.Range(damage-3f, damage +4f));
            player.curSta += 5;
        }
        if(collision.tag == "training")
        {
            Training training = collision.GetComponent<Training>();
            training.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
            player.curSta += 5;
        }
        if (collision.tag == "Stone")
        {
            Stone stone = collision.GetComponent<Stone>();
            stone.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
        }
        if (collision.tag == "Boss")
        {
            Boss1Manager boss = collision.GetComponent<Boss1Manager>();
            boss.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
            player.curSta += 5;
        }
    }
}
