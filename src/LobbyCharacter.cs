/*
 * Makes a lobby hero clickable and turnable by dragging. Awake ensures a trigger capsule collider
 * sized from any NavMeshAgent, and adds three UIButtonMessage components. These send click, press
 * and release to this object. Update restarts an idle clip when nothing plays and spins the model
 * around Y by horizontal mouse movement while pressed, and the spin decays to zero after release.
 */
using UnityEngine;

public class LobbyCharacter : MonoBehaviour
{
	/// <summary>
	/// Largest spin in degrees applied per frame.
	/// </summary>
	private const float				MaxRotationValue = 5.0f;
	
	private Animation				_animation;
	
	private	bool					_isMouseDown;
	private float					_rotY;

    private int						_slotIdx;

    public LobbyCharacter()
    {

    }
	void Awake()
   {
		_animation = gameObject.GetComponent<Animation>();
		
        CapsuleCollider col = gameObject.GetComponent<CapsuleCollider>();
        if( col == null )
        {
            col = gameObject.AddComponent<CapsuleCollider>();
        }

        NavMeshAgent agent = gameObject.GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            // The collider is made wider than the agent to give a larger tap target: agent radius
            // 0.5 gives 1.0.
            col.radius = agent.radius + 0.5f;
            col.height = agent.height;
        }
        else
        {
            col.radius = 1.0f;
            col.height = 1.0f;
        }
        // Centering at half the height puts the capsule's bottom at the model's pivot.
        col.center = new Vector3(0.0f, col.height/2.0f, 0.0f);
        // As a trigger the capsule still takes clicks but does not push other colliders.
        col.isTrigger = true;

        UIButtonMessage button = gameObject.AddComponent<UIButtonMessage>();
        button.target = gameObject;
        button.functionName = "OnCharacterClick";
        button.trigger = UIButtonMessage.Trigger.OnClick;
		
		UIButtonMessage down = gameObject.AddComponent<UIButtonMessage>();
		down.target = gameObject;
		down.functionName = "OnCharacterMouseDown";
		down.trigger = UIButtonMessage.Trigger.OnPress;
        
		
		UIButtonMessage up = gameObject.AddComponent<UIButtonMessage>();
		up.target = gameObject;
		up.functionName = "OnCharacterMouseUp";
		up.trigger = UIButtonMessage.Trigger.OnRelease;
    }
    
    void Update()
	{
		if (_animation != null)
		{
			if (!_animation.isPlaying)
			{
				// A "stand" clip is preferred, then "idle"; a model with neither keeps still.
				if (animation.GetClip ("stand") != null)
				{
					animation.Play ("stand");
				}
				else if (animation.GetClip ("idle") != null)
				{
					animation.Play ("idle");
				}
			}
		}
		
		if (_isMouseDown)
		{
			// Axis 0.4 gives 2 degrees, and axis 3 gives 15, which is clamped to 5.
			_rotY = Input.GetAxis("Mouse X") * MaxRotationValue;

			if (_rotY > MaxRotationValue)
			{
				_rotY = MaxRotationValue;
			}
			
			if (_rotY < -MaxRotationValue)
			{
				_rotY = -MaxRotationValue;
			}
		}
		
		if (_rotY != 0.0f)
		{
			gameObject.transform.Rotate(new Vector3(0.0f, -_rotY, 0.0f));
		}

		// Decay moves _rotY toward zero at 2 per second, so a spin of 5 stops after 2.5 seconds.
		// While the model is held, the next frame sets _rotY again from the mouse.
		if (_rotY > 0.0f)
		{
			_rotY -= Time.deltaTime * 2.0f;
			if (_rotY < 0.0f)
			{
				_rotY = 0.0f;
			}
		}
		else
		{
			_rotY += Time.deltaTime * 2.0f;
			if (_rotY > 0.0f)
			{
				_rotY = 0.0f;
			}
		}
	}
	
	void OnMouseDown()
	{

	}
	
	void OnMouseUp()
	{

	}
	
	public void SetHeroSlotIdx(int idx)
	{
		_slotIdx = idx;
	}
	
    void OnCharacterClick()
    {
		if (animation != null)
		{
			// A click on a side hero while idle starts a turn toward it; otherwise the hero plays
			// "stand1" or "touch".
			if (!LobbyBG.Instance.IsRotate &&
				_slotIdx != LobbyBG.Instance.CenterHeroIdx)
			{
				LobbyBG.Instance.StartRotate(_slotIdx);	
			}
			else
			{
				if (animation.GetClip("stand1") != null)
				{
					animation.Play("stand1");
				}
				else if (animation.GetClip("touch") != null)
				{
					animation.Play("touch");
				}
			}
		}
	}

    void OnCharacterMouseDown()
    {
		_isMouseDown = true;
    }

	void OnCharacterMouseUp()
    {
		_isMouseDown = false;
    }
}
