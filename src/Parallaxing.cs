/*
 * Scrolls a background layer sideways at moveSpeed while the "player_origin" body moves
 * horizontally and isWall is false. It wraps the layer 20 units once the player is more than 10
 * units away on either side, so the layer keeps covering the view.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    Rigidbody2D player;
    Player_Origin player_;
    public float moveSpeed;

    private void Awake()
    {
        player = GameObject.Find("player_origin").GetComponent<Rigidbody2D>();
        player_ = GameObject.Find("player_origin").GetComponent<Player_Origin>();
    }

    void Update()
    {
        if (player.velocity.x < 0 && player_.isWall == false)
        {
            Vector2 moveVelocity = new Vector2(-1 * moveSpeed * Time.deltaTime, 0);
            transform.Translate(moveVelocity);
        }
        if (player.velocity.x > 0 && player_.isWall == false)
        {
            Vector2 moveVelocity = new Vector2(1 * moveSpeed * Time.deltaTime, 0);
            transform.Translate(moveVelocity);
        }
        
        // For example, with the player at x=0 and the layer at x=11, the difference is -11, so the
        // layer jumps to x=-9.
        if (player.transform.position.x - gameObject.transform.position.x < -10)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x - 20, gameObject.transform.position.y, 0);
        }
        if (player.transform.position.x - gameObject.transform.position.x > 10)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x + 20, gameObject.transform.position.y, 0);
        }
    }
}
