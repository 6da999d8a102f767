/*
 * Unity component for one item-crafting slot. On Awake it fills three static captions from the
 * localized message table. Callers can attach a shared NGUI draggable camera, so drags on the slot
 * are forwarded to that view. ChangeBackElementColor keeps the backing sprite's tint matched to
 * the item sprite.
 */
using UnityEngine;

public class MakeItemSlotUI : MonoBehaviour
{
    public UISprite[] _starIcons;
    public UIButton _button;
	
    private MakeItemTableData _data = null;	

    public UISprite _imgItem;
    public UISprite _imgBackElement;
    public UIDragCamera _dragCamera;
    public GameObject _disableImg;
    private int _grade;
  
    public UILabel _label_ItemName;

    public UILabel _staticLabel_BaseAbility;        // 기본 능력치
    public UILabel _label_BaseAbility;
    public UILabel _staticLabel_AdditionAbility;    // 추가 능력치
    public UILabel _label_AdditionAbility;  

    public UILabel _staticLabel_CanBeMake;          // 제작가능 레벨    
    public GameObject _canBeMakeObj;

    public UIButton _skillIcon;


    void Awake()
    {
        _staticLabel_CanBeMake.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_CanBeMake");
        _staticLabel_BaseAbility.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_BaseAbility");
        _staticLabel_AdditionAbility.text = InGameMessageTable.GetPropertyFromLanguage("_staticLabel_AdditionAbility");
    }

    /// <summary>
    /// The camera assigned here is the one this slot's UIDragCamera passes drag input to.
    /// </summary>
    public void SetDraggableCamera(UIDraggableCamera cam)
    {
        _dragCamera.draggableCamera = cam;
    }

    public void OnMakeItemSlotClick()
    {
    }

    public bool CanbeMake()
    {
        return true;
    }


   
    public void SetMakeItemSlot(MakeItemTableData data, int grade)
    {
    }



    /// <summary>
    /// Both sprites are checked for null, so a slot missing either reference keeps its current
    /// background tint.
    /// </summary>
    public void ChangeBackElementColor()
    {
        if (_imgItem != null && _imgBackElement != null)
        {
            _imgBackElement.color = _imgItem.color;
        }
    }

    public void OnClickSkillIcon()
    {
    }
}
