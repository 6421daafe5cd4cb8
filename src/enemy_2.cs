/*
 * Runs a diving attack: once a Player enters its trigger, target is never cleared here, so every
 * later frame starts an Attack coroutine that turns the Enemy toward the target and moves it one
 * frame's step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemy_2 : MonoBehaviour
{
    private GameObject target;
    private bool atkTrigger;
    public Enemy Enemy_2;
    public float Speed;

    void Update()
    {
        if(target != null)
        {
            atkTrigger = true;
        }
        if(atkTrigger)
        {
            StartCoroutine("Attack");
        }
    }

    IEnumerator Attack()
    {
        Enemy_2.sprite.flipX = false;
        atkTrigger = false;
        Enemy_2.anim.SetBool("isAttack", true);
        Enemy_2.nextmove = 0;
        Enemy_2.rigid.gravityScale = 0;
        Enemy_2.rigid.velocity = new Vector3(0, 0, 0);
        Transform target_ = target.transform;

        // difference points from the target to this enemy. Example: a target straight to the left
        // gives (d, 0) and an angle of 0°. Moving by -Speed on the local x axis then heads
        // straight at it.
        Vector2 difference = transform.position - target_.position;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

        // 방향으로 전진 & 로테이션
        if (!Enemy_2.isDied)
        {
            Enemy_2.transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);
            // Multiplying by deltaTime makes each coroutine start move the enemy Speed units per
            // second.
            Enemy_2.transform.Translate(new Vector3(-1 * Speed, 0, 0) * Time.deltaTime);
        }
        
        yield return new WaitForSeconds(2f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
            target = collision.gameObject;
    }
}
