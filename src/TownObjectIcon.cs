/*
 * Shows a floating UI icon over a town building that indicates stored production, shows an upgrade
 * countdown and plays a collection effect when tapped. SetTownObject binds a TownObject and its
 * info, resets the widgets and calls UpdateUIInfo. UpdateUIInfo refreshes the widgets only once
 * per binding, and only while the main camera's animation is idle. In the castle lobby it also
 * moves the icon onto the building's screen position. During an upgrade, the BuildEndTimeUpdate
 * coroutine ticks down once a second and sends an update request at zero, while ClickSaveIcon
 * shows the collected amount and a per-resource effect.
 */
using UnityEngine;
using System.Collections;


public class TownObjectIcon : MonoBehaviour
{
    Camera _worldCam;
    Camera _guiCam;
    
    TownObject _ownerObject;
    GameObject _ownerTopDummy;
    TownObjectInfo _info;
    public UILabel _txt_building;
    public UISprite _iconSprite;
    
    public GameObject _saveIconButton;

    public UISprite _filledSprite_Guage;
    public UISprite _filledSprite_GuageBG;
    public UILabel _savePointLabel;

    public GameObject _upgradeObj;
    public UILabel _label_BuildingTime;
    public UISprite _filledSprite_BuildProgress;
    /// <summary>
    /// Local copy of the remaining build seconds, decremented by BuildEndTimeUpdate so the info
    /// object's value is not changed.
    /// </summary>
    int _buildEndTimeSeconds;
    /// <summary>
    /// One-shot flag: set on each binding and cleared after the first refresh that passes the
    /// camera check, so later calls only reposition the icon.
    /// </summary>
    bool _isUpdate;

    public Animation _iconAnimation;
    public UILabel _label_SavePoint;
    public Animation _labelAnimation;
    public GameObject _grapObject;
    public GameObject _clickObject;

    public GameObject _eventObj;
    void Awake()
    {
        // Starts with the collect button and grab effect hidden until a building is bound.
        HideSaveIcon();

        if (_txt_building != null)
            _txt_building.text = InGameMessageTable.GetPropertyFromLanguage("_txtTownObjInfoUpgrading");
    }
    
    public void SetTownObject(TownObject obj)
    {
        // A null object or info leaves the previous binding and flag untouched.
        if (obj == null || obj._info == null)
        {
            return;
        }

        _isUpdate = true;
        _info = obj._info;
        _ownerObject = obj;

        _upgradeObj.SetActive(false);
        SetSavePointInfoVisible(false);

        _filledSprite_Guage.gameObject.SetActive(false);
        _savePointLabel.gameObject.SetActive(false);
        _filledSprite_GuageBG.gameObject.SetActive(false);

        
        UpdateUIInfo();
    }

    bool IsSavePointEvent()
    {
        // True only when the event rate map has an entry for this object type, keyed by the enum's
        // int value, and that rate is positive.
        if (UserInfo.Instance._eventList.makeItemsRate != null)
        {
            if (UserInfo.Instance._eventList.makeItemsRate.ContainsKey((int)_info.tableData.TownObjectType))
            {
                if (UserInfo.Instance._eventList.makeItemsRate[(int)_info.tableData.TownObjectType] > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    void UpdateUIInfo()
    { 
        if (_info != null && gameObject.activeSelf && _isUpdate && Camera.main != null
            && Camera.main.animation != null && !Camera.main.animation.isPlaying)
        {
            _isUpdate = false;

            // Threshold is 0.5% of MakeKeep, e.g. MakeKeep 20000 gives 100, so 100 stored points
            // qualify. In both branches a building still under construction never shows the
            // button.
            if (_info.current_make_point >= _info.tableData.MakeKeep * 0.005f && _info.build_end_time_seconds <= 0)
            {
                // Range test relies on the enum's declared order between kTree and kCastle.
                if(_info.tableData.TownObjectType >= TownObjectTypeEnum.kTree && _info.tableData.TownObjectType <= TownObjectTypeEnum.kCastle)
                {
                    ShowSaveIcon();

                    _eventObj.SetActive(IsSavePointEvent());
                }
            }
            else if (_info.tableData.TownObjectType <= TownObjectTypeEnum.kCastle && _info.current_make_point > 0 && _info.build_end_time_seconds <= 0)
            {
                ShowSaveIcon();
                _eventObj.SetActive(IsSavePointEvent());
            }
            else _saveIconButton.SetActive(false);

            
            // The made item only supplies the icon sprite name for the six production types; other
            // types keep the current sprite but hide the save-point widgets.
            ItemTableData item = Table<ItemTableData>.GetProperty(_info.tableData.MakeItem);
            _iconSprite.atlas = LinkObjects.Instance.ItemAtlas;
            switch (_info.tableData.TownObjectType)
            {
                case TownObjectTypeEnum.kTree:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;
                    
                case TownObjectTypeEnum.kSkin:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;
                    
                case TownObjectTypeEnum.kMine:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;
                    
                case TownObjectTypeEnum.kMagic:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;
                    
                case TownObjectTypeEnum.kForge:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;

                case TownObjectTypeEnum.kCastle:
                    SetSavePointInfoVisible(true);
                    _iconSprite.spriteName = item.IconID;
                    break;

                default:
                    SetSavePointInfoVisible(false);
                    break;
            }
            _iconSprite.enabled = true;
            _iconSprite.gameObject.SetActive(true);

            // Fixed offset above the anchor point where the collect button sits.
            _saveIconButton.transform.localPosition = new Vector3(0f, 125f, 0f);
            // Gauge fill is the stored amount over the cap, e.g. 30 / 120 gives 0.25 and the label
            // reads "30/120".
            _filledSprite_Guage.fillAmount = (float)_info.save_point / (float)_info.tableData.MaxKeep;
            _savePointLabel.text = string.Format("{0}/{1}", _info.save_point, _info.tableData.MaxKeep);
            
            if (_info.build_end_time_seconds > 0)
            {
                _upgradeObj.SetActive(true);
                _buildEndTimeSeconds = _info.build_end_time_seconds;

                // The countdown only starts in the castle lobby state. StopCoroutine by the same
                // string name keeps a rebind from running two countdowns that would each decrement
                // the shared counter.
                if (this.gameObject.activeSelf)
                {
                    if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleLobby)
                    {
                        StopCoroutine("BuildEndTimeUpdate");
                        StartCoroutine("BuildEndTimeUpdate");
                    }
                }
            }
            else
            {
                _upgradeObj.SetActive(false);
            }

            // The gauge, its background and the label end inactive after every refresh, even when
            // the switch above activated them; the gauge's parent keeps the state
            // SetSavePointInfoVisible gave it.
            _filledSprite_Guage.gameObject.SetActive(false);
            _savePointLabel.gameObject.SetActive(false);
            _filledSprite_GuageBG.gameObject.SetActive(false);
        }

        // Runs on every call, outside the one-shot guard, so the icon can be repositioned without
        // a full refresh.
        if (_ownerObject != null)
        {
            if (TopInfoUI.Instance._state == TopInfoUI.TopInfoUIState.kCastleLobby)
            {
                Camera worldCam = Camera.main;
                Camera[] cams = Camera.allCameras;
                Camera guiCam = null;
                for (int i = 0; i < cams.Length; i++)
                {
                    // The GUI camera is found by name; if none matches, the icon is not moved.
                    if (cams[i].name.Equals("UI Camera1"))
                    {
                        guiCam = cams[i];
                        break;
                    }
                }
                
                
                if (worldCam != null && guiCam != null)
                {
                    // get the world space of world cam. 
                    Vector3 pointInWorldCam = _ownerObject.gameObject.transform.position;

                    // get the viewport point. value from 0 to 1. 
                    Vector3 viewportPoint = worldCam.WorldToViewportPoint(pointInWorldCam);
                    
                    // The shared viewport point maps the building's screen position into the GUI
                    // camera's world space.
                    Vector3 guiCamPoint = guiCam.ViewportToWorldPoint(viewportPoint);
                    
                    // z is zeroed so the icon stays on the UI plane whatever depth the projection
                    // returned.
                    gameObject.transform.position = new Vector3(guiCamPoint.x, guiCamPoint.y, 0f);

                    _clickObject.transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    void SetSavePointInfoVisible(bool visible)
    {
        _savePointLabel.gameObject.SetActive(visible);
        _filledSprite_Guage.gameObject.SetActive(visible);
        // The gauge's parent is toggled too, so everything grouped under it follows.
        _filledSprite_Guage.gameObject.transform.parent.gameObject.SetActive(visible);
    }
    
    IEnumerator BuildEndTimeUpdate()
    {
        while (_buildEndTimeSeconds > 0)
        {
            _label_BuildingTime.text = GameUtil.GetTimeString(_buildEndTimeSeconds);
            // UpTime divided by 100 gives the total seconds, e.g. UpTime 60000 is 600 s, and 150 s
            // left gives 1 - 0.25 = 0.75 progress.
            _filledSprite_BuildProgress.fillAmount = 1f - ((float)_buildEndTimeSeconds / (_info.tableData.UpTime / 100f));
            yield return new WaitForSeconds(1f);
            // Decrements after the wait, so the starting value is shown for a full second before
            // it drops.
            _buildEndTimeSeconds--;
        }

        // At zero the upgrade widgets hide and the server is asked to refresh town objects.
        _upgradeObj.SetActive(false);
        TownInfo.Instance.Send_C2S_Town_Object_Update();
    }
    
    public void OnClickTownObjectIcon()
    {
        // The owner's animation plays first, then the collect visuals run on this icon.
        _ownerObject.PlaySaveAnimation();
        ClickSaveIcon();
    }

    public void ShowSaveIcon()
    {
        _saveIconButton.SetActive(true);
        _iconAnimation.Play("idle");
    }

    public void HideSaveIcon()
    {
        _saveIconButton.SetActive(false);
        HideGrapEffect();
    }
    
    public void HideGrapEffect()
    {
        _label_SavePoint.gameObject.SetActive(false);
        _grapObject.gameObject.SetActive(false);
    }

    public void ClickSaveIcon()
    {
        // The button hides on each click; the event marker is re-evaluated from the current rates.
        _saveIconButton.SetActive(false);
        _eventObj.SetActive(IsSavePointEvent());
        if (_info != null)
        {
            // Shows the amount with thousands separators, e.g. 12345 becomes "12,345".
            _label_SavePoint.text = _info.current_make_point.ToString("#,##0");
            _label_SavePoint.gameObject.SetActive(true);
            _labelAnimation.Play();
            _grapObject.gameObject.SetActive(true);
            // Restarting by name means repeated clicks extend the grab object's display instead of
            // stacking several hide timers.
            StopCoroutine("_waitHideGrabObj");
            StartCoroutine("_waitHideGrabObj");
            // Each production type spawns its own resource effect prefab; any other type spawns
            // none.
            switch (_info.tableData.TownObjectType)
            {
                case TownObjectTypeEnum.kTree:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Wood);
                    break;
                    
                case TownObjectTypeEnum.kSkin:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Leather);
                    break;
                    
                case TownObjectTypeEnum.kMine:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Mineral);
                    break;
                    
                case TownObjectTypeEnum.kMagic:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Mana);
                    break;
                    
                case TownObjectTypeEnum.kForge:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Iron);
                    break;
                    
                case TownObjectTypeEnum.kCastle:
                    Instantiate(LinkObjects.Instance.TownObjectIconGet_Coin);
                    break;
            }
        }
        else
            HideSaveIcon();
    }

    IEnumerator _waitHideGrabObj()
    {
        yield return new WaitForSeconds( 1f );
        // Only the grab object is hidden here; the amount label stays until HideGrapEffect runs.
        _grapObject.gameObject.SetActive(false);
    }

    public void OnObjectClick()
    {
        // Forwards a click on the icon's click area to the building itself.
        _ownerObject.ClickTownObject();
    }
}
