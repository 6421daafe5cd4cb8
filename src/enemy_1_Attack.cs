/*
 * Hitbox that damages the Player_Origin it touches once per arming: enemy_1 sets isAttack, and the
 * first Player contact clears it.
 */
using UnityEngine;

public class enemy_1_Attack : MonoBehaviour
{
    public float Damage;
    public bool isAttack;

    void Update()
    {
        // The two moves cancel out, so the position is unchanged each frame.
        transform.Translate(new Vector3(1, 0, 0));
        transform.Translate(new Vector3(-1, 0, 0));
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if(isAttack)
            {
                collision.GetComponent<Player_Origin>().Damaged(Damage);
                isAttack = false;
            }
        }
    }
}
