/*
 * Holds a notice label, and SetNoticeText writes into it when the label is assigned. Awake keeps
 * the first instance as the singleton and leaves later ones in place.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour {
	public static NoticeUI Instance;
    public UILabel                  _text;

    public UIDraggableCamera        _draggableCamera;
	private Vector3					_draggableCameraDefaultPos;	

	void Awake()
    {
        if (Instance)
        {
            return;
        }

        Instance = this;
    }

	void Start () {	
	
	}

    public void SetNoticeText(string str)
    {
        if (_text)
            _text.text = str;
    }

	void Update () {
	
	}

	public void OnCloseButton()
	{
		
		
	}
	
}
