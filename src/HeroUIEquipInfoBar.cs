/*
 * Handles the equip screen's info bar. Show runs the base Show and then switches to stage 1. The
 * back button moves the shared HeroUIEquip singleton from kStateUp back to kStateInfo and ignores
 * every other state. If that singleton is missing, it logs an error.
 */
using UnityEngine;

public class HeroUIEquipInfoBar : HeroUIEquipBase
{
    //--------------------------------------
    // override
    //--------------------------------------
    void Start()
    {

    }

    void Update()
    {

    }

    public override void Show()
    {
        base.Show();
        SwitchStage(1);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void OnClickBack()
    {
        if (HeroUIEquip.Instance != null)
        {
            switch (HeroUIEquip.Instance.ActiveStateType)    // BreadCrumb
            {
                case HeroUIConst.EquipStateType.kStateUp:
                    HeroUIEquip.Instance.SwitchState(HeroUIConst.EquipStateType.kStateInfo);
                    break;

                default:
                    break;
            }
        }
        else
        {
            Logs.LogError("is null or Empty");
        }
    }
}
