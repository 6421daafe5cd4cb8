/*
 * Builds a two-skill combo from the A, S, D and F keys, shows the chosen skills as sprites, and
 * passes the pair to the player once both slots are filled. Each frame, Update either advances the
 * cooldown or reads keys through pressKey. It then refreshes the corner icons, fires the combo
 * through useSkill and activeSkill, and refills the pool in resetSkill. UseSkill flags which
 * skills are chosen or already spent, indexed by the skill enum values. A flagged skill cannot be
 * picked again until all four are flagged, and then every flag is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Values start at 1, so DOWN through NATUM are 1 to 4. They index UseSkill, skillUI and SkillUI
/// directly, so those arrays need at least five elements, and index 0 belongs to no skill.
/// </summary>
public enum skill { DOWN = 1, KAHAN, IMKY, NATUM }

public class SkillManager : MonoBehaviour
{
    // 스킬 관련 변수들 ==================================
    [Tooltip("스킬 사용여부")]
    public bool[] UseSkill;

    [Tooltip("선택된 스킬1"), SerializeField, Space(10)]
    private int firstSkill;
    [Tooltip("선택된 스킬2"), SerializeField]
    private int secondSkill;

    [Tooltip("스킬 쿨타임"), Space(10)]
    public float skillCool;
    [Tooltip("현재 스킬 쿨타임")]
    public float curCool;
    /// <summary>
    /// True while the cooldown runs, and key input is ignored then.
    /// </summary>
    [Tooltip("스킬사용가능여부"), Space(10)]
    public bool isSkill;
    //========================================

    // 스킬 UI ===============================
    [Space(10), Header("UI")]
    [Tooltip("스킬 UI")]
    public Sprite[] skillUI;
    [Tooltip("첫번째 스킬 오브젝트")]
    public SpriteRenderer firstSkillrenderer;
    public GameObject firstSkillob;
    [Tooltip("두번째 스킬 오브젝트")]
    public SpriteRenderer secondSkillrenderer;
    public GameObject secondSkillob;
    [Tooltip("스킬 UI 사이 UI")]
    public GameObject plusUI;
    [Tooltip("오른쪽 아래 스킬 UI")]
    public GameObject[] SkillUI;
    [Tooltip("플레이어"), Space(20)]
    public Player_Origin player;
    //=====================================

    void Update()
    {
        if (isSkill) // 쿨타임 들어가면 쿨타임 체크
            curCool += Time.deltaTime;
        else          // 사용가능상태일 때 스킬 버튼 누름 키
            pressKey();

        // Example: with skillCool 3 at 60 frames per second, curCool passes 3 after about 181
        // frames, and the cooldown ends.
        if (curCool > skillCool) // 쿨타임체크해서 쿨타임시간이 종료되면 스킬 다시 사용가능하도록
        {
            isSkill = false;
            curCool = 0;
        }
        
        // A cancel in pressKey clears firstSkill before this check runs, so the plus sign it hides
        // is not turned back on in the same frame.
        if (firstSkill != -1) // 첫번째 스킬 선택 시 오브젝트 생성
            plusUI.SetActive(true);

        // Running after input lets a second pick fire in the same frame. resetSkill runs last, so
        // the flags clear in the frame the fourth skill is used.
        UI_Update();
        useSkill();
        resetSkill();
    }

    private void UI_Update() // ui넘겨주는 함수
    {
        // Starts at 1 because index 0 has no skill. UseSkill must be at least as long as SkillUI.
        for (int i = 1; i < SkillUI.Length; i++)
        {
            SkillUI[i].SetActive(UseSkill[i]);
        }
    }

    private void useSkill() // 스킬 매칭 함수
    {
        if (firstSkill != -1 && secondSkill != -1)
        {
            activeSkill(); // 플레이어에게 선택된 스킬인덱스 전달
            firstSkill = -1;
            secondSkill = -1;
            // Starts the cooldown, which blocks pressKey until curCool exceeds skillCool.
            isSkill = true;
            // Leaves the chosen-skill icons and plus sign on screen for 1.5 seconds after firing.
            Invoke("UIreset", 1.5f);
        }
    }

    private void pressKey() // 스킬 버튼 누를 시 입력되는 곳
    {
        // Each key has three cases: fill an empty first slot, clear the first slot when it already
        // holds this skill, or fill the empty second slot behind a different first skill. A
        // matched case returns, so later keys are skipped that frame. No case clears the second
        // slot.
        if(Input.GetKeyDown(KeyCode.A))
        {
            if (firstSkill == -1 && !UseSkill[(int)skill.DOWN])
            {
                firstSkill = (int)skill.DOWN;
                UseSkill[(int)skill.DOWN] = true;
                firstSkillrenderer.sprite = skillUI[(int)skill.DOWN];
                firstSkillob.SetActive(true);
                return;
            }
            else if (firstSkill == (int)skill.DOWN && UseSkill[(int)skill.DOWN])
            {
                // Example: a first A press sets firstSkill to 1 and flags it. A second A press
                // lands here, unflags it and hides the icon and plus sign.
                firstSkill = -1;
                UseSkill[(int)skill.DOWN] = false;
                firstSkillob.SetActive(false);
                plusUI.SetActive(false);
                return;
            }
            else if (firstSkill != -1 && secondSkill == -1 && !UseSkill[(int)skill.DOWN])
            {
                // Reached only when this skill is unflagged, so the same skill cannot fill both
                // slots and a spent skill cannot return.
                secondSkill = (int)skill.DOWN;
                UseSkill[(int)skill.DOWN] = true;
                secondSkillrenderer.sprite = skillUI[(int)skill.DOWN];
                secondSkillob.SetActive(true);
                return;
            }
        }

        // Same three cases as A, here for KAHAN; the D and F blocks repeat them for IMKY and
        // NATUM.
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (firstSkill == -1 && !UseSkill[(int)skill.KAHAN])
            {
                firstSkill = (int)skill.KAHAN;
                UseSkill[(int)skill.KAHAN] = true;
                firstSkillrenderer.sprite = skillUI[(int)skill.KAHAN];
                firstSkillob.SetActive(true);
                return;
            }
            else if (firstSkill == (int)skill.KAHAN && UseSkill[(int)skill.KAHAN])
            {
                firstSkill = -1;
                UseSkill[(int)skill.KAHAN] = false;
                firstSkillob.SetActive(false);
                plusUI.SetActive(false);
                return;
            }
            else if (firstSkill != -1 && secondSkill == -1 && !UseSkill[(int)skill.KAHAN])
            {
                secondSkill = (int)skill.KAHAN;
                UseSkill[(int)skill.KAHAN] = true;
                secondSkillrenderer.sprite = skillUI[(int)skill.KAHAN];
                secondSkillob.SetActive(true);
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            if (firstSkill == -1 && !UseSkill[(int)skill.IMKY])
            {
                firstSkill = (int)skill.IMKY;
                UseSkill[(int)skill.IMKY] = true;
                firstSkillrenderer.sprite = skillUI[(int)skill.IMKY];
                firstSkillob.SetActive(true);
                return;
            }
            else if (firstSkill == (int)skill.IMKY && UseSkill[(int)skill.IMKY])
            {
                firstSkill = -1;
                UseSkill[(int)skill.IMKY] = false;
                firstSkillob.SetActive(false);
                plusUI.SetActive(false);
                return;
            }
            else if (firstSkill != -1 && secondSkill == -1 && !UseSkill[(int)skill.IMKY])
            {
                secondSkill = (int)skill.IMKY;
                UseSkill[(int)skill.IMKY] = true;
                secondSkillrenderer.sprite = skillUI[(int)skill.IMKY];
                secondSkillob.SetActive(true);
                return;
            }
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            if (firstSkill == -1 && !UseSkill[(int)skill.NATUM])
            {
                firstSkill = (int)skill.NATUM;
                UseSkill[(int)skill.NATUM] = true;
                firstSkillrenderer.sprite = skillUI[(int)skill.NATUM];
                firstSkillob.SetActive(true);
                return;
            }
            else if (firstSkill == (int)skill.NATUM && UseSkill[(int)skill.NATUM])
            {
                firstSkill = -1;
                UseSkill[(int)skill.NATUM] = false;
                firstSkillob.SetActive(false);
                plusUI.SetActive(false);
                return;
            }
            else if (firstSkill != -1 && secondSkill == -1 && !UseSkill[(int)skill.NATUM])
            {
                secondSkill = (int)skill.NATUM;
                UseSkill[(int)skill.NATUM] = true;
                secondSkillrenderer.sprite = skillUI[(int)skill.NATUM];
                secondSkillob.SetActive(true);
                return;
            }
        }
    }

    private void activeSkill() // 플레이어에게 스킬 인덱스 전달
    {
        // The smaller value always goes first: D then A and A then D both call player.UseSkill(1,
        // 3). If both values were equal, neither call would run.
        if (firstSkill < secondSkill)
        {
            player.UseSkill(firstSkill, secondSkill);
        }
        if (firstSkill > secondSkill)
        {
            player.UseSkill(secondSkill, firstSkill);
        }
    }

    /// <summary>
    /// Called by name through Invoke and only hides objects. The slots were already cleared in
    /// useSkill.
    /// </summary>
    private void UIreset() // 사용 후 스킬 체크 UI 초기화
    {
        firstSkillob.SetActive(false);
        secondSkillob.SetActive(false);
        plusUI.SetActive(false);
    }

    private void resetSkill() // 다음 스킬 사용하도록 bool값 변환
    {
        // Example: after combos A+S and D+F, all four are flagged, so every entry, including index
        // 0, is cleared and all skills can be chosen again.
        if(UseSkill[(int)skill.DOWN] && UseSkill[(int)skill.KAHAN] && UseSkill[(int)skill.IMKY] && UseSkill[(int)skill.NATUM])
        {
            for (int i = 0; i < UseSkill.Length; i++)
                UseSkill[i] = false;
        }
    }
}
