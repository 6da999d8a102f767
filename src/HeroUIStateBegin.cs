/*
 * Keeps the singleton entry state of the hero UI. Showing it marks it active and at once asks the
 * manager to switch to the team state. Hide clears the flag only when every reference is set, the
 * state is active and the view object is active; otherwise it does nothing.
 */
using UnityEngine;

public class HeroUIStateBegin : HeroUIStateBase
{
    //--------------------------------------
    // instance
    //--------------------------------------
    public static HeroUIStateBegin Instance;

    public HeroUIManager _manager;
    public HeroUIBegin _ui;
    public HeroUIShareList _uiShareList;
    public GameObject _uiInfoBar;

    public HeroInfo[] _heroDatas;
    //--------------------------------------
    // override
    //--------------------------------------
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void Show()
    {
        base.Show();

        _manager.SwitchState(HeroUIConst.StateType.kStateTeam);
    }

    public override void Hide()
    {
        // 애니매이션 종류
        if (_manager != null && _ui != null && _uiShareList != null && IsActive() == true && _ui.gameObject.activeSelf == true)
        {
            base.Hide();
        }
    }
}
