/*
 * Fills a tip panel with one randomly chosen row of the failed-tip table and opens or closes a
 * detail panel. Show picks a single index and reads every field from that same row. Each UI
 * reference is null-checked, so any of them may be left unassigned.
 */
using UnityEngine;

public class AdvQuestTipUI : MonoBehaviour
{
    public UILabel _label_Tip_Number;
    public UILabel _label_Tip_Title;
    public UILabel _label_Tip_Description;
    public UILabel _label_Tip_PositionInfo;
    public UILabel _label_Tip_Button;

    public DownloadSprite _downalodSprite_Tip_Image;

    public AdvQuestDetailTipUI _Detail_Tip_Panel;

    public void Show()
    {
        // The int overload excludes the upper bound, so a table of 5 rows yields an index from 0
        // to 4.
        int tipIndex = Random.Range(0, Table <FailedTipTableData>.DataList.Length);

        if (_label_Tip_Number != null)
        {
            // "D2" pads to at least two digits: 7 shows as "07", while 123 stays "123".
            _label_Tip_Number.text = Table<FailedTipTableData>.DataList[tipIndex].TipNumber.ToString("D2");
        }

        if (_label_Tip_Title != null)
        {
            _label_Tip_Title.text = Table<FailedTipTableData>.DataList[tipIndex].Title;
        }

        if (_downalodSprite_Tip_Image != null)
        {
            // No separator is inserted before "png", so the CDN address must already end with one.
            string url = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address,
                                    LanguageManager.GetCdnFolder(), Table<FailedTipTableData>.DataList[tipIndex].Image);

            _downalodSprite_Tip_Image.SetTexture(url, new Vector2(360f, 220f));
        }

        if (_label_Tip_Description != null)
        {
            _label_Tip_Description.text = Table<FailedTipTableData>.DataList[tipIndex].Description;
        }

        if (_label_Tip_PositionInfo != null)
        {
            _label_Tip_PositionInfo.text = Table<FailedTipTableData>.DataList[tipIndex].PositionInfo;
        }

        if (_label_Tip_Button != null)
        {
            // The button caption comes from the localized message table, not from the tip row.
            _label_Tip_Button.text = InGameMessageTable.GetPropertyFromLanguage("_label_AdvResultTip_OtherTip");
        }
    }

    public void OnClickOtherTip()
    {
        if (_Detail_Tip_Panel != null)
        {
            // The panel is activated before its Show runs, and closing only deactivates it.
            _Detail_Tip_Panel.gameObject.SetActive(true);
            _Detail_Tip_Panel.Show();
        }
    }

    public void OnClickOtherTipClose()
    {
        if (_Detail_Tip_Panel != null)
        {
            _Detail_Tip_Panel.gameObject.SetActive(false);
        }
    }
}
