using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
    public Player_Origin player;
    private FullScreenMode screenMode = FullScreenMode.FullScreenWindow; //스크린모드

    private string screenmod;
    public Dropdown resolutionsDropdown;
    public Toggle fullscreenBtn;

    List<Resolution> Resolutions = new List<Resolution>(); //해상도

    private int resolutionNum; // 드랍다운으로 선택된 해상도 번호

    private void Awake()
    {
        // Forced active so Awake runs the load even if the panel starts hidden.
        gameObject.SetActive(true);
        Load(); //세이브값 들고오기

        // An absent key loads as an empty string, which matches neither mode and keeps the
        // default.
        if (screenmod != null)
        {
            if (screenmod == "FullScreenWindow")
            {
                screenMode = FullScreenMode.FullScreenWindow;
                fullscreenBtn.isOn = true;
            }
            if(screenmod == "Windowed")
            {
                screenMode = FullScreenMode.Windowed;
                fullscreenBtn.isOn = false;
            }
        }
    }
    void Start()
    {
        // Hidden right after setup; InitUI still runs because Start continues after deactivation.
        gameObject.SetActive(false); // 오브젝트 비활성화
        InitUI(); // 초기 설정

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Return();
        }
        // Applied every frame while the panel is open, so dropdown and toggle changes take effect
        // without a confirm button.
        resolutionChange(); //해상도 상태 업데이트
        // Kept as text so Save can store it; only "FullScreenWindow" and "Windowed" are read back.
        screenmod = screenMode.ToString();
    }

    void InitUI()
    {
        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            
            // Only 60 Hz modes are listed, so dropdown index matches Resolutions index.
            if (Screen.resolutions[i].refreshRate == 60)
            {
                Resolutions.Add(Screen.resolutions[i]); //해상도 리스트에 추가
            }
        }

        resolutionsDropdown.options.Clear(); //드랍다운 옵션 비우기

        int optionNum = 0;
        foreach (Resolution item in Resolutions)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = item.width + "x" + item.height + " " + item.refreshRate+"hz";
            resolutionsDropdown.options.Add(option); //드랍다운 옵션추가

            // Preselects the current screen size; with no match the dropdown keeps its prior
            // value.
            if (item.width == Screen.width && item.height == Screen.height) //초기값 설정 = 현재 설정으로
                resolutionsDropdown.value = optionNum;

           optionNum++;
        }
        resolutionsDropdown.RefreshShownValue(); //드랍다운 렝신
       
    }
    void resolutionChange()
    {
        // With no 60 Hz modes the list is empty, so only the screen mode is applied, at the
        // current size.
        if (Resolutions.Count == 0)
        {
            Screen.SetResolution(Screen.width, Screen.height, screenMode);
            return;
        }
        Screen.SetResolution(Resolutions[resolutionNum].width, Resolutions[resolutionNum].height, screenMode);
    //스크린.해상도설정(번호가 뽑은 해상도 width, 번호가 뽑은 해상도 height, 스크린모드) 
    }

    #region 드랍다운 체인지 이벤트
    public void DropboxOptionChange(int x)
    {
        resolutionNum = x; //드랍다운에서 선택된 해상도 번호를 int형으로 받아옴
        //여기서 함수실행을 하지않는 이유 버튼에 이벤트를 넣을때 해상도 번호만 주고 밑에 펑션체인지를 연결했기 때문
    }
    #endregion
    #region 펑션체인지 이벤트
    public void FullScreenChange(bool isFull) 
    {
        screenMode = isFull ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; 
        //풀스크린일때 참이니 참이면 풀스크린모드, 거짓이면 창모드
    }
    #endregion
    public void Return()
    {
        // Saved on closing too: a hidden panel gets no OnApplicationQuit.
        Save();
        gameObject.SetActive(false);
    }

    public void reset() 
    {
        player.reset();
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    void Save()
    {
        PlayerPrefs.SetString("screenmod", screenmod);
    }

    void Load()
    {
        screenmod = PlayerPrefs.GetString("screenmod");
    }
}
