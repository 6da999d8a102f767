/*
 * Singleton screen state for hero info. Showing it turns on its NGUI panel, hides the top info bar
 * and, if HeroInven has an active hero, sets up the panel and places that hero's 3D model. Hiding
 * it also hides the model manager.
 */
using UnityEngine;

public class HeroUIStateInfo : HeroUIStateBase
{
	public static HeroUIStateInfo Instance;
	
	public HeroUIManager _manager;
	public HeroUIInfo _ui;

	GameObject _hero;
	public HeroInfo _activeHero;	
	public HeroUIStateInfo()
	{
	}
	/// <summary>
	/// Only the first instance is kept. Any later copy destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if( Instance != null)
		{
			GameObject.Destroy(this.gameObject);
		}
		else
		{
			Instance = this;
		}
	}
	protected override void Start () 
    {		
		base.Start ();
		_hero = null;
	}
	
	public override void Show()
	{
		// The IsActive and activeSelf checks make a repeated Show call a no-op, so setup and model
		// creation run once per opening.
		if( _manager != null && _ui != null && !IsActive() && !this._ui.gameObject.activeSelf)
		{
			base.Show();
			NGUITools.SetActive (_ui.gameObject, true);
			TopInfoUI.Instance.Hide();
			CheckUpdate();
		}
	}
	public override void Hide()
	{
		if( _manager != null && _ui != null && IsActive () && this._ui.gameObject.activeSelf)
		{
			base.Hide();
			HeroUIModelManager.Instance.Hide();
			NGUITools.SetActive (_ui.gameObject, false);
		}
	}
	void CheckUpdate()
	{
		if( _manager != null && IsActive () && this._ui.gameObject.activeSelf)
		{
			_activeHero = HeroInven.Instance.ActiveHero;
			if( _activeHero != null)
			{
				_ui.Setup();
				CreateModel(_activeHero.tableData);
			}
			else
			{
			}
		}
	}
	void CreateModel(HeroTableData heroTableData)
	{
		if( heroTableData != null)
		{
			HeroUIModelManager.Instance.Show(HeroUIConst.ModelType.Hero);
			_hero = HeroUIModelManager.Instance.GetHeros( HeroUIConst.ModelType.Hero, heroTableData );			
			if( _hero != null)
			{
				// The placement is applied to the parent of the returned model object, not to the
				// model itself.
				_hero.transform.parent.localPosition = new Vector3(-370f, -228f, 0f);
				_hero.transform.parent.localScale = new Vector3(200f, 200f, 200f);
				_hero.transform.parent.eulerAngles = new Vector3(0f, 180f, 0f);				
			}
			else
			{
			}
		}
	}
}
