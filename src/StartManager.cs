/*
 * When the scene starts, moves the object named player_origin to this object's position.
 */
using UnityEngine;

public class StartManager : MonoBehaviour
{
    private GameObject player;
    void Start()
    {
        player = GameObject.Find("player_origin");
        player.transform.position = this.gameObject.transform.position;
    }
}
