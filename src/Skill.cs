/*
 * Drives a spawned skill by its Type. On Start it reads the facing sign from the object named
 * "player_origin" and starts a motion coroutine. Types 1-3 wait 1 s, enable the collider, fly at
 * 10 units/s for 1 s and then explode. Type 4 flies at 15 units/s for 0.5 s. Types 5-6 stay for 2
 * s and hit only after Skill_5_6_Atk enables the collider. A hit on an enemy, training or Boss tag
 * starts "Damaged" on that object's component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    public Type type;
    public float Damage;
    public GameObject Explosion;

    Rigidbody2D rigid;
    BoxCollider2D col;
    Player_Origin player;

    public enum Type { Skill1, Skill2, Skill3, Skill4, Skill5, Skill6 };

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        // Facing is read once, so the flight direction is fixed at spawn even if the player turns.
        player = GameObject.Find("player_origin").GetComponent<Player_Origin>();

        if (type == Type.Skill1)
        {
            StartCoroutine("Skill_1_2_3", player.isRight);
        }

        if (type == Type.Skill2)
        {
            StartCoroutine("Skill_1_2_3", player.isRight);
        }

        if (type == Type.Skill3)
        {
            StartCoroutine("Skill_1_2_3", player.isRight);
        }

        if (type == Type.Skill4)
        {
            StartCoroutine("Skill_4", player.isRight);
        }

        if (type == Type.Skill5)
        {
            StartCoroutine("Skill_5_6", player.isRight);
        }

        if (type == Type.Skill6)
        {
            StartCoroutine("Skill_5_6", player.isRight);
        }
    }

    IEnumerator Skill_1_2_3(float dir)
    {
        // No hit can register until the collider is enabled here, and a flight that hits nothing
        // explodes at 2 s.
        yield return new WaitForSeconds(1f);
        col.enabled = true;
        rigid.velocity = new Vector2 (dir * 10f, 0f);
        yield return new WaitForSeconds(1f);
        Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    IEnumerator Skill_4(float dir)
    {
        rigid.velocity = new Vector2 (dir * 15f, 0f);
        Destroy(gameObject, 0.5f);
        yield return null;
    }

    IEnumerator Skill_5_6(float dir)
    {
        Destroy(gameObject, 2f);
        yield return null;
    }
    /// <summary>
    /// Types 5-6 disable the collider after one hit, so each call here allows one more.
    /// </summary>
    public void Skill_5_6_Atk()
    {
        col.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Float Random.Range includes both ends. With Damage 20, types 1-3 roll 15 to 26, type 4
        // rolls 17 to 24, and types 5-6 roll 19 to 21. Types 1-3 end on their first hit.
        if (type == Type.Skill1 || type == Type.Skill2 || type == Type.Skill3)
        {
            if (collision.tag == "enemy")
            {
                collision.GetComponent<Enemy>().StartCoroutine("Damaged", Random.Range(Damage - 5, Damage + 6));
                Instantiate(Explosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            if (collision.tag == "training")
            {
                collision.GetComponent<Training>().StartCoroutine("Damaged", Random.Range(Damage - 5, Damage + 6));
                Instantiate(Explosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            if (collision.tag == "Boss")
            {
                collision.GetComponent<Boss1Manager>().StartCoroutine("Damaged", Random.Range(Damage - 5, Damage + 6));
                Instantiate(Explosion, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
        }

        // Type 4 keeps flying and can hit every target it passes.
        if (type == Type.Skill4)
        {
            if (collision.tag == "enemy")
            {
                collision.GetComponent<Enemy>().StartCoroutine("Damaged", Random.Range(Damage - 3, Damage + 4));
            }
            if (collision.tag == "training")
            {
                collision.GetComponent<Training>().StartCoroutine("Damaged", Random.Range(Damage - 3, Damage + 4));
            }
            if (collision.tag == "Boss")
            {
                collision.GetComponent<Boss1Manager>().StartCoroutine("Damaged", Random.Range(Damage - 3, Damage + 4));
            }
        }

        if (type == Type.Skill5 || type == Type.Skill6)
        {
            if (collision.tag == "enemy")
            {
                collision.GetComponent<Enemy>().StartCoroutine("Damaged", Random.Range(Damage - 1, Damage + 1));
                col.enabled = false;
            }
            if (collision.tag == "training")
            {
                collision.GetComponent<Training>().StartCoroutine("Damaged", Random.Range(Damage - 1, Damage + 1));
                col.enabled = false;
            }
            if (collision.tag == "Boss")
            {
                collision.GetComponent<Boss1Manager>().StartCoroutine("Damaged", Random.Range(Damage - 1, Damage + 1));
                col.enabled = false;
            }
        }
    }
}
