/*
 * Holds up to two hero models for the hero screen, in slots 0 and 1, plus the glow effects spawned
 * beside them. GetHeros loads a model prefab, or the equipped costume, into the slot named by a
 * ModelType, while Show and Hide toggle the slot anchors. TurnOnEffect places a colored effect at
 * the x position of the left or right model. Effects sit in a two-entry array indexed like the
 * model slots and are destroyed whenever a model is replaced or Show runs. PlayModelAnimation
 * plays a named clip on a shared Animation after a delay, then runs a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroUIModelManager : MonoBehaviour
{
    /// <summary>
    /// Values are added in TurnOnEffect: a position (10 or 20) plus a color (kBlue 1, kRed 2,
    /// kYellow 3, kFail 4), so kRight + kRed gives 22.
    /// </summary>
    public enum EffectEnum
    {
        Unknown,
        
        kLeft       = 10,
        kRight      = 20,

        kBlue       = 1,
        kRed        ,
        kYellow     ,

        kFail       ,
    }

    /// <summary>
    /// State codes accepted by PlayModelAnimation, mapped to the clips addition, combine and idle.
    /// </summary>
    public const int ANI_ADDITION = 0;
    public const int ANI_COMBINE = 1;
    public const int ANI_IDLE = 2;

    /// <summary>
    /// Indexes into _heros and _effects; Left is the slot Show fills for ModelType.Hero.
    /// </summary>
    private const int Left = 0;
    private const int Right = 1;

    /// <summary>
    /// Indexes into _effectPrefabs, so that array holds blue, red and yellow prefabs in this order.
    /// </summary>
    private const int Blue = 0;
    private const int Red = 1;
    private const int Yellow = 2;

    private const int Progress = 0;
    private const int Success = 1;
    private const int Fail = 2;

    public static HeroUIModelManager Instance;
    
    /// <summary>
    /// Spawned model instances; allocated with two entries on the first successful GetHeros and
    /// indexed by ModelType value minus one.
    /// </summary>
    private GameObject[]    _heros;
    public GameObject[]     _herosPos;

    /// <summary>
    /// Spawned effect per side, Left at 0 and Right at 1.
    /// </summary>
    private GameObject[]    _effects = new GameObject[2];
    public GameObject[]     _effectPrefabs;
    public GameObject       _leftEffectPos;
    public GameObject       _rightEffectPos;

    public GameObject[]     _circleAreas;
    public GameObject       _backEffect;

	public Animation		_movingAnimation;
    
    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// Destroys current effects first. HeroAddition falls through to Hero via goto case, so it
    /// activates both slot anchors, while Hero activates only slot 0.
    /// </summary>
    public void Show( HeroUIConst.ModelType type)
    {
        if(_herosPos != null)
        {
            DestroyEffect();

            switch(type)
            {
                case HeroUIConst.ModelType.HeroAddition:
                    if(!_herosPos[1].activeSelf) _herosPos[1].SetActive(true);
                    goto case HeroUIConst.ModelType.Hero;
                case HeroUIConst.ModelType.Hero:
                    if(!_herosPos[0].activeSelf) _herosPos[0].SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Deactivates every slot anchor and the back effect; spawned models and effects are kept.
    /// </summary>
    public void Hide()
    {
        if(_herosPos != null)
        {
            for(int i = 0; i < _herosPos.Length; i++)
            {
                if(_herosPos[i].activeSelf) _herosPos[i].SetActive(false);
            }

            SwitchBackEffect(false);
        }
    }

    /// <summary>
    /// Slot index is the ModelType value minus one. Any model already in the slot is destroyed,
    /// along with all effects, before loading. The path is CharacterPath plus the hero's DataCode,
    /// replaced by the costume prefab when one is equipped for this hero id. Returns the new
    /// instance, or null for Unknown, null table data, a missing anchor or an unloadable prefab; in
    /// that last case the old model is already gone.
    /// </summary>
    public GameObject GetHeros(HeroUIConst.ModelType type, HeroTableData heroTableData)
    {
        if(_herosPos != null && type != HeroUIConst.ModelType.Unknown && heroTableData != null)
        {
            if(_herosPos[(short)type-1 ] != null)
            {
                if(_heros != null && _heros[(short)type - 1] != null && _heros[(short)type - 1] != null)
                {
                    DestroyModel(_heros[(short)type - 1]);
                }

                string path = ResourceManager.CharacterPath() + heroTableData.DataCode;
                CostumeTableData data = UserInfo.Instance.GetEquipCostume(heroTableData.ID);
                
                if(data != null)
                {
                    path = ResourceManager.CharacterPath() + data.CostumePrefab;
                }

                GameObject herosPrefab = ResourceManager.Instance.RetrieveObject<GameObject>(path);
                if(herosPrefab != null)
                {
                    if(_heros == null) _heros = new GameObject[2];

                    _heros[(short)type - 1] = NGUITools.AddChild(_herosPos[(short)type - 1],herosPrefab);
                    UICharacter UICharacter = _heros[(short)type - 1].AddComponent<UICharacter>();
                    // Both the root and its children are set, because a GameObject's layer does
                    // not pass down to its children.
                    UICharacter.gameObject.layer = LayerMask.NameToLayer("NGUI");
                    NGUITools.SetChildLayer(UICharacter.transform, LayerMask.NameToLayer("NGUI"));

                    UICharacter.SetParticleScale(200);
                    // Only the Hero slot starts its rotation tween here; RotationHero can start it
                    // later for either slot.
                    if(type == HeroUIConst.ModelType.Hero) UICharacter.StartTweenRotation();
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return null;
            }

            return _heros[(short)type - 1];
        }

        return null;
    }

    /// <summary>
    /// Restarts the rotation tween on an existing model, adding UICharacter if the model lacks one;
    /// other types and empty slots are ignored.
    /// </summary>
    public void RotationHero(HeroUIConst.ModelType type)
    {
        if(type == HeroUIConst.ModelType.Hero || type == HeroUIConst.ModelType.HeroAddition)
        {
            if(_heros !=null && (short)type - 1 < _heros.Length && _heros[(short)type - 1] != null)
            {
				UICharacter UICharacter = null;

				UICharacter = _heros[(short)type - 1].GetComponent<UICharacter>();
                if(UICharacter == null) UICharacter = _heros[(short)type - 1].AddComponent<UICharacter>();
                UICharacter.StartTweenRotation();
            }
        }
    }

	/// <summary>
	/// Destroying any model also clears both effect slots, not just the one on that model's side.
	/// </summary>
	public void DestroyModel(GameObject obj)
    {
        if(obj != null)
        {
            NGUITools.DestroyImmediate(obj);
            DestroyEffect();
        }
    }

	/// <summary>
	/// Destroys both side effects at once; the array keeps the destroyed references, which Unity
	/// then compares equal to null.
	/// </summary>
	public void DestroyEffect()
	{
		if (_effects != null)
		{
			for(int i = 0; i < _effects.Length; i++)
			{
				DestroyImmediate(_effects[i]);
			}
		}
	}

    /// <summary>
    /// The sum of the two enums selects the case. Blue, red or yellow spawns that prefab under the
    /// side's anchor and moves the anchor to the model's x, with y and z at zero; kFail only
    /// removes the side's effect. kLeft + kFail is 14 and removes the left effect, while kRight +
    /// kFail is 24 and matches no case. _heros must already be allocated by GetHeros.
    /// </summary>
    public void TurnOnEffect(EffectEnum positionEnum, EffectEnum colorEnum)
	{
		if (positionEnum != EffectEnum.Unknown && colorEnum != EffectEnum.Unknown)
        {
            int effectType = (int)positionEnum + (int)colorEnum;

			Vector3 pos;
			GameObject hips;

            switch (effectType)
            {
                case 1 + (int)EffectEnum.kLeft :
					if (_heros[(int)Left] != null)
					{
						// x comes from the child named Bip001 when present, otherwise from the
						// model root.
						hips = SystemUtil.FindChild(_heros[(int)Left].transform, "Bip001");
						if (hips != null)
						{
							pos = hips.transform.position;
							pos = new Vector3(pos.x, 0, 0);
						}
						else
						{
							pos = new Vector3(_heros[(int)Left].transform.position.x, 0, 0);
						}

						if (_leftEffectPos != null)
						{
						// Spawned before the anchor moves; as a child it moves with the anchor.
						_effects[(int)Left] = NGUITools.AddChild(_leftEffectPos, _effectPrefabs[(int)Blue]);
							_leftEffectPos.transform.position = pos;
						}
					}
                    break;

                case 2 + (int)EffectEnum.kLeft:
					if (_heros[(int)Left] != null)
					{
						hips = SystemUtil.FindChild(_heros[(int)Left].transform, "Bip001");
						if (hips != null)
						{
							pos = hips.transform.position;
							pos = new Vector3(pos.x, 0, 0);
						}
						else
						{
							pos = new Vector3(_heros[(int)Left].transform.position.x, 0, 0);
						}

						if (_leftEffectPos != null)
						{
						_effects[(int)Left] = NGUITools.AddChild(_leftEffectPos, _effectPrefabs[(int)Red]);
							_leftEffectPos.transform.position = pos;
						}
					}
                    break;

                case 3 + (int)EffectEnum.kLeft:
                        // Yellow removes the existing effect on this side before spawning its own.
                        if(_effects[(int)Left] != null) Destroy(_effects[(int)Left]);

						if (_heros[(int)Left] != null)
						{
							hips = SystemUtil.FindChild(_heros[(int)Left].transform, "Bip001");
							if (hips != null)
							{
							pos = hips.transform.position;
								pos = new Vector3(pos.x, 0, 0);
							}
							else
							{
							pos = new Vector3(_heros[(int)Left].transform.position.x, 0, 0);
						}
						
							if (_leftEffectPos != null)
							{
								_effects[(int)Left] = NGUITools.AddChild(_leftEffectPos, _effectPrefabs[(int)Yellow]);
								_leftEffectPos.transform.position = pos;
							}
						}
                    break;

                case 4 + (int)EffectEnum.kLeft:
						if (_effects[(int)Left] != null) Destroy(_effects[(int)Left]);
                    break;

                case 1 + (int)EffectEnum.kRight:
					if (_heros[(int)Right] != null)
					{
						hips = SystemUtil.FindChild(_heros[(int)Right].transform, "Bip001");
						if (hips != null)
						{
							pos = hips.transform.position;
							pos = new Vector3(pos.x, 0, 0);
						}
						else
						{
							pos = new Vector3(_heros[(int)Right].transform.position.x, 0, 0);
						}

							if (_rightEffectPos != null)
							{
								_effects[(int)Right] = NGUITools.AddChild(_rightEffectPos, _effectPrefabs[(int)Blue]);
								_rightEffectPos.transform.position = pos;
							}
					}
                    break;

                case 2 + (int)EffectEnum.kRight:
					if (_heros[(int)Right] != null)
					{
						hips = SystemUtil.FindChild(_heros[(int)Right].transform, "Bip001");
						if (hips != null)
						{
							pos = hips.transform.position;
							pos = new Vector3(pos.x, 0, 0);
						}
						else
						{
							pos = new Vector3(_heros[(int)Right].transform.position.x, 0, 0);
						}

							if (_rightEffectPos != null)
							{
								_effects[(int)Right] = NGUITools.AddChild(_rightEffectPos, _effectPrefabs[(int)Red]);
								_rightEffectPos.transform.position = pos;
							}
					}
                    break;

                case 3 + (int)EffectEnum.kRight:
                        if(_effects[(int)Right] != null) Destroy(_effects[(int)Right]);

						if (_heros[(int)Right] != null)
						{
							hips = SystemUtil.FindChild(_heros[(int)Right].transform, "Bip001");
							if (hips != null)
							{
							pos = hips.transform.position;
								pos = new Vector3(pos.x, 0, 0);
							}
							else
							{
							pos = new Vector3(_heros[(int)Right].transform.position.x, 0, 0);
							}

							if (_rightEffectPos != null)
							{
								_effects[(int)Right] = NGUITools.AddChild(_rightEffectPos, _effectPrefabs[(int)Yellow]);
								_rightEffectPos.transform.position = pos;
							}
						}
                    break;
            }
		}
	}

	/// <summary>
	/// Hides both effects without destroying them; later TurnOnEffect or DestroyEffect calls still
	/// see them.
	/// </summary>
	public void TurnOffEffect()
	{
        for (int i = 0; i < _effects.Length; i++)
		{
            if (_effects[i] != null)
            {
                _effects[i].SetActive(false);
            }
        }
		
	}

    public void SwitchBackEffect( bool value)
    {
        if(_backEffect != null)
        {
            if(value)
            {
                _backEffect.SetActive(true);
            }
            else
            {
                _backEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Slot index is the ModelType value minus one, matching the model slots.
    /// </summary>
    public void SwitchCharAreaEffect (HeroUIConst.ModelType type, bool value)
    {
        int id = (short)type -1;
        if(_circleAreas[id] != null)
        {
            if(value)
            {
                _circleAreas[id].SetActive(true);
            }
            else
            {
                _circleAreas[id].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine on this object, so it stops if the object is deactivated.
    /// </summary>
    public void PlayModelAnimation(int state, EventDelegate del)
    {
		StartCoroutine(PlayAnimation(state, del));
	}

	/// <summary>
	/// With a null callback nothing plays. Otherwise it waits one second, plays the clip for the
	/// state code and polls every 0.1 seconds until the clip stops, then runs the callback; an
	/// unknown state code ends without playing or calling back.
	/// </summary>
	IEnumerator PlayAnimation(int state, EventDelegate del)
	{
        if (del == null) yield break;

        yield return new WaitForSeconds(1f);

		string aniName;
		if (state == ANI_IDLE)
		{
			aniName = "idle";
        }
		else if (state == ANI_ADDITION)
		{
			aniName = "addition";
        }
		else if (state == ANI_COMBINE)
		{
			aniName = "combine";
		}
        else yield break;

		_movingAnimation.Play(aniName);

		while (_movingAnimation.IsPlaying(aniName))
		{
			yield return new WaitForSeconds(0.1f);
		}

		if (del != null)
		{
			del.Execute();
		}
		yield break;
	}
}
