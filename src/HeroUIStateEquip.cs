/*
 * Activates and shows its HeroUIEquip view on Show; Hide goes through the HeroUIEquip singleton
 * rather than the field.
 */
using UnityEngine;

public class HeroUIStateEquip : HeroUIStateBase
{
    public HeroUIEquip _ui;
    //--------------------------------------
    // override
    //--------------------------------------
    public override void Show()
    {
        base.Show();

        _ui.gameObject.SetActive(true);
        _ui.Show();
    }

    public override void Hide()
    {
        base.Hide();

        HeroUIEquip.Instance.Hide();
    }
}
