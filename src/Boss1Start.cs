/*
 * On load, moves the player onto this object and sets the camera zoom; after that, while the
 * player is alive, it pins the camera and background to fixed points each frame.
 */
using UnityEngine;

public class Boss1Start : MonoBehaviour
{
    GameObject player;
    Player_Origin player_;
    Camera MainCam;
    GameObject bg;

    void Awake()
    {
        player = GameObject.Find("player_origin");
        player_ = GameObject.Find("player_origin").GetComponent<Player_Origin>();
        MainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        bg = GameObject.Find("BG");

        player.transform.position = gameObject.transform.position;
        MainCam.orthographicSize = 5f;
           
    }
    void Update()
    {
        if(player_.isDie == false)
        {
            MainCam.transform.position = new Vector3(0f, .5f, 0f);
            bg.transform.position = new Vector3(0f, .2f, 0f);
        }
    }
}
