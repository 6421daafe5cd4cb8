using UnityEngine;

public class hand_1 : MonoBehaviour
{
    public float damage;
    public Player_Origin player;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "enemy")
        {
            Enemy enemytemp = collision.GetComponent<Enemy>();
            enemytemp.HitPos = player.transform.position;
            // Float Random.Range includes both ends, so a damage of 10 gives 7 to 14. Each target
            // must have a coroutine named Damaged taking one float.
            enemytemp.StartCoroutine("Damaged",Random.Range(damage-3f, damage +4f));
            player.curSta += 5;
        }
        if(collision.tag == "training")
        {
            Training temp = collision.GetComponent<Training>();
            temp.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
            player.curSta += 5;
        }
        if (collision.tag == "Stone")
        {
            // Stone hits give no stamina; enemy, training and boss hits give 5.
            Stone temp = collision.GetComponent<Stone>();
            temp.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
        }
        if (collision.tag == "Boss")
        {
            Boss1Manager boss = collision.GetComponent<Boss1Manager>();
            boss.StartCoroutine("Damaged", Random.Range(damage - 3f, damage + 4f));
            player.curSta += 5;
        }
    }
}
