/*
 * Damages a player staying in this trigger at most once per cool seconds; starting curCool at cool
 * lets the first hit land without waiting.
 */
using UnityEngine;

public class enemy_4 : MonoBehaviour
{
    public float Damage;
    public float cool;
    public float curCool;
    void Start()
    {
        curCool = cool;
    }
    private void Update()
    {
        curCool += Time.deltaTime;
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player" && curCool > cool)
        {
            curCool = 0;
            collision.GetComponent<Player_Origin>().Damaged(Damage);
        }
    }
}
