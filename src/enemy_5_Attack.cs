/*
 * Deals Damage to the Player at most once for each time isAttack is set true.
 */
using UnityEngine;

public class enemy_5_Attack : MonoBehaviour
{
    public float Damage;
    public bool isAttack;
    private void Update()
    {
        // The two translations cancel out, so the object ends each frame where it started.
        transform.Translate(new Vector3(1, 0, 0));
        transform.Translate(new Vector3(-1, 0, 0));
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && isAttack)
        {
            collision.GetComponent<Player_Origin>().Damaged(Damage);
            isAttack = false;
        }
    }
}
