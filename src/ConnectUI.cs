/*
 * Shows and hides a connection-wait overlay. Awake makes the first instance the singleton and
 * deactivates it. Hide leaves the overlay up while PacketManager still waits on packet replies,
 * while _donHideUI is set, or while the open-animation flag is on. HideFromMessageBox skips all of
 * those guards.
 */
using UnityEngine;

public class ConnectUI : MonoBehaviour {
    public static ConnectUI Instance;
	public GameObject	_connectSprite;
	public	bool	_donHideUI;

	private bool	_isOpenAnim;

	/// <summary>
	/// The flag is stored before Show or Hide runs, so setting false clears the third guard in Hide
	/// before Hide checks it.
	/// </summary>
	public bool _isOpenAnimDonHide {
		get{ return _isOpenAnim; }

		set {
			_isOpenAnim = value;
			if(value){                
                _connectSprite.gameObject.SetActive(false);
				Show();
            }
			else{
				_connectSprite.gameObject.SetActive(true);
				Hide();
            }
		}
	}

	void Awake()
    {
        if (Instance)
        {
            return;
        }

        Instance = this;

        gameObject.SetActive(false);
    }

	void Start () {
	
	}

	void Update () {
		
	}

    public void Show()
	{
		gameObject.SetActive (true);
    }

	public void Hide()
	 {
		if(PacketManager.Instance && PacketManager.Instance._recvWaitPacketSeq.Count > 0)
		{
			//아직 패킷이 있다면 끄지 않음
			return;
		}

		if(_donHideUI)
		{
			//_donHideUI가 설정된 상태에서는 숨기지 않음. 주로 3D로딩이 Hide를 호출하기 때문에 생성한 조건
			return;
		}

		if(_isOpenAnimDonHide)
		{
			return;
		}

        gameObject.SetActive (false);
    }

	public void HideFromMessageBox()
    {
		gameObject.SetActive (false);        
    }
	
}
