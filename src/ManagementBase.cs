/*
 * Base for the screens that ManagementUI stacks. Each subclass sets its type, layer and top-bar
 * state, which ManagementUI reads when it pushes or pops a screen. TopInfoBack closes the
 * management popup if it is open and otherwise pops the top screen.
 */
using UnityEngine;

public abstract class ManagementBase : MonoBehaviour {
	protected ManagementUI.ManageType _manageType;
	protected ManagementUI.LayerType _layerType;
	
	protected TopInfoUI.TopInfoUIState _topInfoData = TopInfoUI.TopInfoUIState.kUnknown;

	public ManagementUI.ManageType ManageType {
		get{ return _manageType; }
	}

	public ManagementUI.LayerType LayerType {
		get{ return _layerType; }
	}

	public TopInfoUI.TopInfoUIState TopInfoData {
		get{ return _topInfoData; }
	}

	public virtual void AwakeUI()
	{

	}

	public abstract void Show();
	public abstract void Hide();

	public virtual void TopInfoBack()
	{
		if(ManagementPopupUI.Instance && ManagementPopupUI.Instance.gameObject.activeSelf)
		{
			ManagementPopupUI.Instance.HideAll();
		}
		else
		{
			ManagementUI.Instance.CloseManageUI();
		}
	}

	public virtual void BeforeShop() {

	}

	public virtual void AfterShop() {

	}

}
