/*
 * Drives a melee enemy through the Enemy component it holds. Once a Player enters its trigger,
 * Update steers toward that target by setting enemy.nextmove. When it is within 0.8 units
 * horizontally and the cooldown has passed, the Attack coroutine runs. The coroutine winds up,
 * briefly enables the hit area, which enemy_5_Attack uses to deal damage, then ends the attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_5 : MonoBehaviour
{
    public float attackCool;//공격 쿨타임
    float curCool;//현재 공격 쿨타임
    public GameObject target;
    public GameObject AttackRange;
    public ParticleSystem AttackPs;
    public Enemy enemy;//enemy를 불러와 상태를 제어함
    bool isAttack;
    void Start()
    {
        // Starting equal to attackCool means one frame of deltaTime makes the strict comparison in
        // Update pass, so the first attack needs no wait.
        curCool = attackCool;
    }

    // Update is called once per frame
    void Update()
    {
        // isAttack keeps this steering from overriding nextmove = 0 while the coroutine runs.
        if (target != null && !enemy.isDied && !isAttack)
        {
            // CancelInvoke stops every pending Invoke on the Enemy component each frame while
            // chasing.
            enemy.CancelInvoke();
            if (this.gameObject.transform.position.x - target.transform.position.x > 0.8f)
            {
                enemy.nextmove = -1;
            }
            if (this.gameObject.transform.position.x - target.transform.position.x < -0.8f)
            {
                enemy.nextmove = 1;
            }
            // Inside the ±0.8 band, the enemy attacks if ready and otherwise stands still. At
            // exactly ±0.8, none of the three branches set nextmove.
            if (this.gameObject.transform.position.x - target.transform.position.x > -0.8f && this.gameObject.transform.position.x - target.transform.position.x < 0.8f)
            {
                if (attackCool < curCool)
                {
                    StopAllCoroutines();
                    StartCoroutine("Attack");
                }
                else
                {
                    enemy.nextmove = 0;
                }
            }
        }
        curCool += Time.deltaTime;
    }
    IEnumerator Attack()
    {
        //공격이 끝난 직후에는 바로 공격하지 않게함
        isAttack = true;
        // Resetting here starts the cooldown from the beginning of the attack. Update keeps adding
        // deltaTime during the 1.5 s attack.
        curCool = 0;
        //움직임을 멈추고 공격
        enemy.nextmove = 0;
        enemy.anim.SetBool("isAttack",true);
        yield return new WaitForSeconds(1.25f);
        AttackRange.SetActive(true);
        // Arms the hit area so it can damage the player once during the 0.25 s window.
        AttackRange.GetComponent<enemy_5_Attack>().isAttack = true;
        AttackPs.Play();
        yield return new WaitForSeconds(0.25f);
        AttackRange.SetActive(false);
        isAttack = false;
        enemy.anim.SetBool("isAttack", false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if(collision.tag == "Player")
        {
            // The target is only ever set, never cleared.
            target = collision.gameObject;
        }
    }
}
