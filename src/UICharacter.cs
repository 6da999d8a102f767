using UnityEngine;

/// <summary>
/// A character model shown inside a UI: plays its clips, scales its particles with the UI scale,
/// moves it to a layer and turns it. The shadow and navmesh flags are read in Awake, so callers set
/// them while the object is still inactive.
/// </summary>
public class UICharacter : MonoBehaviour
{
	public bool _showShadow = true;
	public bool _enableNavmesh = true;

	/// <summary>
	/// Last scale given to SetParticleScale; effects attached later are scaled by it.
	/// </summary>
	private float _effectScale = 1f;
	public float EffectSclae
	{
		get { return _effectScale; }
	}

	void Awake()
	{
		// A UI model must stay where it was placed, so its agent is turned off.
		if (!_enableNavmesh)
		{
			NavMeshAgent agent = GetComponent<NavMeshAgent>();
			if (agent != null)
			{
				agent.enabled = false;
			}
		}

		// The shadow is a sibling named "shadow" under the model's anchor; screens that replace the
		// model look it up there and destroy it with the model.
		if (_showShadow && transform.parent != null && transform.parent.FindChild("shadow") == null)
		{
			GameObject shadow = new GameObject("shadow");
			shadow.layer = gameObject.layer;
			shadow.transform.parent = transform.parent;
			shadow.transform.localPosition = transform.localPosition;
			shadow.transform.localScale = transform.localScale;
		}
	}

	/// <summary>
	/// Plays a clip of the model; false when the model has no such clip.
	/// </summary>
	public bool PlayAnimation(string aniName)
	{
		Animation ani = GetComponent<Animation>();
		if (ani != null && ani.GetClip(aniName) != null)
		{
			return ani.Play(aniName);
		}
		return false;
	}

	/// <summary>
	/// Scales the sizes and speeds of every particle under the model by scale, since particles do
	/// not follow the transform scale of a UI model.
	/// </summary>
	public void SetParticleScale(float scale)
	{
		_effectScale = scale;

		foreach (ParticleEmitter pe in GetComponentsInChildren<ParticleEmitter>(true))
		{
			pe.minSize *= scale;
			pe.maxSize *= scale;
			pe.worldVelocity *= scale;
			pe.localVelocity *= scale;
			pe.rndVelocity *= scale;
			pe.emitterVelocityScale *= scale;
		}

		foreach (ParticleAnimator pa in GetComponentsInChildren<ParticleAnimator>(true))
		{
			pa.sizeGrow *= scale;
			pa.force *= scale;
			pa.rndForce *= scale;
		}

		foreach (ParticleRenderer pr in GetComponentsInChildren<ParticleRenderer>(true))
		{
			pr.lengthScale *= scale;
			pr.velocityScale *= scale;
			pr.maxParticleSize *= scale;
		}

		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.startSize *= scale;
		}
	}

	/// <summary>
	/// Moves the model and all its children to the named layer.
	/// </summary>
	public void SetLayerName(string layerName)
	{
		int layer = LayerMask.NameToLayer(layerName);
		gameObject.layer = layer;
		NGUITools.SetChildLayer(transform, layer);
	}

	/// <summary>
	/// Turns the model once around its y axis, ending where it started.
	/// </summary>
	public void StartTweenRotation()
	{
		Vector3 from = transform.localEulerAngles;
		TweenRotation tween = TweenRotation.Begin(gameObject, 1f, transform.localRotation);
		tween.from = from;
		tween.to = from + new Vector3(0f, 360f, 0f);
	}
}
