/*
 * Turns a three-slot hero turntable in 120-degree steps with a TweenRotation. StartRotate picks
 * left or right from the current and requested slot, and the rotate methods start the tween only
 * when none is running. Update commits nextCenterSlot once the tween is no longer enabled, and
 * after seven idle seconds turns left to the next slot by itself. LoadHeroCharacter puts a
 * LobbyCharacter on each model, so a click on it can call StartRotate.
 */
using UnityEngine;

public class LobbyBG : MonoBehaviour
{
	public static LobbyBG			Instance;
	public GameObject[]			    _characterSlot;
    public GameObject               _lobby_ch_floor;
	
	/// <summary>
	/// One loaded model per slot, indexes 0 to 2, matching _characterSlot.
	/// </summary>
	private	GameObject[]			_heroObj = new GameObject[3];

	/// <summary>
	/// Changes only in Update, after the tween has stopped.
	/// </summary>
	private int						_centerHeroIdx; // 0~2
	
	public int CenterHeroIdx
	{
		get { return _centerHeroIdx; }
	}
	
	private	bool					_isRotate;
	
	public bool IsRotate
	{
		get { return _isRotate; }
	}

	private float					_lastRotateTime;
	public TweenRotation			_tr;
	/// <summary>
	/// Slot that becomes the center when the running rotation ends.
	/// </summary>
	private int						nextCenterSlot;
	
	void Awake()
	{
		Instance = this;
		_lastRotateTime = Time.realtimeSinceStartup;
	}
	
    public void Show()
    {
        gameObject.SetActive(true);
        // Resetting the idle clock makes the automatic turn wait a full seven seconds after
        // showing.
        _lastRotateTime = Time.realtimeSinceStartup;
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
	public void LoadHeroCharacter(string dataCode, int idx)
	{
        string path = ResourceManager.CharacterPath();
		string dataPath = ResourceManager.CharacterPath() + dataCode;
		
		if (_heroObj[idx] != null)
		{
			// Any model already in the slot is destroyed before the new one is loaded.
			Destroy(_heroObj[idx]);
		}

		_heroObj[idx] = ResourceManager.Instance.RetrieveObject<GameObject>(dataPath);
		// The loaded prefab is replaced by its instance under the slot, and the new LobbyCharacter
		// is told the slot index.
		_heroObj[idx] = NGUITools.AddChild(_characterSlot[idx], _heroObj[idx]);
		
		LobbyCharacter lobby_char = _heroObj[idx].gameObject.AddComponent<LobbyCharacter>();
		if (lobby_char != null)
		{
			lobby_char.SetHeroSlotIdx(idx);
		}
        
        
	}
	
	public void StartRotate(int slotIdx)
	{
		// This is written even when no rotation starts, for the same slot or while the guard in
		// the rotate methods drops the request.
		nextCenterSlot = slotIdx;
		
		// Stepping forward (0 to 1, 1 to 2, 2 to 0) turns left and stepping back turns right.
		if (_centerHeroIdx == 0)
		{
			if (slotIdx == 1)
			{
				LeftRotate();
			}
			else if (slotIdx == 2)
			{
				RightRotate();
			}
		}
		else if (_centerHeroIdx == 1)
		{
			if (slotIdx == 2)
			{
				LeftRotate();
			}
			else if (slotIdx == 0)
			{
				RightRotate();
			}
		}
		else if (_centerHeroIdx == 2)
		{
			if (slotIdx == 0)
			{
				LeftRotate();
			}
			else if (slotIdx == 1)
			{
				RightRotate();
			}
		}
	}

	public void LeftRotate()
	{
		if (!_isRotate)
		{
			_isRotate = true;
			
			// The z angle is -120 per center index: from center 1, left turns from -120 to -240
			// and right turns from -120 to 0.
			_tr.from = new Vector3(270.0f, 0.0f, -120 * _centerHeroIdx);
			_tr.to = new Vector3(270.0f, 0.0f, -120 * _centerHeroIdx - 120);
			
			_tr.enabled = true;
			// ResetToBeginning restarts the tween from the new from value.
			_tr.ResetToBeginning();
			
			_lastRotateTime = Time.realtimeSinceStartup;
		}
	}

	public void RightRotate()
	{
		if (!_isRotate)
		{
			_isRotate = true;
			
			_tr.from = new Vector3(270.0f, 0.0f, -120 * _centerHeroIdx);
			_tr.to = new Vector3(270.0f, 0.0f, -120 * _centerHeroIdx + 120);
			
			_tr.enabled = true;
			_tr.ResetToBeginning();
			
			_lastRotateTime = Time.realtimeSinceStartup;
		}
	}

	void Update()
	{
		if (_isRotate)
		{
			if (_tr != null)
			{
				// The rotation counts as finished once the tween is no longer enabled.
				if (!_tr.enabled)
				{
					_isRotate = false;
					_centerHeroIdx = nextCenterSlot;
				}
			}
		}
		else
		{
			// From center 2 the automatic step wraps to slot 0, still turning left.
			if (Time.realtimeSinceStartup - _lastRotateTime > 7.0f)
			{
				nextCenterSlot = _centerHeroIdx + 1;
				if (nextCenterSlot > 2)
				{
					nextCenterSlot = 0;
				}
				
				LeftRotate();
			}
		}
	}
	
	public void DeleteCharacter(int idx)
	{
		if (_heroObj[idx] != null)
		{
			Destroy(_heroObj[idx]);
			_heroObj[idx] = null;
		}
	}
}
