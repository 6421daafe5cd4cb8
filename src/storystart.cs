/*
 * On Awake, turns on story input in the StoryManager, and every frame pins the main camera at
 * (100, 100, 0).
 */
using UnityEngine;

public class StoryStart : MonoBehaviour
{
    private StoryManager story;
    private Camera mainCam;

    private void Awake()
    {
        story = GameObject.Find("StoryManager").GetComponent<StoryManager>();
        mainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
        story.isStory = true;
    }

    private void Update()
    {
        mainCam.transform.position = new Vector3(100, 100, 0);
    }
}
