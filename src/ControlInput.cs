/// <summary>
/// An on-screen control: pressed while a finger is on it, with the direction of the last swipe on it.
/// </summary>
public class ControlInput
{
	public enum GestureTouchDirection
	{
		None,
		Up,
	}
	
	public bool isPressed;
	public GestureTouchDirection nowDirection;
	
	/// <summary>
	/// The steering value: 1 while pressed, else 0.
	/// </summary>
	public float inputValue
	{
		get
		{
			return isPressed ? 1f : 0f;
		}
	}
}
