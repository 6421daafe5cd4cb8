/*
 * Two seconds after start, shows the main canvas, hides the boss canvas and turns on the two boss
 * objects.
 */
using UnityEngine;

public class Boss1StartManager : MonoBehaviour
{
    public GameObject Canvas, BossCanvas, bossStart, bossSmall;
    void Start()
    {
        Invoke("start", 2f);
    }

    void start()
    {
        Canvas.SetActive(true);
        BossCanvas.SetActive(false);
        bossStart.SetActive(true);
        bossSmall.SetActive(true);
    }
}
