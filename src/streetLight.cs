/*
 * A street light the player switches on by holding F while overlapping it. Switching on happens
 * only once. It changes the tag, sprite and light, plays a sound, hides the prompt UI, and lowers
 * the map manager's count. The prompt shows on enter and hides on exit only while the light is
 * still off.
 */
using UnityEngine;

public class streetLight : MonoBehaviour
{
    bool isOn;
    public GameObject Light;
    public Sprite LightOn;
    public GameObject UI;
    SpriteRenderer sprite;
    AudioSource audio;
    Mapmanager mapManager;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        audio = GetComponent<AudioSource>();
        // Requires a scene object named "MapClearmanager" with a Mapmanager component.
        mapManager = GameObject.Find("MapClearmanager").GetComponent<Mapmanager>();
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && Input.GetKey(KeyCode.F) && !isOn)
        {
            isOn = true;
            // The new tag takes this light out of the "streetLight" searches used by lookAtImg and
            // portal.
            this.gameObject.tag = "streetLightOn";
            sprite.sprite = LightOn;
            audio.Play();
            Light.SetActive(true);
            UI.SetActive(false);
            mapManager.count--;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isOn)
        {
            UI.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isOn)
        {
            UI.SetActive(false);
        }
    }
}
