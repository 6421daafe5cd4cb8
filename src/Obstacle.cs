/*
 * Damages objects tagged "Player" through Player_Origin.Damaged, depending on Type. A thorn hits
 * on each trigger entry. A Bomb hits once, spawns Explosion and destroys itself. A lazer hits
 * while the player stays inside.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public enum Type 
    {
        thorn = 0,
        Bomb = 1,
        lazer = 2
    }
    public Type type;
    public float Damage;
    bool isAttack;
    public GameObject Explosion;
    private void Start()
    {
        if (type == Type.lazer)
        {
            Attack();
        }
    }
    void Attack()
    {
        isAttack = true;
    }

    /// <summary>
    /// Lazer cooldown: a hit clears isAttack, and Invoke sets it again 0.5 seconds later.
    /// </summary>
    void Attack_ready()
    {
        isAttack = false;
        Invoke("Attack", 0.5f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
           if(type == Type.thorn) { collision.GetComponent<Player_Origin>().Damaged(Damage); }
            if (type == Type.Bomb) { collision.GetComponent<Player_Origin>().Damaged(Damage); Instantiate(Explosion, transform.position, Quaternion.identity); Destroy(this.gameObject); }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && type == Type.lazer && isAttack)
        {
            collision.GetComponent<Player_Origin>().Damaged(Damage);
            Attack_ready();
        }
    }
}
