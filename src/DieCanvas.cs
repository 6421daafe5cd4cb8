/*
 * Death-screen buttons: retry, back to menu, options or quit. Each exit restores normal time and
 * destroys the carried-over object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DieCanvas : MonoBehaviour
{
    public GameObject dontDestroy,Option;

    void Awake()
    {
        gameObject.SetActive(true);
    }

    void Start()
    {
        // Start hides the canvas, so it stays hidden until something activates it.
        gameObject.SetActive(false);
    }
    public void Retry()
    {
        gameObject.SetActive(false);
        // Scene loads finish on the next frame, so the lines below still run.
        SceneManager.LoadScene("tutorial");
        Time.timeScale = 1f;
        Destroy(dontDestroy);
    }

    public void GoMenu()
    {
        SceneManager.LoadScene("Mainmenu");
        Time.timeScale = 1f;
        Destroy(dontDestroy);
    }

    public void GoOption()
    {
        Option.SetActive(true);
    }

    public void GameQuit()
    {
        SceneManager.LoadScene("Mainmenu");
        Time.timeScale = 1f;
        Destroy(dontDestroy);
        // Quits at once: the destroy above would cancel a delayed call on this screen.
        GameQuit_();
    }

    void GameQuit_()
    {
        Application.Quit();
    }
}
