/*
 * Shows one row of FailedTipTableData at a time, chosen by tip_Index, with Prev and Next buttons
 * to page through the rows. Show fills each assigned label and loads the tip image. The paging
 * methods keep the index within the table's bounds before calling Show again.
 */
using UnityEngine;

public class AdvQuestDetailTipUI : MonoBehaviour 
{
    public UILabel _label_Tip_Number;
    public UILabel _label_Tip_Title;
    public DownloadSprite _label_Tip_Image;
    public UILabel _label_Tip_Description;
    public UILabel _label_Tip_PositionInfo;

    public GameObject _btn_Prev;
    public GameObject _btn_Next;

    /// <summary>
    /// Kept between openings, so the screen reopens on the last tip viewed.
    /// </summary>
    int tip_Index = 0;

    /// <summary>
    /// If only this component is disabled while its object is still active, the object is
    /// deactivated as well.
    /// </summary>
    void OnDisable()
    {
        if (gameObject.activeSelf == true)
            gameObject.SetActive(false);
    }

    public void Show()
    {
        if (_label_Tip_Number != null)
        {
            // "D2" pads the number to two digits, so tip number 3 shows as "03".
            _label_Tip_Number.text = Table<FailedTipTableData>.DataList[tip_Index].TipNumber.ToString("D2");
        }

        if (_label_Tip_Title != null)
        {
            _label_Tip_Title.text = Table<FailedTipTableData>.DataList[tip_Index].Title;
        }

        if (_label_Tip_Image != null)
        {
            // Builds "{CDN address}png/{language folder}/{Image}.png" and loads the image at
            // 460×190.
            string imagePath = string.Format("{0}png/{1}/{2}.png"
                , ClientSocket.Instance._cdnInfo.address
                , LanguageManager.GetCdnFolder()
                , Table<FailedTipTableData>.DataList[tip_Index].Image);
            _label_Tip_Image.SetTexture(imagePath, new Vector2(460f, 190f));
        }

        if (_label_Tip_Description != null)
        {
            _label_Tip_Description.text = Table<FailedTipTableData>.DataList[tip_Index].Description;
        }

        if (_label_Tip_PositionInfo != null)
        {
            _label_Tip_PositionInfo.text = Table<FailedTipTableData>.DataList[tip_Index].PositionInfo;
        }

        // Hides Prev on the first tip and Next on the last; ChangeTipNext and ChangeTipPrev show
        // the other button again as the index moves away from an end.
        if (tip_Index == 0)
        {
            _btn_Prev.gameObject.SetActive(false);
        }
        else if(tip_Index == Table<FailedTipTableData>.DataList.Length-1)
        {
            _btn_Next.gameObject.SetActive(false);
        }
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void ChangeTipNext()
    {
        if (tip_Index < Table<FailedTipTableData>.DataList.Length - 1)
        {
            tip_Index++;
            Show();
            if (_btn_Prev.gameObject.activeSelf == false)
            {
                _btn_Prev.gameObject.SetActive(true);
            }
        }
    }

    public void ChangeTipPrev()
    {
        if (tip_Index > 0)
        {
            tip_Index--;
            Show();
            if (_btn_Next.gameObject.activeSelf == false)
            {
                _btn_Next.gameObject.SetActive(true);
            }
        }

    }
 }
