/*
 * Moves a projectile along its local negative x axis and removes it with an explosion after three
 * seconds or on first contact with the player, which it damages.
 */
using UnityEngine;

public class enemy_3_Attack : MonoBehaviour
{
    public float Speed;
    public float Damage;
    public GameObject Explosion;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Destroy", 3f);
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime so Speed is units per second.
        Vector2 moveVelocity = new Vector2(-1 * Speed * Time.deltaTime, 0);
        transform.Translate(moveVelocity);
    }
    void Destroy()
    {
        Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            collision.GetComponent<Player_Origin>().Damaged(Damage);
            Destroy();
        }
    }
}
