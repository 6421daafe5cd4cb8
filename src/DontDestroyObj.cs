/*
 * Keeps its object alive across scene loads only while the scene has an object named "portal"; on
 * each load it reactivates its images and checks again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyObj : MonoBehaviour
{
    public GameObject[] lookAtImg;
    
    void OnSceneLoaded(Scene scene, LoadSceneMode level)
    {
        foreach(GameObject img in lookAtImg)
            img.SetActive(true);
        
        if(GameObject.Find("portal") == null)
            Destroy(gameObject);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    
    void Awake()
    {
        if(GameObject.Find("portal") == null)
            Destroy(gameObject);
        // Destroy takes effect at frame end, so this call also runs on an object that is being
        // removed.
        DontDestroyOnLoad(gameObject);
    }
}
