using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story text that types itself. A line comes as "text|N": picture N is shown and the text is typed
/// one character at a time with the typing sound, isAnim staying true until the line is whole.
/// </summary>
public class Type_Effect : MonoBehaviour
{
    public bool isAnim;
    public int CharPerSeconds;
    public Text msgText;
    public GameObject[] storyImg;
    public AudioSource effectSource;

    string targetMsg;
    int index;
    float interval;

    public void SetMsg(string msg)
    {
        // Called again while typing, the current line is shown whole and the typing ends.
        if (isAnim)
        {
            CancelInvoke();
            msgText.text = targetMsg;
            EffectEnd();
            return;
        }

        string[] line = msg.Split('|');
        targetMsg = line[0];
        int img = int.Parse(line[1]);
        for (int i = 0; i < storyImg.Length; i++)
        {
            storyImg[i].SetActive(i == img);
        }
        EffectStart();
    }

    void EffectStart()
    {
        msgText.text = "";
        index = 0;
        isAnim = true;
        interval = 1.0f / CharPerSeconds;
        Invoke("Effecting", interval);
    }

    void Effecting()
    {
        msgText.text += targetMsg[index];
        effectSource.Play();
        index++;
        // The typing ends with its last character.
        if (index == targetMsg.Length)
        {
            EffectEnd();
            return;
        }
        Invoke("Effecting", interval);
    }

    void EffectEnd()
    {
        isAnim = false;
    }
}
