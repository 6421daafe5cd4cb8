/*
 * One component drives every boss attack prefab; its type picks what Start schedules and what
 * Update does each frame. Spawner types (pattern1_all, pattern3_ready) run a coroutine that
 * instantiates projectiles carrying this same component with a projectile type, then destroy
 * themselves. Projectile types with a move method move each frame, and most are destroyed after
 * destroyTime. A Player-tagged collider that any of them enters takes Damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss1Pattern : MonoBehaviour
{   
    public enum Type { pattern1,pattern1_all,pattern2, pattern3_ready ,pattern3,pattern4};
    public Type type;
    public float Damage;
    public float speed;
    public float destroyTime;
    public float cnt;

    //pattern1
    public GameObject[] Pattern1_ready;
    public GameObject Pattern1;
    public Transform[] Pattern1Pos;
    /// <summary>
    /// Direction along x, 1 for right and -1 for left; the spawner sets it on each clone.
    /// </summary>
    public float isRight;

    //pattern2
    [SerializeField] Transform Target;
    bool isReady;

    //pattern3
    public GameObject Pattern3;

    void Start()
    {
        if(type == Type.pattern1)
            Destroy(gameObject,destroyTime);

        if(type == Type.pattern1_all)
            StartCoroutine("pattern1_all");

        if(type == Type.pattern2)
        {
            Invoke("pattern2_ready", 1.5f);
            Destroy(gameObject,destroyTime);
        }
        
        if(type == Type.pattern3_ready)
            StartCoroutine("pattern3_ready");

        if(type == Type.pattern3)
            Destroy(gameObject, destroyTime);

        if(type == Type.pattern4)
            Destroy(gameObject, destroyTime);
        
    }

    void Update()
    {
        if(type == Type.pattern1) {
            pattern1();
        }
        if(type == Type.pattern2) {
            pattern2();
        }
        if(type == Type.pattern3) {
            pattern3();
        }
        if(type == Type.pattern4) {
            pattern4();
        }

    }

    IEnumerator pattern1_all() {
        // This loop needs at least six entries in both Pattern1_ready and Pattern1Pos. Even steps
        // fire right, and odd steps fire left with the clone turned 180 degrees. Each step shows
        // its warning for 0.3 s and then waits 0.1 s, so six steps take 2.4 s.
        for(int i = 0; i < 6; i++) {
            if(i%2 == 0) {
                isRight = 1f;
            } else {
                isRight = -1f;
            }
            Pattern1_ready[i].SetActive(true);
            yield return new WaitForSeconds(.3f);
            Pattern1_ready[i].SetActive(false);
            if(isRight == 1f) {
                GameObject clone = Instantiate(Pattern1,Pattern1Pos[i].position,Quaternion.identity);
                // Set right after Instantiate and before the clone's first Update, so the clone
                // moves the right way from its first frame.
                clone.GetComponent<Boss1Pattern>().isRight = isRight;
                yield return new WaitForSeconds(0.1f);
            } else {
                GameObject clone2 = Instantiate(Pattern1,Pattern1Pos[i].position,Quaternion.Euler(0,0,180f));
                clone2.GetComponent<Boss1Pattern>().isRight = isRight;
                yield return new WaitForSeconds(0.1f);
            }
        }
        Destroy(gameObject);
    }

    void pattern1() {
        // Building the position from two parts resets z to 0 each frame.
        transform.position = new Vector3(transform.position.x + isRight * Time.deltaTime * speed, transform.position.y);
    }

    void pattern2_ready() {
        isReady = true;
        Target = GameObject.Find("player_origin").transform;
    }

    void pattern2() {
        if(isReady) {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
            transform.Translate(Vector3.down * Time.deltaTime * speed);
        } else {
            // Until it is ready (1.5 s after Start), the projectile keeps turning to aim at the
            // player; after that the angle freezes and it flies straight. Example: with the player
            // straight below, targetDir is (0, d) and the angle is 90, so the rotation is 0 and
            // local down points at the player.
            Transform Target = GameObject.Find("player_origin").transform;
            Vector2 targetDir = new Vector2(transform.position.x - Target.position.x, transform.position.y - Target.position.y);
            float angle = Mathf.Atan2(targetDir.y,targetDir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0,0,angle - 90f);
        }

    }
 
    IEnumerator pattern3_ready() {
    
        // Counts up from cnt's starting value; starting from 0 gives 100 shots over about 5 s.
        while(cnt <100f) {
            cnt +=  1;
            // The int Range gives 210 to 329 degrees. pattern3 moves along local right, which
            // points straight down at 270, so the spray fans downward.
            Instantiate(Pattern3, gameObject.transform.position, Quaternion.Euler(0,0,Random.Range(210,330)));
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(gameObject);
    }


    void pattern3() {
        transform.Translate(new Vector3(1f * Time.deltaTime * speed, 0f));
    }

    void pattern4() {

    }

    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "Player") {
            collision.GetComponent<Player_Origin>().Damaged(Damage);
        }
    }
}
