/*
 * Hosts the hero mix result popup, which shows one or two HeroMixPopupSub panels. The panels are
 * built from _subPopupPrefab on first use and then reused. ShowFirst shows a single hero with
 * either its select button or, for a grade 6 hero, a remix button; ShowSecond hides HeroMixUI and
 * shows both panels with the second button group. Button handlers reach HeroMixUI only while
 * ManagementUI is on the kHeroMixUI screen. Confirmations go through MessageBoxUI, which receives
 * this object and the name of the method to call next.
 */
using System.Collections;
using UnityEngine;

public class HeroMixPopupUI : MonoBehaviour
{
    /// <summary>
    /// Created on first use by ShowFirst and ShowSecond. The select confirmations read both panels,
    /// so they need ShowSecond to have run.
    /// </summary>
    HeroMixPopupSub _firstPopup;
    HeroMixPopupSub _secondPopup;

    public GameObject _firstPopupRoot;
    public GameObject _secondPopupRoot;
    public GameObject _subPopupPrefab;
    public GameObject _firstBtnRoot;
    public GameObject _secondBtnRoot;
    public GameObject _remixBtnRoot;

    public UILabel _txtBtnConfirm;
    public UILabel _txtBtnConfirm2;
    public UILabel _txtBtnRemix;
    public UILabel _txtSelectExplain;
    public UILabel _txtBtnSelect;
    public UILabel _txtBtnSelect2;

    /// <summary>
    /// Gem price of a remix. It is read from the global table on the first OnClickRemix and kept
    /// while non-zero.
    /// </summary>
    int _remixPriceCount;

    /// <summary>
    /// Labels are localized only on the first Show.
    /// </summary>
    private bool _isFirstShow = true;

    void Start()
    {

    }

    void Localization()
    {
        if (_txtBtnConfirm != null && _txtBtnConfirm2 != null)
        {
            _txtBtnConfirm.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnConfirm");
            _txtBtnConfirm2.text = _txtBtnConfirm.text;
        }

        if (_txtBtnRemix != null)
        {
            _txtBtnRemix.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnRemix");
        }

        if (_txtBtnSelect != null && _txtBtnSelect2 != null)
        {
            _txtBtnSelect.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtBtnSelect");
            _txtBtnSelect2.text = _txtBtnSelect.text;
        }

        if (_txtSelectExplain != null)
        {
            _txtSelectExplain.text = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_txtSelectExplain");
        }
    }

    public void Show()
    {
        if (_isFirstShow == true)
        {
            Localization();
            _isFirstShow = false;
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires positive ids. The second panel and its buttons are hidden, and the first panel
    /// takes the x position of _firstBtnRoot.
    /// </summary>
    public void ShowFirst(int uid, int tid)
    {
        if (uid > 0 && tid > 0)
        {
            Show();

            if (_firstPopup == null && _firstPopupRoot != null && _subPopupPrefab != null)
            {
                GameObject popup = NGUITools.AddChild(_firstPopupRoot, _subPopupPrefab);

                _firstPopup = popup.GetComponent<HeroMixPopupSub>();
            }

            HeroTableData data = Table<HeroTableData>.GetProperty(tid);

            // Grade 6 heroes get the remix button in place of the select button. Any other grade,
            // or a missing row, gets the select button.
            if (data != null && data.Grade == 6)
            {
                if (_firstBtnRoot != null && _firstBtnRoot.activeSelf == true)
                    _firstBtnRoot.SetActive(false);
                if (_remixBtnRoot != null && _remixBtnRoot.activeSelf != true)
                    _remixBtnRoot.SetActive(true);
            }
            else
            {
                if (_firstBtnRoot != null && _firstBtnRoot.activeSelf != true)
                    _firstBtnRoot.SetActive(true);
                if (_remixBtnRoot != null && _remixBtnRoot.activeSelf == true)
                    _remixBtnRoot.SetActive(false);
            }

            if (_secondPopupRoot != null && _secondPopupRoot.activeSelf == true)
                _secondPopupRoot.SetActive(false);
            if (_secondBtnRoot != null && _secondBtnRoot.activeSelf == true)
                _secondBtnRoot.SetActive(false);

            if (_firstPopup != null)
            {
                _firstPopup.Setup(uid, tid);

                if (_firstBtnRoot != null)
                    _firstPopup.transform.localPosition = new Vector3(_firstBtnRoot.transform.localPosition.x, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Requires positive ids. The first panel moves back to its root's origin and both roots are
    /// shown. Of the button groups, only _secondBtnRoot stays visible. The first panel keeps the
    /// content set by ShowFirst.
    /// </summary>
    public void ShowSecond(int uid, int tid)
    {
        if (uid > 0 && tid > 0)
        {
            if (HeroMixUI.Instance)
            {
                HeroMixUI.Instance.Hide();
            }

            Show();

            if (_secondPopup == null && _secondPopupRoot != null && _subPopupPrefab != null)
            {
                GameObject popup = NGUITools.AddChild(_secondPopupRoot, _subPopupPrefab);

                _secondPopup = popup.GetComponent<HeroMixPopupSub>();
            }

            if (_firstPopup != null)
                _firstPopup.transform.localPosition = Vector3.zero;

            if (_firstPopupRoot != null && _firstPopupRoot.activeSelf != true)
                _firstPopupRoot.SetActive(true);
            if (_secondPopupRoot != null && _secondPopupRoot.activeSelf != true)
                _secondPopupRoot.SetActive(true);

            if (_secondPopup != null)
                _secondPopup.Setup(uid, tid);

            if (_firstBtnRoot != null && _firstBtnRoot.activeSelf == true)
                _firstBtnRoot.SetActive(false);

            if (_remixBtnRoot != null && _remixBtnRoot.activeSelf == true)
                _remixBtnRoot.SetActive(false);

            if (_secondBtnRoot != null && _secondBtnRoot.activeSelf != true)
                _secondBtnRoot.SetActive(true);
        }
    }

    /// <summary>
    /// When the table row is missing, the price falls back to 300; a row whose Note is 0 is read
    /// again on every click. The price fills the question text, and accepting it calls OnRemix.
    /// </summary>
    public void OnClickRemix()
    {
        if (_remixPriceCount == 0)
        {
            GlobalTableData dataRule = Table<GlobalTableData>.GetProperty("HeroMixAgainCount");

            if (dataRule != null)
                _remixPriceCount = dataRule.Note;
            else
                _remixPriceCount = 300;
        }

        string msg = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_msgAskRemix");
        string btnMsg = InGameMessageTable.GetPropertyFromLanguage("HeroMixPopupUI_msgBtnAskRemix");

        MessageBoxUI.Instance.PushMessageBox(string.Format(msg, _remixPriceCount), gameObject, "OnRemix", btnMsg);
    }

    /// <summary>
    /// With too few gems the no-money prompt is queued instead; StopCoroutine before StartCoroutine
    /// keeps only one waiter running. The gem check is skipped when user data is unavailable.
    /// Otherwise HeroMixUI continues with the first panel's hero, or all management popups close
    /// when the mix screen is not current.
    /// </summary>
    public void OnRemix()
    {
        if (UserInfo.Instance != null && UserInfo.Instance.UserInfoData != null && UserInfo.Instance.UserInfoData.gem < _remixPriceCount)
        {
            StopCoroutine("WaitMessageBoxOff");
            StartCoroutine("WaitMessageBoxOff");

            return;
        }

        if (HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroMixUI)
        {
            HeroMixUI.Instance.OnHeroMixContinue(_firstPopup.UID);
        }
        else
        {
            ManagementPopupUI.Instance.HideAll();
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds until the current message box is inactive, then pushes the no-money
    /// prompt, whose button calls BuyGem.
    /// </summary>
    IEnumerator WaitMessageBoxOff()
    {
        while (MessageBoxUI.Instance.gameObject.activeSelf)
            yield return new WaitForSeconds(0.2f);

        MessageBoxUI.Instance.PushMessageBox(InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_kMixNoMoney"), gameObject, "BuyGem", InGameMessageTable.GetPropertyFromLanguage("_staticLabel_Shop"));
    }

    /// <summary>
    /// Stores this popup in ShopUI._saveActiveObject, opens the gem page and switches the top bar
    /// to the shop state. Nothing happens without a ShopUI instance.
    /// </summary>
    public void BuyGem()
    {
        if (ShopUI.Instance != null)
        {
            ShopUI.Instance._saveActiveObject = gameObject;
            ShopUI.Instance.OnClickTopJewelButton();

            TopInfoUI.Instance.ChangeState(TopInfoUI.TopInfoUIState.kShopUI);
        }
    }

    /// <summary>
    /// Accepts the result for the hero in the first panel, or closes all management popups when the
    /// mix screen is not current.
    /// </summary>
    public void OnClickConfirm()
    {
        if (HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroMixUI)
        {
            HeroMixUI.Instance.OnHeroMixOk(_firstPopup.UID);
        }
        else
        {
            ManagementPopupUI.Instance.HideAll();
        }
    }

    /// <summary>
    /// Asks the player to confirm the first panel's hero, showing its grade and name. The text is
    /// empty when the row is missing. Accepting calls OnFristMixConfirm.
    /// </summary>
    public void OnClickSelectFirst()
    {
        if (HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroMixUI)
        {
            HeroTableData select = Table<HeroTableData>.GetProperty(_firstPopup.TID);

            string msg = string.Empty;

            if (select != null)
            {
                msg = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgConfirmMixHero"), select.Grade, select.Name);
            }

            MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "OnFristMixConfirm", InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero"));
        }
    }

    /// <summary>
    /// The chosen hero's {uid, tid} pair goes first and the other panel's pair second;
    /// OnSecondMixConfirm sends them the other way round.
    /// </summary>
    public void OnFristMixConfirm()
    {
        HeroMixUI.Instance.OnHeroMixConfirm(new int[2] { _firstPopup.UID, _firstPopup.TID }, new int[2] { _secondPopup.UID, _secondPopup.TID });
    }

    /// <summary>
    /// Mirror of OnClickSelectFirst for the second panel; accepting calls OnSecondMixConfirm.
    /// </summary>
    public void OnClickSelectSecond()
    {
        if (HeroMixUI.Instance && ManagementUI.Instance != null && ManagementUI.Instance.CurrentManageType == ManagementUI.ManageType.kHeroMixUI)
        {
            HeroTableData select = Table<HeroTableData>.GetProperty(_secondPopup.TID);

            string msg = string.Empty;

            if (select != null)
            {
                msg = string.Format(InGameMessageTable.GetPropertyFromLanguage("HeroMixUI_msgConfirmMixHero"), select.Grade, select.Name);
            }

            MessageBoxUI.Instance.PushMessageBox(msg, gameObject, "OnSecondMixConfirm", InGameMessageTable.GetPropertyFromLanguage("HeroMix_SelectHero"));
        }
    }

    public void OnSecondMixConfirm()
    {
        HeroMixUI.Instance.OnHeroMixConfirm(new int[2] { _secondPopup.UID, _secondPopup.TID }, new int[2] { _firstPopup.UID, _firstPopup.TID });
    }
}
