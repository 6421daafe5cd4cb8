/*
 * On Player contact, adds 1 to the player's curMap and loads the scene named nextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class tutorialSkip : MonoBehaviour
{
    public string nextScene;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            collision.GetComponent<Player_Origin>().curMap += 1;
            SceneManager.LoadScene(nextScene);
        }

    }
}
