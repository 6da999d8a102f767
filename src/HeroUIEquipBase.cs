using UnityEngine;

/// <summary>
/// Base of the equipment panels: shows and hides the panel, switches its numbered stages and
/// tracks whether a request is waiting for its reply.
/// </summary>
public class HeroUIEquipBase : MonoBehaviour
{
	/// <summary>
	/// Stage numbers of the panels; stages start at 1.
	/// </summary>
	protected static class Stage
	{
		public const int kList = 1;
	}

	/// <summary>
	/// Stage n shows _stages[n - 1] and hides the others.
	/// </summary>
	public GameObject[] _stages;

	protected int _stageNum = 0;

	/// <summary>
	/// False from OnUpdateStart until OnUpdateFinish, while a request waits for its reply.
	/// </summary>
	private bool _isUpdate = true;

	protected bool IsActive
	{
		get { return gameObject.activeSelf; }
	}

	protected bool IsUpdate
	{
		get { return _isUpdate; }
	}

	public virtual void Show()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public virtual void Hide()
	{
		_stageNum = 0;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called after each stage switch, with _stageNum holding the new stage.
	/// </summary>
	protected virtual void Initiate()
	{
	}

	protected void SwitchStage(int stageNum)
	{
		_stageNum = stageNum;

		if (_stages != null)
		{
			for (int i = 0; i < _stages.Length; i++)
			{
				if (_stages[i] != null)
				{
					_stages[i].SetActive(i == stageNum - 1);
				}
			}
		}

		Initiate();
	}

	protected void OnUpdateStart()
	{
		_isUpdate = false;
	}

	protected void OnUpdateFinish()
	{
		_isUpdate = true;
	}
}
