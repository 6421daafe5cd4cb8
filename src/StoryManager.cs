/*
 * Plays dialogue from a queue of strings. Space shows the front line through the Type_Effect in
 * the scene. Once the queue empties, a later Space loads the next scene and queues the next
 * dialogue. Input only advances while isStory is true, and StoryStart sets it on Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour
{
    /// <summary>
    /// The front entry is the current line, and RemoveAt(0) moves to the next one. Each entry is
    /// passed to SetMsg whole, including the part after '|'.
    /// </summary>
    List<string> Story_txt = new List<string>();
    public bool isStory;
    [SerializeField]
    private bool isNext;
    private bool isTalkFinish;
    private int progress;

    private void Start()
    {
        Story_txt.Add("여기는 유령들의 세상|0");
        Story_txt.Add("밝은 달이 떠있던 날이었어요|0");
        Story_txt.Add("유령이 아닌 존재가 이 세상에 나타났어요|1");
        Story_txt.Add("??? : '으... 여기가 유령이 산다는 곳인가...'|1");
        Story_txt.Add("??? : '음..? 이건 뭐지?'|2");
        Story_txt.Add("어떤 낡은 종이를 발견했어요|3");
        Story_txt.Add("[정보 1. 살아있는 생명체가 유령들의 세상에 발을 들이게 되면 겉모습이 바뀌게 된다.]|4");
        Story_txt.Add("[정보 2. 주변의 가로등을 모두 켜라]|4");
        Story_txt.Add("[정보 3. 당신이 보고 있는 세상이 현실인지 아닌지는 당신만이 정할 수 있다.|4");
        Story_txt.Add("[정보 4. !##^&%#()%#$%@(%^*%#&]|4");
        Story_txt.Add("이 낡은 종이에는 어떤 정보들이 적혀있었어요.|4");
        Story_txt.Add("하지만 '정보 4'는 중요한 내용인듯 했지만, 알 수 없는 이유로 매우 훼손이 되어있는 상태였어요.|4");
        Story_txt.Add("??? : '일단 이건 나중에 찾아봐야 겠어'|5");
    }

    public Type_Effect txt;
    void Update()
    {
        // Fetched every frame, so it follows whichever Type_Effect the loaded scene has.
        txt = FindObjectOfType<Type_Effect>();

        if (Input.GetKeyDown(KeyCode.Space) && Story_txt.Count != 0 && isStory)
        {
            // While txt.isAnim is true, the current line stays and is passed to SetMsg again
            // instead of advancing.
            if (!txt.isAnim)
                Story_txt.RemoveAt(0);

            if (Story_txt.Count != 0)
                txt.SetMsg(Story_txt[0]);
        }

        // isTalkFinish keeps Next from being invoked again every frame while the queue stays
        // empty. Next sets isNext after 0.5 seconds.
        if (Story_txt.Count == 0 && !isTalkFinish)
        {
            isTalkFinish = true;
            Invoke("Next", 0.5f);
        }

        if (Input.GetKeyDown(KeyCode.Space) && isNext)
        {
            isStory = false;
            isTalkFinish = false;
            isNext = false;
            // progress counts finished dialogues. The first end loads "1-1" and queues the
            // guardian lines; the second loads "Boss1Scene". isStory is cleared here, so the new
            // lines wait until it is set again.
            progress++;
            if (progress == 1)
            {
                SceneManager.LoadScene("1-1");
                Story_txt.Add("??? : 저 유령들은 대체 뭐야...|6");
                Story_txt.Add("??? : 어 뭐야?|6");
                Story_txt.Add("??? : 저건 지금까지 본 유령보다 훨씬 강해보이는데|7");
                Story_txt.Add("수호자 : 감히 여기가 어디라고 찾아오느냐... 어서 원래 살던 곳으로 돌아가거라|8");
                Story_txt.Add("??? : 난 여기서 아들을 찾아야해!!|8");
                Story_txt.Add("수호자 : 어떤 사정이 있든 이 세상에는 산 자가 찾아오면 안된다|8");
                Story_txt.Add("수호자 : 가려면 날 이기고 가라|8");
            }
            if (progress == 2)
            {
                SceneManager.LoadScene("Boss1Scene");
            }
        }
    }

    void Next()
    {
        isTalkFinish = true;
        isNext = true;
    }
}
