/*
 * Fades a full-screen panel from opaque black to clear over about one second, on Start and again
 * after every scene load while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeOut : MonoBehaviour
{
    float F_time = 1f;
    float time;
    public Image panel;

    void Start() => Fade();
    
    void OnSceneLoaded(Scene scene, LoadSceneMode level)
    {
        Fade();
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// A running fade is replaced, so the first scene's load and Start don't fade twice as fast.
    /// </summary>
    public void Fade()
    {
        StopCoroutine("FadeFlow");
        StartCoroutine("FadeFlow");
    }
    

    IEnumerator FadeFlow()
    {
        panel.gameObject.SetActive(true);
        time = 0f;
        panel.color = new Color(0f, 0f, 0f, 1f);
        Color alpha = panel.color;
        // time grows by frame time over F_time, so alpha reaches 0 and the loop ends once time
        // hits 1; the panel stays active but clear.
        while(alpha.a > 0f)
        {
            time += (Time.deltaTime / F_time);
            alpha.a = Mathf.Lerp(1, 0, time);
            panel.color = alpha;
            yield return null;
        }
        yield return null;
    }
}
