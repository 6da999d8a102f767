/*
 * Shows a town object's HP bar. It stays hidden until the owner first takes damage. Then the front
 * bar jumps to the current ratio while a trailing bar drains toward it, and the bar hides itself
 * once HP reaches zero.
 */
using UnityEngine;

public class TownObjectHpBar : MonoBehaviour
{
	public GameObject	bossHpBarUIObj;
	public UISprite _filledSprite_BossHp;
	public UISprite _filledSprite_AniBossHp;

	Character _owner = null;

	// Use this for initialization
	void Start()
	{
		bossHpBarUIObj.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		bossHpBarUIObj.gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void SetCharacter(Character owner)
	{
		_owner = owner;
	}

	// Update is called once per frame
	void Update()
	{
		if (_owner != null)
		{
			if (bossHpBarUIObj.activeSelf == false)
			{
				if (_owner._hp < _owner._maxHp)
				{
					bossHpBarUIObj.SetActive(true);
				}
			}
			else
			{
				float baseHpValue = _filledSprite_BossHp.fillAmount;
				float meterHpValue = (float)_owner._hp / _owner._maxHp;
				// When HP drops, the trailing bar keeps the old ratio. For example, a drop from
				// 0.8 to 0.5 leaves it at 0.8.
				if (baseHpValue != meterHpValue)
				{
					_filledSprite_BossHp.fillAmount = meterHpValue;
					_filledSprite_AniBossHp.fillAmount = baseHpValue;
				}

				float meterHpValue2 = _filledSprite_AniBossHp.fillAmount;

				if (meterHpValue < meterHpValue2)
				{
					// The trailing bar drains one full bar per second, so 0.8 reaches 0.5 in 0.3
					// s. It stops at the current ratio.
					meterHpValue2 -= Time.deltaTime;

					if (meterHpValue2 < meterHpValue)
					{
						meterHpValue2 = meterHpValue;
					}

					_filledSprite_AniBossHp.fillAmount = meterHpValue2;
				}

                if (meterHpValue <= 0)
				{
					Hide();
				}
            }
		}
    }
}
