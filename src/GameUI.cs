using UnityEngine;

/// <summary>
/// The game's screen: it owns the on-screen controls, hands them to the horse, and shows its speed.
/// </summary>
public class GameUI : MonoBehaviour
{
	public static GameUI Instance;
	
	public MotoControl motoControl;
	public ControlInput controlLeft = new ControlInput();
	public ControlInput controlRight = new ControlInput();
	public ControlInput controlSpeedUp = new ControlInput();
	public ControlInput controlSpeedDown = new ControlInput();
	public ControlInput controlJump = new ControlInput();
	
	private void Awake()
	{
		Instance = this;
		motoControl.inputControlLeft = controlLeft;
		motoControl.inputControlRight = controlRight;
		motoControl.inputControlSpeedUp = controlSpeedUp;
		motoControl.inputControlSpeedDown = controlSpeedDown;
		motoControl.inputControlJump = controlJump;
	}
	
	/// <summary>
	/// The speed that the dashboard shows.
	/// </summary>
	public float GameUISpeed
	{
		get
		{
			return motoControl.MotoMoveSpeed;
		}
	}
}
