/*
 * Keeps a singleton state that shows and hides the HeroUIShare view it references. Show marks the
 * state active and turns the view on if it is off. Hide acts only while the manager and view are
 * both set and the view is active. It then clears the active flag and turns the view off, so a
 * second Hide does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroUIShareList : HeroUIStateBase
{
    //--------------------------------------
    // instance
    //--------------------------------------
    public static HeroUIShareList Instance;

    public HeroUIManager _manager;
    public HeroUIShare _ui;

    public HeroInfo[] _heroDatas;
    public List<GameObject> _selectedCards = new List<GameObject>();

    //--------------------------------------
    // override
    //--------------------------------------
    void Awake()
    {
        // A later copy destroys its own GameObject, so the first one stays as Instance.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void OnEnable()
    {
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void Show()
    {
        base.Show();

        // Frame Animation
        if (_manager != null && _ui != null)
        {
            if (_ui.gameObject.activeSelf == false)
                NGUITools.SetActiveSelf(_ui.gameObject, true);
        }
    }
    //--------------------------------------
    // override
    //--------------------------------------

    public override void Hide()
    {
        // 애니매이션 종류
        if (_manager != null && _ui != null && _ui.gameObject.activeSelf == true)
        {
            base.Hide();
            // FrameAni: ram root 밖에 있는 overlay 없어져야 한다. 
            _ui.gameObject.SetActive(false);
        }
    }
}
