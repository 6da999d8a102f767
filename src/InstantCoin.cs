/*
 * Keeps a dropped gold amount and, once SetDropCoin starts it, waits for the drop animation to
 * end. Then it flies the coin toward the player character and credits the gold through the quest
 * manager before destroying itself. GetGoldImmediate credits the gold and destroys the coin
 * without the flight.
 */
using UnityEngine;

public class InstantCoin : MonoBehaviour
{
	private const string DropAnimation = "drop";
	private const string GetAnimation = "get";

	public Animation _animation;

	private bool _bDropStart;

	private SecureInt _gold = new SecureInt();
	
	public void SetDropCoin( int gold )
	{
		_gold = gold;
		_bDropStart = true;
	}

	public void GetGoldImmediate()
	{
		if( QuestManager.Instance ) {
			// Clearing the flag first stops Update from moving or crediting again before the
			// deferred Destroy takes effect.
			_bDropStart=false;
			QuestManager.Instance.GetGold( _gold );
			Destroy( this.gameObject );
		}
	}	
	
	void Update()
	{
		if (!this._bDropStart) {
			return;
		}
		if (!this._animation.IsPlaying(DropAnimation)) {
			if (!this._animation.IsPlaying(GetAnimation)) {
				this._animation.Play(GetAnimation);
			}
			if ((this._animation.Play(GetAnimation) && PlayerManager.Instance) && PlayerManager.Instance.GetPlayCharacter()) {
				UnityEngine.GameObject obj2 = PlayerManager.Instance.GetPlayCharacter().GetHitBone();
				if (obj2 == null) {
					obj2 = PlayerManager.Instance.GetPlayCharacter().gameObject;
				}
				// The coin moves 20 units per second toward the target while more than 1 unit
				// away; at 60 fps each step is about 0.33 units.
				if (Vector3.Distance(base.gameObject.transform.position, obj2.transform.position) > 1f) {
					Vector3 a = obj2.gameObject.transform.position - base.transform.position;
					base.transform.LookAt(obj2.transform.position);
					base.transform.position = base.transform.position + (Vector3.Normalize(a) * (Time.deltaTime * 20f));
				} else if (QuestManager.Instance) {
					if (QuestManager.Instance != null) {
						QuestManager.Instance.GetGold(_gold); 
					}
					Destroy(base.gameObject);
				}
			}
		}
	}
}
