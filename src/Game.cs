using UnityEngine;

/// <summary>
/// The game's state, its gold and its camera. Starting it starts the run.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game Instance;
	
	public enum GameState
	{
		Run,
		WaitSpecialModel,
		SpecialModel,
		AfterCollide,
		PlayDeathAnimation,
		TimeOut,
		Over,
	}
	
	[HideInInspector]
	public GameState NowGameState;
	[HideInInspector]
	public float gold;
	public MotoControl myMotoControl;
	
	#region camera
	public Transform cameraTransform;
	public float cameraHeight = 3f;
	public float normalCameraDistance = 8f;
	public float speedUpCameraDistance = 11f;
	private float cameraDistance;
	#endregion
	
	#region monobehavior method
	private void Awake()
	{
		Instance = this;
	}
	
	private void Start()
	{
		myMotoControl.InitMoto();
		NowGameState = GameState.Run;
	}
	
	/// <summary>
	/// A death that MotoControl reported goes on to its animation.
	/// </summary>
	private void FixedUpdate()
	{
		if (NowGameState == GameState.AfterCollide)
		{
			NowGameState = GameState.PlayDeathAnimation;
		}
	}
	#endregion
	
	#region camera method
	public void CameraNormalFollow()
	{
		cameraDistance = normalCameraDistance;
		CameraFollow();
	}
	
	/// <summary>
	/// Eases the camera further back while the horse speeds up.
	/// </summary>
	public void CameraSpeedUpFollow()
	{
		cameraDistance = Mathf.Lerp(cameraDistance, speedUpCameraDistance, 0.05f);
		CameraFollow();
	}
	
	public void CameraSpeedDownFollow()
	{
		cameraDistance = Mathf.Lerp(cameraDistance, normalCameraDistance, 0.05f);
		CameraFollow();
	}
	
	private void CameraFollow()
	{
		cameraTransform.position = myMotoControl.transform.position + new Vector3(0, cameraHeight, -cameraDistance);
	}
	#endregion
}
