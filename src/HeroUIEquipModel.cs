using UnityEngine;
using System.Collections;

/// <summary>
/// Model sub panel of the equipment screen: the two 3D item slots of an upgrade, their animation and
/// the result effects.
/// </summary>
public class HeroUIEquipModel : HeroUIEquipBase
{
	public enum EffectStage
	{
		kEquipUpFail = 0,
	}

	public static HeroUIEquipModel Instance;

	/// <summary>
	/// Slot 0 shows the base item and slot 1 the material.
	/// </summary>
	public HeroUIEquipSlot[] _itemModels;

	/// <summary>
	/// Result effects indexed by EffectStage.
	/// </summary>
	public GameObject[] _effects;

	public Animation _modelAnimation;

	void Awake()
	{
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}

	/// <summary>
	/// Sets the item uid on the slot for kBase or kMaterial and returns that slot.
	/// </summary>
	public HeroUIEquipSlot GetItemModel(HeroUIConst.ModelType type, int uid)
	{
		int index = type - HeroUIConst.ModelType.kBase;
		if (_itemModels != null && 0 <= index && index < _itemModels.Length && _itemModels[index] != null)
		{
			_itemModels[index].Setup(uid);
			return _itemModels[index];
		}
		return null;
	}

	public void TurnOnEquipUpEffect(EffectStage stage)
	{
		TurnOffEffect();
		if (_effects != null && (int)stage < _effects.Length && _effects[(int)stage] != null)
		{
			_effects[(int)stage].SetActive(true);
		}
	}

	public void TurnOffEffect()
	{
		if (_effects != null)
		{
			for (int i = 0; i < _effects.Length; i++)
			{
				if (_effects[i] != null && _effects[i].activeSelf)
				{
					_effects[i].SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Plays the upgrade animation and runs del once it has ended.
	/// </summary>
	public void PlayModelAnimation(EventDelegate del)
	{
		StartCoroutine(PlayAnimation(del));
	}

	IEnumerator PlayAnimation(EventDelegate del)
	{
		if (_modelAnimation != null && _modelAnimation.Play())
		{
			while (_modelAnimation.isPlaying)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		if (del != null)
		{
			del.Execute();
		}
	}
}
