/*
 * Builds a scrollable help list from the help table and shows paged help images for the selected
 * entry. HelpUI is a singleton, and on the first Show it creates one slot per table row: rows with
 * Group above zero become sub-tab slots and the rest become main-tab slots. Clicking either kind
 * of slot calls HelpUI.ShowSubTap with a group ID and an entry ID. That call expands the group,
 * marks the chosen entry, resets to its first page and starts a coroutine that downloads the page
 * image.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// List row for a top-level help category, whose arrow sprites show whether its group is expanded.
/// </summary>
public class HelpMainCategorySlot : MonoBehaviour
{
    private HelpTableData _helpTableData;
    public UISprite sprite_RightDirection;
    public UISprite sprite_DownDirection;
    public UISprite sprite_Icon;
    public UILabel label_HelpName;
    public UIDragCamera dragCamera;

    /// <summary>
    /// Must be assigned before Start runs, because Start reads it; CreateTaps sets it right after
    /// instantiating the row.
    /// </summary>
    public HelpTableData HELP_TABLEDATA
    {
        get
        {
            return _helpTableData;
        }
        set
        {
            _helpTableData = value;
        }
    }

    void Start()
    {
        SetMainTap();
    }

    private void SetMainTap()
    {
        sprite_Icon.spriteName = HELP_TABLEDATA.IconID;
        label_HelpName.text = HELP_TABLEDATA.Name;
    }

    /// <summary>
    /// Collapsed look, with the right arrow on and the down arrow off; each sprite is switched only
    /// when its state differs.
    /// </summary>
    public void SetRightDirection()
    {
        if (!sprite_RightDirection.gameObject.activeSelf)
        {
            sprite_RightDirection.gameObject.SetActive(true);
        }
        if (sprite_DownDirection.gameObject.activeSelf)
        {
            sprite_DownDirection.gameObject.SetActive(false);
        }
    }

    public void SetDownDirection()
    {
        if (sprite_RightDirection.gameObject.activeSelf)
        {
            sprite_RightDirection.gameObject.SetActive(false);
        }
        if (!sprite_DownDirection.gameObject.activeSelf)
        {
            sprite_DownDirection.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the group whose sub rows carry this row's ID as Group and selects the sub row whose ID
    /// is one higher. For example, main ID 10 selects ID 11, and if no row matches, the current
    /// page stays.
    /// </summary>
    public void OnClickedMainTap()
    {
        HelpUI.Instance.ShowSubTap(HELP_TABLEDATA.ID, HELP_TABLEDATA.ID + 1);
    }
    
}

/// <summary>
/// List row for one help entry inside a category; ShowSubTap shows or hides it together with its
/// group.
/// </summary>
public class HelpSubCategorySlot : MonoBehaviour
{
    private HelpTableData _helpTableData;
    public UILabel label_HelpName;
    public UISprite sprite_toggle;
    public UIDragCamera dragCamera;
    
    public HelpTableData HELP_TABLEDATA
    {
        get
        {
            return _helpTableData;
        }
        set
        {
            _helpTableData = value;
        }
    }

    void Start()
    {
        SetSubTap();
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void SetSubTap()
    {
        label_HelpName.text = HELP_TABLEDATA.Name;
    }

    public void OnClickedSubTap()
    {
        HelpUI.Instance.ShowSubTap(HELP_TABLEDATA.Group, HELP_TABLEDATA.ID);
    }
    
}

public class HelpUI : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances destroy themselves.
    /// </summary>
    public static HelpUI Instance;
    public GameObject _uiObj;
    public UILabel label_Title;
    public UILabel label_Page;
    public DownloadSprite downloadSprite_HelpImage;
    public UITexture texture_HelpImageSize;
    public UITable table_TapList;
    public UIDraggableCamera draggbleCamera;
    public SpringPosition springPosition;

    public GameObject pref_ListItem_MainTap;
    public GameObject pref_ListItem_SubTap;

    /// <summary>
    /// _curPage is zero-based and _lastPage holds the entry's page count, so valid pages run from 0
    /// to _lastPage - 1.
    /// </summary>
    private int _curPage     = 0;
    private int _lastPage    = 0;
    private HelpTableData _curTableData;
    private bool _isFirstShow = true;
    private List<HelpSubCategorySlot> _listSubTap = new List<HelpSubCategorySlot>();
    private List<HelpMainCategorySlot> _listMainTap = new List<HelpMainCategorySlot>();

    /// <summary>
    /// Hiding here leaves the object inactive, so Unity defers Start, and with it the activation of
    /// _uiObj, until the first Show.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        Hide();
    }

    void Start()
    {
        _uiObj.SetActive(true);
    }

    private void Localization()
    {
        label_Title.text            = InGameMessageTable.GetPropertyFromLanguage("HelpUI_txtHelpName");
    }

    /// <summary>
    /// Localizes the title on first use, activates the window, makes sure the list exists, then
    /// selects the requested entry.
    /// </summary>
    public void Show(int mainTapID, int subTapID)
    {
        if (_isFirstShow)
        {
            Localization();
            _isFirstShow = false;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        
        CreateTaps();
        // IDs of 1 or below select the tutorial entry instead, so Show(0, 5) opens the tutorial.
        if (mainTapID > 1 && subTapID > 1)
        {
            ShowSubTap(mainTapID, subTapID);
        }
        else
        {
            ShowSubTap((int)HELPUI_HELPTYPE.eTUTORIAL, (int)HELPUI_HELPTYPE.eHELP_SUBTYPE_001);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Points the list viewport at the parent camera on every call, but builds slots only while no
    /// main-tab slot exists yet.
    /// </summary>
    private void CreateTaps()
    {
        UIViewport _GameSceneViewport = draggbleCamera.GetComponent<UIViewport>();
        _GameSceneViewport.sourceCamera = GetComponentInParent<Camera>();
        HelpTableData[] tableData = Table<HelpTableData>.DataList;
        if (_listMainTap == null || _listMainTap.Count < 1)
        {
            if (tableData != null)
            {
                GameObject tableListObj = table_TapList.gameObject;
                for (int  i = 0 ; i < tableData.Length ; i ++)
                {
                    if(tableData[i].Group > 0)
                    {
                        // 서브탭
                        GameObject subTapObj = NGUITools.AddChild(tableListObj, pref_ListItem_SubTap);
                        HelpSubCategorySlot subTapSlot = subTapObj.GetComponent<HelpSubCategorySlot>();
                        subTapSlot.HELP_TABLEDATA = tableData[i];
                        subTapSlot.dragCamera.draggableCamera = draggbleCamera;
                        _listSubTap.Add(subTapSlot);
                    }
                    else
                    {
                        // 메인탭
                        GameObject mainTapObj = NGUITools.AddChild(tableListObj, pref_ListItem_MainTap);
                        HelpMainCategorySlot mainTapSlot = mainTapObj.GetComponent<HelpMainCategorySlot>();
                        mainTapSlot.HELP_TABLEDATA = tableData[i];
                        mainTapSlot.dragCamera.draggableCamera = draggbleCamera;
                        _listMainTap.Add(mainTapSlot);
                    }
                }
            }

            // Runs only after a build: the spring is stopped so it does not keep animating the
            // camera, and then the camera is moved and the new rows are laid out.
            springPosition.enabled = false;
            draggbleCamera.transform.localPosition = new Vector3(-10000.0f, 0.0f, 0.0f);
            table_TapList.repositionNow = true;
        }
    }

    /// <summary>
    /// Shows the sub rows in groupID and hides the rest. Among the shown rows, only the one with
    /// subtapID gets its toggle and becomes the current entry. Main rows matching groupID point
    /// down and all others point right, and then the table re-lays out to close the gaps.
    /// </summary>
    public void ShowSubTap(int groupID, int subtapID)
    {
        if (_listSubTap!=null && _listMainTap != null)
        {
            for (int  i = 0 ; i < _listSubTap.Count ; i ++)
            {
                if (_listSubTap[i].HELP_TABLEDATA.Group == groupID)
                {
                    _listSubTap[i].Show();
                    if (_listSubTap[i].HELP_TABLEDATA.ID == subtapID)
                    {
                        _listSubTap[i].sprite_toggle.gameObject.SetActive(true);
                        _curTableData = _listSubTap[i].HELP_TABLEDATA;
                        SetLastPage(_curTableData.LastPage);
                        _curPage = 0;
                        UpdatePageLabel();
                        // Page image names are ImageName plus an underscore and the page number,
                        // so the first page is X_0.
                        StartCoroutine("SetHelpImage", string.Format("{0}_{1}", _curTableData.ImageName, _curPage));

                    }
                    else
                    {
                        _listSubTap[i].sprite_toggle.gameObject.SetActive(false);
                    }
                }
                else
                {
                    _listSubTap[i].Hide();
                }
            }

            for (int i = 0; i < _listMainTap.Count; i++)
            {
                if (_listMainTap[i].HELP_TABLEDATA.ID == groupID)
                {
                    _listMainTap[i].SetDownDirection();
                }
                else
                {
                    _listMainTap[i].SetRightDirection();
                }
            }

            table_TapList.repositionNow = true;
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then requests the image built from the CDN address, language
    /// folder and name, sized to the placeholder texture's width and height.
    /// </summary>
    IEnumerator SetHelpImage(string helpImage)
    {
        yield return new WaitForEndOfFrame();
        // 텍스쳐 로드코드.
        string getCdn = string.Format("{0}png/{1}/{2}.png", ClientSocket.Instance._cdnInfo.address, LanguageManager.GetCdnFolder(), helpImage);
        downloadSprite_HelpImage.SetTexture(getCdn, new Vector2(texture_HelpImageSize.width, texture_HelpImageSize.height));
    }

    private void SetLastPage(int lastPage)
    {
        _lastPage = lastPage;
    }

    public void UpdatePageLabel()
    {
        // Shows the page one-based: _curPage 0 with _lastPage 3 fills the localized format with 1
        // and 3.
        label_Page.text = string.Format(InGameMessageTable.GetPropertyFromLanguage("Label_HelUIPage"), _curPage + 1, _lastPage);
    }

    public void OnNextButtonClick()
    {
        // With _lastPage 3, pages 0 and 1 can advance and page 2 cannot; a count of 0 or 1 never
        // advances.
        if (_curPage < (_lastPage - 1))
        {
            ++_curPage;
            UpdatePageLabel();
            StartCoroutine("SetHelpImage", string.Format("{0}_{1}", _curTableData.ImageName, _curPage));

        }
    }

    public void OnPrevButtonClick()
    {
        if (_curPage > 0)
        {
            --_curPage;
            UpdatePageLabel();
            StartCoroutine("SetHelpImage", string.Format("{0}_{1}", _curTableData.ImageName, _curPage));
        }
    }

    public void OnClickedClose()
    {
        Hide();
    }
}
