/*
 * Popup listing arena grades and the points each grade gives. Awake registers the singleton and
 * hides the object, so Start's label, icon and button setup waits until Show first activates it.
 * Show hides the rank list, activates this panel and selects grade 1; clicking an icon named
 * MatchingIcon1 to MatchingIcon6 selects that grade, and Hide restores the rank list. SetData
 * writes the eight point columns of the chosen PvpArenaRankPointGetTableData row, tints the chosen
 * icon and marks the player's current grade.
 */
using UnityEngine;

public class PvpArenaMatchingInfoUI : MonoBehaviour
{
    public static PvpArenaMatchingInfoUI Instance;

    [SerializeField]
    public UILabel static_label_matchingInfo_title;
    [SerializeField]
    public UILabel static_label_matchingInfo_explain;
    [SerializeField]
    public UILabel[] static_label_ranking;
    [SerializeField]
    public UILabel[] label_score;
    [SerializeField]
    public UISprite[] sprite_matching_grade;
    [SerializeField]
    public UISprite[] sprtie_click_icon;
    [SerializeField]
    public UISprite[] sprite_current_icon;
    [SerializeField]
    public GameObject[] btn_Event;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }

        // Deactivating here defers Start until the object is first activated.
        gameObject.SetActive(false);
    }

    void Start()
    {
        if(static_label_matchingInfo_title != null)
        {
            static_label_matchingInfo_title.text = InGameMessageTable.GetPropertyFromLanguage("static_label_matchingInfo_title");
        }
        if (static_label_matchingInfo_explain != null)
        {
            static_label_matchingInfo_explain.text = InGameMessageTable.GetPropertyFromLanguage("static_label_matchingInfo_explain");
        }

        for(int i = 0; i < static_label_ranking.Length; i++)
        {
            if (static_label_ranking[i] != null)
            {
                // The rank number is 1-based, so label 0 reads as rank 1.
                static_label_ranking[i].text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_PvpArenaResultRank"), (i + 1));
            }
        }

        for (int i = 0; i < sprite_matching_grade.Length; i++)
        {
            if (sprite_matching_grade[i] != null)
            {
                // Sprite i takes its icon from table row i + 1, matching the 1-based grade used by
                // SetData.
                sprite_matching_grade[i].spriteName = Table<PvpArenaRankPointGetTableData>.GetProperty(i + 1).Icon;
            }
        }
        for (int i = 0; i < btn_Event.Length; i++)
        {
            // Every button shares one handler, which tells them apart by GameObject name.
            UIEventListener.Get(btn_Event[i]).onClick = OnClickGradeIcon;
        }
    }

    /// <summary>
    /// index is a 1-based grade row id; label_score needs at least eight entries because indexes 0
    /// to 7 are read directly, and null entries are skipped.
    /// </summary>
    public void SetData(int index)
    {
        if (label_score[0] != null)
        {
            label_score[0].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint1.ToString();
        }
        if (label_score[1] != null)
        {
            label_score[1].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint2.ToString();
        }
        if (label_score[2] != null)
        {
            label_score[2].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint3.ToString();
        }
        if (label_score[3] != null)
        {
            label_score[3].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint4.ToString();
        }
        if (label_score[4] != null)
        {
            label_score[4].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint5.ToString();
        }
        if (label_score[5] != null)
        {
            label_score[5].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint6.ToString();
        }
        if (label_score[6] != null)
        {
            label_score[6].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint7.ToString();
        }
        if (label_score[7] != null)
        {
            label_score[7].text = Table<PvpArenaRankPointGetTableData>.GetProperty(index).GetPoint8.ToString();
        }

        // The loop length comes from sprtie_click_icon, but it writes sprite_matching_grade[i] and
        // sprite_current_icon[i], so those arrays need at least as many entries.
        for (int i = 0; i < sprtie_click_icon.Length; i++)
        {
            if (sprtie_click_icon[i] != null)
            {
                // The selected grade is opaque white; the others are tinted grey at alpha 150 of
                // 255, about 59 percent.
                if(index == i+1)
                    sprite_matching_grade[i].color = new Color32((byte)255,(byte)255,(byte)255,(byte)255);
                else
                    sprite_matching_grade[i].color = new Color32((byte)150, (byte)150, (byte)150, (byte)150);
            }

            // The player's grade comes from the match table row keyed by adv_clear_index; e.g.
            // Grade 3 shows sprite_current_icon[2] and hides the rest.
            if (Table<PvpArenaMatchTableData>.GetProperty(UserInfo.Instance.UserInfoData.adv_clear_index).Grade == (i + 1))
            {
                sprite_current_icon[i].gameObject.SetActive(true);
            }
            else
            {
                sprite_current_icon[i].gameObject.SetActive(false);
            }
        }
    }
    
    // 등급 보기
    public void Show()
    {
        if (PvpArenaRankUI.Instance != null)
        {
            // The rank list is hidden while this panel is open, and Hide turns it back on.
            PvpArenaRankUI.Instance._pvpArenaRankListObj.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);

        SetData(1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);        
        if (PvpArenaRankUI.Instance != null)
        {
            PvpArenaRankUI.Instance._pvpArenaRankListObj.gameObject.SetActive(true);
        }
    }

    public void OnClickGradeIcon(GameObject obj)
    {
        // Names outside MatchingIcon1 to MatchingIcon6 leave the current selection unchanged.
        switch(obj.name)
        {
            case "MatchingIcon1":
                SetData(1);
                break;
            case "MatchingIcon2":
                SetData(2);
                break;
            case "MatchingIcon3":
                SetData(3);
                break;
            case "MatchingIcon4":
                SetData(4);
                break;
            case "MatchingIcon5":
                SetData(5);
                break;
            case "MatchingIcon6":
                SetData(6);
                break;
        }
    }
}
