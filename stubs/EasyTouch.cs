// Stand-in for the EasyTouch plug-in: a Gesture as the scripts receive it, and EasyButton, a pad
// button that raises its static events while it is held. The touches come from the host.
using UnityEngine;

public enum SwipeType
{
	None,
	Left,
	Right,
	Up,
	Down
}

public class Gesture
{
	public SwipeType swipe;
	public GameObject pickObject;
}

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonHandler(string buttonName);
	public static event ButtonHandler On_ButtonDown;
	public static event ButtonHandler On_ButtonPress;
	public static event ButtonHandler On_ButtonUp;
	public bool held;

	public void Down()
	{
		held = true;
		On_ButtonDown?.Invoke(gameObject.name);
	}

	void Update()
	{
		if (held)
			On_ButtonPress?.Invoke(gameObject.name);
	}

	public void Up()
	{
		held = false;
		On_ButtonUp?.Invoke(gameObject.name);
	}
}
