/*
 * A keyboard-controlled character for the main menu. Update moves it sideways with the arrow keys
 * and jumps with Space. FixedUpdate drops horizontal physics velocity and restores jumps when it
 * is falling close above a "Map" collider. Walking into a trigger tagged "GameStart" loads
 * "tutorial", and one tagged "Quit" exits the application. Start must cache both components before
 * these run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuPlayer : MonoBehaviour
{
    public int jumpCnt = 2;
    public float moveSpeed;
    public float jumpPower;
    Rigidbody2D rigid;
    SpriteRenderer sprite;

    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        Move();
        Jump();
    }

    private void FixedUpdate()
    {
        // The check runs only while falling, so the ray cannot refill jumpCnt just after takeoff.
        if (rigid.velocity.y < 0)
        {
            RaycastHit2D rayHit = Physics2D.Raycast(rigid.position, Vector3.down, 1f, LayerMask.GetMask("Map"));
            if (rayHit.collider != null)
            {
                if (rayHit.distance < 0.6f)
                {
                    // Landing gives both jumps back.
                    jumpCnt = 2;
                }
            }
        }
        // Sideways motion comes only from Translate in Move, so physics x velocity is dropped each
        // step.
        rigid.velocity = new Vector2(0, rigid.velocity.y);
    }

    void Move()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            sprite.flipX = false;
            Vector2 moveVelocity = new Vector2(-1 * moveSpeed * Time.deltaTime, 0);
            transform.Translate(moveVelocity);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            sprite.flipX = true;
            Vector2 moveVelocity = new Vector2(1 * moveSpeed * Time.deltaTime, 0);
            transform.Translate(moveVelocity);
        }
    }

    void Jump()
    {
        // Velocity is cleared before the impulse, so a midair second jump rises the same however
        // fast it was falling.
        if (Input.GetKeyDown(KeyCode.Space) && jumpCnt > 0)
        {
            rigid.velocity = new Vector3(0, 0, 0);
            rigid.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
            jumpCnt--;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "GameStart")
        {
            SceneManager.LoadScene("tutorial");
        }
        if (collision.tag == "Quit")
        {
            Application.Quit();
        }
    }
}
