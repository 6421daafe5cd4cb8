/*
 * Runs a randomized attack timer; when it expires it spawns a ball aimed along the player-to-enemy
 * line. The timer stalls two seconds short until the player enters this trigger, warns during the
 * final second, and restarts when the linked Enemy is hit.
 */
using UnityEngine;

public class enemy_3 : MonoBehaviour
{
    public float cool;
    public float curcool;
    Transform target;
    public GameObject ball;
    public GameObject Warning;
    public Enemy enemy;
    [SerializeField]
    bool istouched;
    // Start is called before the first frame update
    void Start()
    {
        // Integer overload: the first cooldown is 5, 6 or 7 seconds.
        cool = Random.Range(5, 8);
    }

    // Update is called once per frame
    void Update()
    {
        target = GameObject.Find("player_origin").transform;
        Vector2 dir = transform.position - target.position;
        // Angle of the vector from the player to this enemy, in degrees.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        if (enemy.isHit)
        {
            curcool = 0;
            cool = Random.Range(8, 12);
        }
        // With cool 10, the timer climbs alone to 8, then only while the player touches the
        // trigger.
        if (curcool < cool-2)
        {
            curcool += Time.deltaTime;
        }
        else
        {
            if (istouched)
                curcool += Time.deltaTime;
        }
        if (curcool > cool && !enemy.isDied)
        {
            Instantiate(ball, gameObject.transform.position, Quaternion.Euler(0,0,angle));
            enemy.anim.SetBool("isAttack", false);
            curcool = 0;
            cool = Random.Range(8, 12);
            enemy.CancelInvoke();
            enemy.Think();
            Warning.SetActive(false);
        }
        // With cool 10, the warning shows from 9 until firing at 10.
        if(curcool > cool - 1 && !enemy.isDied)
        {
            Warning.SetActive(true);
            enemy.nextmove = 0;
            enemy.anim.SetBool("isAttack", true);
        }
        if(curcool < cool - 1 || enemy.isDied)
        {
            Warning.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            istouched = true;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            istouched = false;
        }
    }
}
