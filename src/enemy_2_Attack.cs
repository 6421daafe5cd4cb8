/*
 * On contact with a Player while the linked enemy is alive, deals Damage, spawns Explosion at this
 * hitbox and destroys the enemy object.
 */
using UnityEngine;

public class enemy_2_Attack : MonoBehaviour
{
    public float Damage;
    public GameObject Explosion;
    public GameObject enemy_2;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !enemy_2.GetComponent<Enemy>().isDied)
        {
            collision.GetComponent<Player_Origin>().Damaged(Damage);
            Instantiate(Explosion, this.gameObject.transform.position, Quaternion.identity);
            Destroy(enemy_2);
        }
    }
}
