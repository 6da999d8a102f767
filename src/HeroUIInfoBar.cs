/*
 * Keeps one live instance in the static Instance field and, on click, steps back by the manager's
 * state: team hides the manager, mix and upgrade switch to info, and any other state does nothing.
 */
using UnityEngine;
using System.Net.NetworkInformation;


using UnityEngine.UI;

public class HeroUIInfoBar : MonoBehaviour{
    public static HeroUIInfoBar Instance;
    
    public HeroUIManager _manager;

    //설정 변수
    public HeroUIUP _uiUP;

    // 스탯 바 관련 변수
    private HeroUIConst.StateType _stateType;

    void Awake() {
        // A later copy destroys its own object, leaving the first one registered.
        if(Instance != null) {
            GameObject.Destroy(this.gameObject);
            return;
        }       
        Instance = this;
    }

	// Use this for initialization
	void Start ()    {
	
	}
	
	void Update() {

    }

    void OnClick(GameObject obj) {
        switch(_manager.GetState()) {
            case HeroUIConst.StateType.kStateTeam:
                _manager.Hide();
                break;

            case HeroUIConst.StateType.kStateMix:
            case HeroUIConst.StateType.kStateUP:
                _manager.SwitchState(HeroUIConst.StateType.kStateInfo);
                break;
        }
    }
}
