using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mapmanager : MonoBehaviour
{
    public int count;
    [SerializeField]
    private GameObject portal;
    public Text counttxt;

    private void OnSceneLoaded(Scene scene, LoadSceneMode level)
    {
        // Recount lights whenever a scene loads; the exit opens when this reaches zero.
        count = GameObject.FindGameObjectsWithTag("streetLight").Length;
        portal = GameObject.Find("portal");
        // Scenes without a "portal" object have no exit, so this manager removes itself; it is
        // disabled first, as its Update would still run with no portal until the destroy.
        if (portal == null)
        {
            enabled = false;
            Destroy(gameObject);
        }
    }
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so any change to count shows at once and toggles the portal.
        counttxt.text = count.ToString();
        if (count == 0)
        {
            portal.SetActive(true);
        }
        else
        {
            portal.SetActive(false);
        }
    }
}
