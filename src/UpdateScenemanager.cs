/*
 * Escape loads the Mainmenu scene. Space presses are counted, and from the hundredth press on,
 * Image is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateScenemanager : MonoBehaviour
{
    int cnt;
    public GameObject Image;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Mainmenu");
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            cnt++;
        }
        if (cnt >= 100)
        {
            Image.SetActive(true);
        }
    }
}
