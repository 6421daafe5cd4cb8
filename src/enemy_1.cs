/*
 * Adds chase and melee attack behaviour on top of an Enemy component. While a Player is inside
 * this object's trigger, it steers Enemy.nextmove toward them. Once within 0.4 units on x with the
 * cooldown elapsed, it runs Attack. Attack plays the attack animation for 0.5 seconds, then arms
 * enemy_1_Attack and opens its hitbox for 0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_1 : MonoBehaviour
{
    public float attackCool;
    private float curCool;
    public GameObject target;
    public GameObject AttackRange;
    public ParticleSystem AttackPs;
    public Enemy enemy;
    private bool isAttack;
    void Start()
    {
        // Starting at attackCool makes the first attack ready after one frame's increment.
        curCool = attackCool;
    }

    void Update()
    {
        if(target != null && !enemy.isDied && !isAttack)
        {
            // Cancels every pending Invoke on the Enemy for as long as a target is tracked and no
            // attack is running.
            enemy.CancelInvoke();
            // dx is this x minus the target x. Example: dx 1.0 gives -1 (move left), dx -1.0 gives
            // 1, and dx 0.2 falls into the stop or attack case below. Exactly ±0.4 matches no
            // case.
            if(this.gameObject.transform.position.x - target.transform.position.x > 0.4f)
            {
                enemy.nextmove = -1;
            }
            if (this.gameObject.transform.position.x - target.transform.position.x < -0.4f)
            {
                enemy.nextmove = 1;
            }

            if (this.gameObject.transform.position.x - target.transform.position.x > -0.4f && this.gameObject.transform.position.x - target.transform.position.x < 0.4f)
            {
                if (attackCool < curCool)
                {
                    StopAllCoroutines();
                    StartCoroutine("Attack");
                }
                else
                    enemy.nextmove = 0;
            }

        }
        // Counts even during an attack; Attack resets it to 0 when it starts.
        curCool += Time.deltaTime;
    }

    IEnumerator Attack()
    {
        // Blocks the steering in Update during the 0.5 second wind-up and is cleared before the
        // hitbox opens.
        isAttack = true;
        curCool = 0;
        enemy.nextmove = 0;
        enemy.anim.SetBool("isAttack", true);
        yield return new WaitForSeconds(0.5f);
        isAttack = false;
        enemy.anim.SetBool("isAttack", false);
        AttackRange.SetActive(true);
        AttackRange.GetComponent<enemy_1_Attack>().isAttack = true;
        AttackPs.Play();
        yield return new WaitForSeconds(0.1f);
        AttackRange.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            target = collision.gameObject;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            target = null;
    }
}
