/*
 * One friend row in the present panel. SetInfo stores the friend, hooks the row's UIDragCamera to
 * the list camera, and writes the nickname into the child label named Label_User_NickName. A send
 * click forwards the friend to ShopUI only while the panel is open.
 */
using UnityEngine;

public class ShopUIPresentSlot : MonoBehaviour{

    UIDragCamera _dragCamera;

    UILabel _userNickName;

    public FriendInfo _userData = null;

    public void SetInfo(FriendInfo info, UIDraggableCamera camera)
    {
        _userData = info;
        _dragCamera = this.gameObject.GetComponent<UIDragCamera>();
        _dragCamera.draggableCamera = camera;

        UILabel[] _labels = this.gameObject.GetComponentsInChildren<UILabel>();

        for (int i = 0; i < _labels.Length; i++)
        {
            if (_labels[i].name == "Label_User_NickName")
            {
                _labels[i].text = info.nickname;
            }
        }
    }

    public void OnClickSendPresent()
    {
        if(ShopUIPresentPanel.Instance != null && ShopUIPresentPanel.Instance.gameObject.activeSelf == true)
        {
            ShopUI.Instance.OnClickSendPresent(_userData);
        }
    }
}
