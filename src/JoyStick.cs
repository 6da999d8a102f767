using UnityEngine;

// The stick on the battle screen: onDrag is set while it is held and moved, and direction is how
// far it has been pushed from where it was pressed.
public class JoyStick : MonoBehaviour
{
	public bool onDrag = false;
	public Vector2 direction = Vector2.zero;

	void OnPress(bool isPressed)
	{
		onDrag = false;
		direction = Vector2.zero;
	}

	void OnDrag(Vector2 delta)
	{
		onDrag = true;
		direction += delta;
	}
}
