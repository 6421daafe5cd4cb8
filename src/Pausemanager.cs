using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    public GameObject dontDestroy;
    public Player_Origin player;
    public GameObject Option;
    private void Awake()
    {
        gameObject.SetActive(true);
    }
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Return()
    {
        // Unpausing is blocked while the options panel is open, so Escape closes options first.
        if(Option.activeSelf == false)
        {
            player.isPause = false;
        }
    }

    public void Retry() // 다시 시작 버튼
    {
        gameObject.SetActive(false); // 일시정지 팝업 비활성화
        
        
        SceneManager.LoadScene("tutorial");
        // Time is resumed because a paused timeScale of 0 would otherwise carry into the loaded
        // scene.
        Time.timeScale = 1;
        // The persistent object is destroyed so the reloaded scene does not hold a second copy.
        Destroy(dontDestroy);
    }
    public void GoMenu() 
    {
        // Unpaused first, or the player's Pause would set timeScale back to 0 before it is gone.
        player.isPause = false;
        SceneManager.LoadScene("Mainmenu");
        Time.timeScale = 1;
        Destroy(dontDestroy);
    }

    public void GoOption() 
    {
        Option.SetActive(true);
    }
    public void GameQuit()
    {
        Application.Quit(); // 게임 종료
    }
}
