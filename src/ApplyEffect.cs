using UnityEngine;

// The mark shown on a party slot or over a health bar when a skill option takes effect. The code
// of the option names the sprite; a copy removes itself after _lifeTime seconds.
public class ApplyEffect : MonoBehaviour
{
	public UISprite _sprite;
	public float _lifeTime = 1f;

	public void Show(string applyEffectCode)
	{
		_sprite.spriteName = applyEffectCode;
		gameObject.SetActive(true);

		if (gameObject != LinkObjects.Instance.ApplyEffect)
		{
			Destroy(gameObject, _lifeTime);
		}
	}
}
