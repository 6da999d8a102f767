/*
 * Shows a special gacha page. Each Init destroys the hero models from the previous call and builds
 * one to three new ones under the anchor set that matches the hero count. It then restarts that
 * set's rotation tween and fills the page's single slot card. Created models are kept in _charObj
 * so the next Init can destroy them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopSpecialGacha : MonoBehaviour
{
	public ShopGachaSlot			slotInfo;

	public GameObject				_characterModel_1;
	public GameObject[]				_characterModel_2;
	public GameObject[]				_characterModel_3;
	public TweenRotation[]			_charTween;
	public List<GameObject>			_charObj;

	public void Init(GachaInfoTableData _gachaData)
	{
		if(_charObj != null && _charObj.Count > 0)
		{
			int iMax = _charObj.Count;
			for(int i = 0; i < iMax; i++)
			{
				UnityEngine.Object.Destroy(_charObj[i]);
			}
		}
		_charObj = new List<GameObject>();

		if(_gachaData.SeasonHeroList != null)
		{
			// Counts 1, 2 and 3 use _characterModel_1, _characterModel_2 and _characterModel_3
			// with tweens 0, 1 and 2; any other count creates no model.
			if(_gachaData.SeasonHeroList.Count == 1)
			{
				CreateModel(_gachaData.SeasonHeroList[0], _characterModel_1);
				_charTween[0].ResetToBeginning();
			}
			else if(_gachaData.SeasonHeroList.Count == 2)
			{
				for(int i = 0; i < _gachaData.SeasonHeroList.Count; i++)
				{
					CreateModel(_gachaData.SeasonHeroList[i], _characterModel_2[i]);
				}
				_charTween[1].ResetToBeginning();
			}
			else if(_gachaData.SeasonHeroList.Count == 3)
			{
				for(int i = 0; i < _gachaData.SeasonHeroList.Count; i++)
				{
					CreateModel(_gachaData.SeasonHeroList[i], _characterModel_3[i]);
				}
				_charTween[2].ResetToBeginning();
			}

			// Only the tween group matching the hero count stays active.
			for(int i = 0; i < _charTween.Length; i++)
			{
				// Tween i stays active when i equals the count minus one: two heroes leave only
				// tween 1 active, and zero heroes leave none.
				_charTween[i].gameObject.SetActive(i.Equals(_gachaData.SeasonHeroList.Count - 1));
			}
		}
		slotInfo.Init(_gachaData);
	}

	/// <summary>
	/// Adds nothing when the hero row, or its prefab at ResourceManager.CharacterPath() plus
	/// DataCode, is missing.
	/// </summary>
	void CreateModel(int heroID, GameObject parent)
	{
		HeroTableData data = Table<HeroTableData>.GetProperty(heroID);
		if (data != null)
		{
			string filename = data.DataCode;
			string modelPath = ResourceManager.CharacterPath() + filename;
			GameObject model = ResourceManager.Instance.RetrieveObject<GameObject>(modelPath);
			if (model != null)
			{
				// The copy, not the retrieved object, is parented under the anchor and tracked for
				// later destruction.
				model = (GameObject)UnityEngine.Object.Instantiate(model);
				_charObj.Add(model);
				model.transform.parent = parent.transform;
				model.transform.localPosition = Vector3.zero;
				model.transform.localScale = Vector3.one;
				// The local transform is reset so the model takes the anchor's position, scale and
				// rotation.
				model.transform.localRotation = Quaternion.Euler(Vector3.zero);

				UICharacter util_char = model.AddComponent<UICharacter>();
				util_char._showShadow = false;
				util_char.SetLayerName("Popup");
				util_char._enableNavmesh = false;
				model.SetActive(true);
				util_char.SetParticleScale(378f);

				// Only capsule colliders on the model's root object are disabled; colliders on
				// child objects stay as they are.
				CapsuleCollider[] cols = model.GetComponents<CapsuleCollider>();
				if(cols != null)
				{
					for(int i = 0; i < cols.Length; i++)
					{
						if(cols[i] != null)
						{
							cols[i].enabled = false;
						}
					}
				}
			}
		}
	}
}
