/*
 * Drives the player's horse every physics step. Steering leans the body and moves it sideways
 * within the road's half width, and a speed state machine eases forward speed between the selected
 * mount's minimum and maximum. An upward swipe starts a fixed one-second jump arc. The game state
 * decides which of these updates run, and collisions, pickups and time-out feed back into it.
 * Awake must run before InitMoto, and InitMoto before FixedUpdate, which uses the animation,
 * sounds and start pose InitMoto caches. Shield, magnet and flashing share timers that
 * UpdateItemEffect advances and the pickup and hit methods reset.
 */
using UnityEngine;

public class MotoControl : MonoBehaviour
{
	#region moto control
	private Global global;
	
	public enum MotoState
	{
		Start,
		Run,
		AfterCollide,
		Over,
	};
	[HideInInspector]
	public ControlInput inputControlLeft;
	[HideInInspector]
	public ControlInput inputControlRight;
	[HideInInspector]
	public ControlInput inputControlSpeedUp;
	[HideInInspector]
	public ControlInput inputControlSpeedDown;
	[HideInInspector]
	public ControlInput inputControlJump;

	private Transform trans;
	public Transform motoHeadstock;
	/// <summary>
	/// Static, so every instance shares this start position and each InitMoto call overwrites it;
	/// DeathContinueReset takes its x and y from here.
	/// </summary>
	private static Vector3 motoInitPos;
	/// <summary>
	/// Static like motoInitPos. UpdateMotoDriving keeps its x and y and changes only z for the
	/// lean; time-out and reset restore it whole.
	/// </summary>
	private static Vector3 motoInitEulerAngle;
	private Vector3 motoHeadstockInitEulerAngle;
	private Transform motoDashboardNeedle;
	private Transform motoDashboardDisplay;
	private BoxCollider motoBoxCollider;
	
	private string gallopingAnimation = "horse_galloping";
	private string jumpAnimation = "horse_jump";
	private string deathAnimation = "horse_running_death";
	/// <summary>
	/// Position at the last fatal hit or time-out. DeathContinueReset restarts at its z, so the run
	/// resumes where it stopped.
	/// </summary>
	private Vector3 motoDeathPos;
	
	[HideInInspector]
	public float minMotoSpeed;
	[HideInInspector]
	public float maxMotoSpeed;
	private int selectCar;

	/// <summary>
	/// Layer index looked up once in InitMoto; OnTriggerEnter treats only colliders on this layer
	/// as a crash.
	/// </summary>
	private int npcCarLayer;
	private Animation horseAnimation;
	private bool hasShield;
	private float nowShieldStayTime;
	/// <summary>
	/// Seconds before the shield expires when the horse starts flashing as a warning.
	/// </summary>
	private float shieldWarningTime = 2f;
	private bool hasMagnet;
	private float nowMagnetStayTime;
	/// <summary>
	/// Steering for the current step: right input minus left input, then scaled by the sensitivity
	/// setting.
	/// </summary>
	private float inputControlX;
	private float jumpTime;
	private bool isJump;
	private bool isFlashMoto;
	/// <summary>
	/// Seconds since the last visibility toggle in FlashMoto.
	/// </summary>
	private float flashInterval;
	public bool hasDashboard;
	public float minNeedleAngle;
	public float maxNeedleAngle;
	public MotoAxis motoAxis;
	public enum MotoAxis
	{
		X,
		Y,
		Z
	}
	
	#region moto shield, magnet, coin, sound
	/// <summary>
	/// Effect objects for one item: one shown while it lasts, one played on pickup, and one played
	/// when it ends or absorbs a hit.
	/// </summary>
	[System.Serializable]
	public class ItemFX
	{
		public Transform stayFX;
		public Transform pickupFX;
		public Transform breakFX;
	}
	public float shieldStayTime;
	public float magnetStayTime;
	public float magnetGoldMoveDis;
	public ItemFX fxShield;
	public ItemFX fxMagnet;
	public ItemFX fxCoin;
	
	public AudioClip runClip;
	public AudioClip collisionClip;
	public AudioClip getGoldClip;

	private AudioSource runSound;
	private AudioSource collisionSound;
	private AudioSource getGoldSound;
	#endregion
	#endregion
	
	#region Moto speed
	public enum MotoSpeedState
	{
		StartRun,
		Normal,
		SpeedUp,
		SpeedDown,
		SlowDown,
		TimeOutSpeedDown,
	}
	
	private MotoSpeedState nowMotoSpeedState;
	
	public float highSpeed;
	#endregion
	
	#region Combo
	public float overtakeShowTime;
	public float comboIntervalDistance;
	public float comboIntervalTime;
	#endregion
	
	#region 特殊模式使用
	public float specialModelIntervalDistance = 600f;
	public float specialModelTime = 15f;
	#endregion
	

	#region monobehavior method
	/// <summary>
	/// Caches the transform that InitMoto reads, so this must run before InitMoto.
	/// </summary>
	private void Awake()
	{
		trans = transform;
		global = Global.Instance;
	}
	
	private void Start ()
	{
	}
	
	/// <summary>
	/// Pause returns early and silences the run loop and gallop, so no movement, item timer,
	/// dashboard or flash advances while paused.
	/// </summary>
	private void FixedUpdate ()
	{
		if (Global.m_gamePause)
		{
			SoundManager(runSound, false);
			if (horseAnimation.IsPlaying(gallopingAnimation))
			{
				horseAnimation.Stop(gallopingAnimation);
			}
			return;
		}
		
		// Only the driving states steer, jump and tick items. TimeOut only coasts to a stop, and
		// other states just silence the run loop.
		switch (Game.Instance.NowGameState)
		{
			case Game.GameState.Run:
			case Game.GameState.WaitSpecialModel:
			case Game.GameState.SpecialModel:
				UpdateMotoDriving();
				UpdateMotoJump();
				UpdateMotoSpeedState();
				UpdateItemEffect();
				// The run loop stays off in the air; UpdateMotoJump stops it on takeoff and
				// restarts it on landing.
				if (!isJump)
				{
					SoundManager(runSound, true);
				}
				break;
			// Until the death animation ends, the body keeps sliding forward at 2 units per
			// second; after that the game moves to Over.
			case Game.GameState.PlayDeathAnimation:
				SoundManager(runSound, false);
				if (!horseAnimation.isPlaying)
				{
					Game.Instance.NowGameState = Game.GameState.Over;
				}
				else
				{
					trans.position += new Vector3(0, 0, 2f * Time.deltaTime);
				}
				break;
			case Game.GameState.TimeOut:
				UpdateTimeOutRun();
				UpdateMotoSpeedState();
				break;
			default:
				SoundManager(runSound, false);
				break;
		}
		// Dashboard and flashing update in every unpaused state, including death and time-out.
		if (hasDashboard)
		{
			UpdateDashboardSpeed();
		}
		if (isFlashMoto)
		{
			FlashMoto();
		}
	}
	#endregion
	
	#region override method
	/// <summary>
	/// Loads the selected mount's speed limits, acceleration and drag from Global, clears the
	/// inputs and starts in StartRun at zero speed. The limits are set before MotoMoveSpeed is
	/// written because its setter clamps against maxMotoSpeed.
	/// </summary>
	public void InitMoto()
	{
		selectCar = LocalDB.selectCar;
		global = Global.Instance;

		minMotoSpeed = global.motos[selectCar].minSpeed;
		maxMotoSpeed = global.motos[selectCar].maxSpeed;
		npcCarLayer = LayerMask.NameToLayer("NpcCar");

		InitSound();
		
		if (hasDashboard)
		{
			// Needle and display are found by path under the headstock; UpdateDashboardSpeed uses
			// both every step when hasDashboard is set.
			motoDashboardNeedle = motoHeadstock.Find("Dashboard/Needle");
			motoDashboardDisplay = motoHeadstock.Find("Dashboard/Display");
		}
		
		motoInitPos = trans.position;
		motoInitEulerAngle = trans.eulerAngles;
		motoHeadstockInitEulerAngle = motoHeadstock.localEulerAngles;
		inputControlLeft.isPressed = false;
		inputControlSpeedUp.isPressed = false;
		inputControlSpeedDown.isPressed = false;
		inputControlRight.isPressed = false;
		inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
		nowMotoSpeedState = MotoSpeedState.StartRun;
		MotoMoveSpeed = 0;
		motoMoveAcc = global.motos[selectCar].acc;
		motoDrag	= global.motos[selectCar].drag;
		motoBoxCollider = GetComponent<BoxCollider>();
		horseAnimation = GetComponent<Animation>();
		trans.position = motoInitPos;
	}

	private void InitSound()
	{
		// Each clip gets its own source on this transform, so stopping the run loop does not cut
		// off collision or coin sounds.
		runSound = AudioManager.Instance.CreateSoundSource(trans, runClip, 1f, 1f, true, false);
		collisionSound = AudioManager.Instance.CreateSoundSource(trans, collisionClip, 1f, 1f, false, false);
		getGoldSound = AudioManager.Instance.CreateSoundSource(trans, getGoldClip, 1f, 1f, false, false);
	}

	/// <summary>
	/// Starts or stops a source only when its state differs, so calling it every step does not
	/// restart the clip from the beginning.
	/// </summary>
	private void SoundManager(AudioSource soundSource, bool isPlay)
	{
		if (isPlay)
		{
			if (!soundSource.isPlaying)
			{
				soundSource.Play();
			}
		}
		else
		{
			if (soundSource.isPlaying)
			{
				soundSource.Stop();
			}
		}
	}


	#region moto input control
	/// <summary>
	/// Each step reads steering, picks the speed state from the buttons, eases the lean and
	/// handlebar yaw toward the steering, then moves the horse sideways and forward. If both
	/// buttons are held, SpeedDown wins because it is checked second. StartRun ignores both buttons
	/// until the start acceleration finishes.
	/// </summary>
	private void UpdateMotoDriving()
	{
		inputControlX = 0;
		bool isSpeedStateChanged = false;
		if (inputControlRight != null)
		{
			inputControlX = inputControlRight.inputValue;
		}
		if (inputControlLeft != null)
		{
			inputControlX -= inputControlLeft.inputValue;
		}
		if (inputControlSpeedUp.isPressed)
		{
			if (nowMotoSpeedState != MotoSpeedState.StartRun)
			{
				nowMotoSpeedState = MotoSpeedState.SpeedUp;
				isSpeedStateChanged = true;
			}
		}
		
		if (inputControlSpeedDown.isPressed)
		{
			if (nowMotoSpeedState != MotoSpeedState.StartRun)
			{
				nowMotoSpeedState = MotoSpeedState.SpeedDown;
				isSpeedStateChanged = true;
			}
		}
		
		if (!horseAnimation.IsPlaying(jumpAnimation))
		{
			horseAnimation.Play(gallopingAnimation);
		}
		
		// With no button held, the state falls back according to how far speed is above the
		// minimum. With a minimum of 20, speed 22 gives Normal, which snaps straight to 20, while
		// speed 30 gives SlowDown, which eases down. So SpeedUp lasts only while its button is
		// held.
		if (!isSpeedStateChanged && MotoMoveSpeed > global.motos[selectCar].minSpeed)
		{
			if (MotoMoveSpeed - global.motos[selectCar].minSpeed < 4f)
			{
				nowMotoSpeedState = MotoSpeedState.Normal;
			}			
			else
			{
				nowMotoSpeedState = MotoSpeedState.SlowDown;
			}
		}
		
		// Doubles the sensitivity setting and applies it; with sensitivity 0.5, a full-right input
		// stays at 1.
		inputControlX *= (LocalDB.gravitySensor + LocalDB.gravitySensor);
		
		float angleZ;
		// LerpAngle moves 10% of the way toward the target lean each step. For any axis other than
		// Y the lean is mirrored, so z is negated when read and negated again when written.
		if (motoAxis == MotoAxis.Y)
		{
			angleZ = Mathf.LerpAngle(trans.eulerAngles.z, inputControlX * global.maxMotoTurnAngle, 0.1f);
		}
		else
		{
			angleZ  = Mathf.LerpAngle(-trans.eulerAngles.z, inputControlX * global.maxMotoTurnAngle, 0.1f);
		}
		float angleY = Mathf.LerpAngle(motoHeadstock.localEulerAngles.y, inputControlX * 10, 0.1f);
		if (motoAxis == MotoAxis.Y)
		{
			trans.eulerAngles = new Vector3(motoInitEulerAngle.x, motoInitEulerAngle.y,  angleZ);
		}
		else
		{
			trans.eulerAngles = new Vector3(motoInitEulerAngle.x, motoInitEulerAngle.y,  -angleZ);
		}
		
		// Sideways speed is 40% of forward speed times steering: input 1 at speed 20 with a 0.02 s
		// step moves 0.16. A step that would reach the road edge is skipped whole, not clamped.
		float xMove = inputControlX * MotoMoveSpeed * Time.deltaTime * 0.4f;
		if (Mathf.Abs(trans.position.x + xMove) < GameScene.Instance.roadHalfSize)
		{
			trans.position += new Vector3(xMove, 0, 0);
		}
		
		// Translate works in local space, so forward motion follows the body's facing; the lean
		// about z leaves local z unchanged.
		trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.deltaTime);
		
		motoHeadstock.localEulerAngles = new Vector3(motoHeadstockInitEulerAngle.x, angleY, motoHeadstockInitEulerAngle.z);
	}
	
	/// <summary>
	/// The arc is height = 5t - 5t², from v0 -10 and gravity 1. It peaks at 1.25 when t = 0.5 and
	/// returns to 0 at t = 1 s, and it is written as absolute y. On the first step the height is
	/// already above 0, so the landing check does not end the jump at once.
	/// </summary>
	private void UpdateMotoJump()
	{
		if (inputControlJump.nowDirection == ControlInput.GestureTouchDirection.Up && !horseAnimation.IsPlaying(jumpAnimation))
		{
			SoundManager(runSound, false);
			horseAnimation.Play(jumpAnimation);
			isJump = true;
		}
		
		if (isJump)
		{
			float v0 = - 10f;
			jumpTime += Time.deltaTime;
			var gravity = 1f;
			var jump = gravity * -v0 / 2;
			
			// 全程高度
			float height = (jump + v0 * jumpTime / 2) * jumpTime;
			
			// 替换当前高度
			transform.position = new Vector3(trans.position.x, height, trans.position.z);
		}
		
		// Landing is detected from height alone. It puts the horse back on the road, resets the jump
		// timer and gesture and restarts the run loop.
		if (trans.position.y <= 0)
		{
			transform.position = new Vector3(trans.position.x, 0f, trans.position.z);
			SoundManager(runSound, true);
			jumpTime = 0f;
			isJump = false;
			// On the ground this block runs every step, so a swipe in any direction other than a
			// jump is discarded right after the jump check.
			inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
		}
	}
	#endregion
	
	/// <summary>
	/// Moves speed by motoMoveAcc per second toward the current state's target and picks the camera
	/// follow style, while the setter keeps the result between 0 and maxMotoSpeed. SpeedDown and
	/// time-out braking scale the rate by motoDrag; SlowDown eases at the plain rate.
	/// </summary>
	private void UpdateMotoSpeedState()
	{
		switch (nowMotoSpeedState)
		{
			case MotoSpeedState.StartRun:
				// Accelerates from rest until speed passes the minimum, then hands over to Normal.
				if (MotoMoveSpeed <= minMotoSpeed)
				{
					MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
				}
				else
				{
					nowMotoSpeedState = MotoSpeedState.Normal;
				}
				Game.Instance.CameraNormalFollow();
				break;
				
			case MotoSpeedState.Normal:
				MotoMoveSpeed = minMotoSpeed;
				Game.Instance.CameraSpeedDownFollow();
				break;
				
			case MotoSpeedState.SpeedUp:
				if (MotoMoveSpeed >= maxMotoSpeed)
				{
					MotoMoveSpeed = maxMotoSpeed;
				}
				else
				{
					MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
				}
				Game.Instance.CameraSpeedUpFollow();
				break;
				
			case MotoSpeedState.SlowDown:
				if (MotoMoveSpeed <= minMotoSpeed)
				{
					MotoMoveSpeed = minMotoSpeed;
					nowMotoSpeedState = MotoSpeedState.Normal;
				}
				else
				{
					MotoMoveSpeed -= motoMoveAcc * Time.deltaTime;
					Game.Instance.CameraSpeedDownFollow();
				}
				break;
				
			case MotoSpeedState.SpeedDown:
				if (MotoMoveSpeed <= minMotoSpeed)
				{
					MotoMoveSpeed = minMotoSpeed;
					nowMotoSpeedState = MotoSpeedState.Normal;
				}
				else
				{
					MotoMoveSpeed -= motoMoveAcc * Time.deltaTime * motoDrag;
				}
				Game.Instance.CameraSpeedDownFollow();
				break;
			case MotoSpeedState.TimeOutSpeedDown:
				// Brakes toward 0; UpdateTimeOutRun ends the game once speed gets there.
				if (MotoMoveSpeed <= 0)
				{
					MotoMoveSpeed = 0;
				}
				else
				{
					MotoMoveSpeed -= motoMoveAcc * Time.deltaTime * motoDrag;
				}
				Game.Instance.CameraSpeedDownFollow();
				break;
		}
	}
	
	/// <summary>
	/// Distance to the nearer road edge is half the road width minus |x|. A crash is raised only
	/// when that distance is at most both warnningLine and 0, that is, at or past the edge.
	/// </summary>
	private void UpdateDetectCollisionWithRoad()
	{
		Vector3 pos = trans.position;
		float warnningDistance = GameScene.Instance.roadHalfSize - (pos.x > 0 ? pos.x : -pos.x);
		if (warnningDistance <= GameScene.Instance.warnningLine && warnningDistance <= 0)
		{
			AfterCollider();
		}
	}
	
	/// <summary>
	/// Only colliders on the NpcCar layer count; every other trigger is ignored here.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer == npcCarLayer)
		{	
			AfterCollider();
		}
	}
	
	/// <summary>
	/// Handles a crash from an NPC, an obstacle or a bomb. A shield absorbs the hit, ends any
	/// warning flash and plays its break effect. Without a shield, a hit while flashing is ignored.
	/// Otherwise inputs are cleared, the death animation starts and the game switches to
	/// AfterCollide, with the position saved for DeathContinueReset.
	/// </summary>
	private void AfterCollider()
	{
		if (hasShield)
		{
			hasShield = false;
			if (isFlashMoto)
			{
				isFlashMoto = false;
				ResetFlashMoto();
			}
			if (fxShield.stayFX != null && fxShield.stayFX.gameObject.activeSelf)
			{
				fxShield.stayFX.gameObject.SetActive(false);
			}
			if (fxShield.breakFX != null && !fxShield.breakFX.gameObject.activeSelf)
			{
				fxShield.breakFX.gameObject.SetActive(true);
				fxShield.breakFX.GetComponent<ParticleSystem>().Play();
			}
		}
		else if (!isFlashMoto)
		{
			inputControlLeft.isPressed = false;
			inputControlSpeedUp.isPressed = false;
			inputControlSpeedDown.isPressed = false;
			inputControlRight.isPressed = false;
			inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
			collisionSound.Play();
			motoDeathPos = trans.position;
			if (!horseAnimation.IsPlaying(deathAnimation))
			{
				horseAnimation.Play(deathAnimation);
			}
			Game.Instance.NowGameState = Game.GameState.AfterCollide;
		}
	}
	#endregion
	
	/// <summary>
	/// Clears held input and switches to braking. UpdateMotoDriving does not run in the TimeOut
	/// game state, so nothing switches the speed state back.
	/// </summary>
	public void TimeOutState()
	{
		inputControlLeft.isPressed = false;
		inputControlSpeedUp.isPressed = false;
		inputControlSpeedDown.isPressed = false;
		inputControlRight.isPressed = false;
		inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
		motoDeathPos = trans.position;
		nowMotoSpeedState = MotoSpeedState.TimeOutSpeedDown;
	}
	
	/// <summary>
	/// Straightens the body and coasts forward under the braking state. Once the setter's floor
	/// brings speed to 0, the gallop stops and the game is set to Over.
	/// </summary>
	private void UpdateTimeOutRun()
	{
		if (!horseAnimation.IsPlaying(jumpAnimation))
		{
			horseAnimation.Play(gallopingAnimation);
		}
		
		trans.eulerAngles = motoInitEulerAngle;
		trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.deltaTime);
		if (MotoMoveSpeed <= 0)
		{
			horseAnimation.Stop(gallopingAnimation);
			Game.Instance.NowGameState = Game.GameState.Over;
		}
	}
	
	public void AfterColliderObstacle()
	{
		AfterCollider();
	}
	
	/// <summary>
	/// Adds the amount to the game's gold and replays the coin burst; UpdateItemEffect hides the
	/// burst again once its particles stop.
	/// </summary>
	public void GetGold(float addGolds)
	{
		Game.Instance.gold += addGolds;
		getGoldSound.Play();
		if (!fxCoin.pickupFX.gameObject.activeSelf && fxCoin.pickupFX != null)
		{
			fxCoin.pickupFX.gameObject.SetActive(true);
		}
		fxCoin.pickupFX.GetComponent<ParticleSystem>().Play();
	}
	
	/// <summary>
	/// Picking up a magnet again while one is active restarts the full magnetStayTime.
	/// </summary>
	public void GetMagnet()
	{
		hasMagnet = true;
		nowMagnetStayTime = 0;
		if (!fxMagnet.pickupFX.gameObject.activeSelf && fxMagnet.pickupFX != null)
		{
			fxMagnet.pickupFX.gameObject.SetActive(true);
		}
		fxMagnet.pickupFX.GetComponent<ParticleSystem>().Play();
		if (!fxMagnet.stayFX.gameObject.activeSelf && fxMagnet.stayFX != null)
		{
			fxMagnet.stayFX.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Resets the shield timer and cancels any flash, including the one after a continue, and
	/// restores full visibility.
	/// </summary>
	public void GetShield()
	{
		hasShield = true;
		nowShieldStayTime = 0f;
		isFlashMoto = false;
		ResetFlashMoto();
		if (!fxShield.pickupFX.gameObject.activeSelf && fxShield.pickupFX != null)
		{
			fxShield.pickupFX.gameObject.SetActive(true);
		}
		fxShield.pickupFX.GetComponent<ParticleSystem>().Play();
		if (!fxShield.stayFX.gameObject.activeSelf && fxShield.stayFX != null)
		{
			fxShield.stayFX.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Treated exactly like a collision, so a shield absorbs it.
	/// </summary>
	public void GetBomb()
	{
		AfterCollider();
	}
	
	/// <summary>
	/// Advances the magnet and shield timers by the step time and ends each once its timer passes
	/// its duration. While an item is inactive, its pickup and break effects are deactivated once
	/// their particles stop, ready to be activated on the next pickup.
	/// </summary>
	private void UpdateItemEffect()
	{
		if (hasMagnet)
		{
			if (nowMagnetStayTime > magnetStayTime)
			{
				hasMagnet = false;
				fxMagnet.stayFX.gameObject.SetActive(false);
				if (fxMagnet.breakFX != null)
				{
					fxMagnet.breakFX.gameObject.SetActive(true);
					fxMagnet.breakFX.GetComponent<ParticleSystem>().Play();
				}
			}
			else
			{ 
				nowMagnetStayTime += Time.deltaTime;
				// Each active step asks ItemManager to pull gold toward this transform, using
				// magnetGoldMoveDis.
				ItemManager.Instance.SetGoldsMove(true, trans, magnetGoldMoveDis);
			}
		}
		else
		{
			if (fxMagnet.pickupFX != null && fxMagnet.pickupFX.gameObject.activeSelf && fxMagnet.pickupFX.GetComponent<ParticleSystem>().isStopped)
			{
				fxMagnet.pickupFX.gameObject.SetActive(false);
			}
			if (fxMagnet.breakFX != null && fxMagnet.breakFX.gameObject.activeSelf && fxMagnet.breakFX.GetComponent<ParticleSystem>().isStopped)
			{
				fxMagnet.breakFX.gameObject.SetActive(false);
			}
		}
		if (hasShield)
		{
			if (nowShieldStayTime > shieldStayTime)
			{
				hasShield = false;
				isFlashMoto = false;
				ResetFlashMoto();
				fxShield.stayFX.gameObject.SetActive(false);
				if (fxShield.breakFX != null)
				{
					fxShield.breakFX.gameObject.SetActive(true);
					fxShield.breakFX.GetComponent<ParticleSystem>().Play();
				}
			}
			else
			{
				nowShieldStayTime += Time.deltaTime;
				// Flashing starts in the last shieldWarningTime seconds; with a 10 s shield and
				// the 2 s warning, that is from 8 s on.
				if (shieldStayTime - nowShieldStayTime <= shieldWarningTime)
				{
					isFlashMoto = true;
				}
			}
		}
		else
		{
			if (fxShield.pickupFX != null && fxShield.pickupFX.gameObject.activeSelf && fxShield.pickupFX.GetComponent<ParticleSystem>().isStopped)
			{
				fxShield.pickupFX.gameObject.SetActive(false);
			}
			if (fxShield.breakFX != null && fxShield.breakFX.gameObject.activeSelf && fxShield.breakFX.GetComponent<ParticleSystem>().isStopped)
			{
				fxShield.breakFX.gameObject.SetActive(false);
			}
		}
		if (fxCoin.pickupFX != null && fxCoin.pickupFX.gameObject.activeSelf && fxCoin.pickupFX.GetComponent<ParticleSystem>().isStopped)
		{
			fxCoin.pickupFX.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Toggles each child not named Audio about every 0.2 s, roughly 2.5 on-off cycles per second.
	/// Each child flips from its own current state, so ResetFlashMoto is needed to end with every
	/// child shown.
	/// </summary>
	private void FlashMoto()
	{
		flashInterval += Time.deltaTime;
		if (flashInterval > 0.2f)
		{
			flashInterval = 0;
			for (int i = 0; i < trans.childCount; i++)
			{
				if (trans.GetChild(i).name != "Audio")
				{
					trans.GetChild(i).gameObject.SetActive(!trans.GetChild(i).gameObject.activeSelf);
				}
			}
		}
	}
	
	/// <summary>
	/// Makes every non-Audio child active again; stopping the flash without this could leave parts
	/// of the body hidden.
	/// </summary>
	private void ResetFlashMoto()
	{
		for (int i = 0; i < trans.childCount; i++)
		{
			if (trans.GetChild(i).name != "Audio")
			{
				trans.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Restarts from the start lane and height but at the death z, so the track position is kept,
	/// and drops any jump that the death cut short. The horse flashes for 1.5 s, and hits are
	/// ignored during that time. Steering and jump input are cleared when the tween completes.
	/// </summary>
	public void DeathContinueReset()
	{
		// StartRun builds speed up from 0 again and ignores the speed buttons until it passes the
		// minimum.
		nowMotoSpeedState = MotoSpeedState.StartRun;
		MotoMoveSpeed = 0;
		isJump = false;
		jumpTime = 0f;
		trans.position = new Vector3(motoInitPos.x, motoInitPos.y, motoDeathPos.z);
		trans.eulerAngles = motoInitEulerAngle;
		motoHeadstock.localEulerAngles = motoHeadstockInitEulerAngle;
		Game.Instance.CameraNormalFollow();
		
		isFlashMoto = true;
		// The config has no property tweens, so the tween on trans only times the 1.5 s window
		// before onComplete runs.
		GoTweenConfig goTweenConfig = new GoTweenConfig();
		goTweenConfig.onComplete(delegate(AbstractGoTween c)
		{
			isFlashMoto = false;
			ResetFlashMoto();
			inputControlLeft.isPressed = false;
			inputControlRight.isPressed = false;
			inputControlJump.nowDirection = ControlInput.GestureTouchDirection.None;
		});
		Go.to(trans, 1.5f, goTweenConfig);
	}
	
	#region UI method
	/// <summary>
	/// Maps the UI speed linearly across the needle range. With angles -120 and 120 and a top speed
	/// of 60, each unit is 4°, so speed 30 points at 0°. The label shows the speed cut to a whole
	/// number.
	/// </summary>
	private void UpdateDashboardSpeed()
	{
		float oneSpeedAngle = (Mathf.Abs(minNeedleAngle) + Mathf.Abs(maxNeedleAngle)) / global.motos[selectCar].maxSpeed;
		Vector3 eulerAngle = motoDashboardNeedle.localEulerAngles;
		eulerAngle.z = minNeedleAngle + GameUI.Instance.GameUISpeed * oneSpeedAngle;
		motoDashboardNeedle.localEulerAngles = eulerAngle;
		motoDashboardDisplay.GetComponent<UILabel>().text = ((int)GameUI.Instance.GameUISpeed).ToString();
	}
	#endregion
	
	#region Attribute
	private float _motoMoveSpeed;
	[HideInInspector]
	public float MotoMoveSpeed
	{
		get
		{
			return _motoMoveSpeed;
		}
		// Clamps to 0..maxMotoSpeed: with a top speed of 40, 45 is stored as 40 and -3 as 0. A
		// value equal to the stored one returns before clamping.
		set
		{
			if(_motoMoveSpeed == value) return;
			value = value > maxMotoSpeed ? maxMotoSpeed : value < 0 ? 0 : value;
			_motoMoveSpeed = value;
		}
	}
	
	/// <summary>
	/// Speed change per second, loaded in InitMoto from the selected mount.
	/// </summary>
	private float motoMoveAcc;
	/// <summary>
	/// Multiplier on braking in SpeedDown and time-out.
	/// </summary>
	private float motoDrag;
	#endregion
}
