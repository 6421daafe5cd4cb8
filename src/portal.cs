/*
 * When a Player enters, sets every object tagged "streetLight" active, adds 1 to the player's
 * curMap, and loads the scene named nextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class portal : MonoBehaviour
{
    public string nextScene;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            GameObject[] SearchLights = GameObject.FindGameObjectsWithTag("streetLight");
            foreach (GameObject gb in SearchLights)
            {
                gb.SetActive(true);
            }
            collision.GetComponent<Player_Origin>().curMap += 1;
            SceneManager.LoadScene(nextScene);
        }
        
    }
}
