/*
 * Eases the background each frame toward a point 2.5 units above the player, closing a share of
 * the gap set by speed and frame time.
 */
using UnityEngine;

public class Bg_Follow : MonoBehaviour
{
    public GameObject player;
    public float speed;

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, player.transform.position + new Vector3(0f, 2.5f, 0f), Time.deltaTime * speed);
    }
}
