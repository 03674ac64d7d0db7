/*
 * Tests the race by stepping the example scene and checking positions, speeds, sounds, effects and
 * game state. xUnit builds a new instance for each test, so the field initializer gives every test
 * a fresh scene at game time 0; the first Step runs Start, which begins the run. Settings on
 * static classes outlive the instance, so Dispose resets the ones the tests change. Private sounds
 * are read by reflection from MotoControl's fields.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The race's tests, each on the example's scene as the engine stand-in starts and steps it.
/// </summary>
public class RaceTests : IDisposable
{
	private readonly RaceScene scene = RaceScene.Build();
	private MotoControl moto { get { return scene.moto; } }
	private Transform horse { get { return scene.moto.transform; } }
	private Transform rival { get { return scene.rival.transform; } }
	private GameUI ui { get { return scene.gameUI; } }
	private Animation horseAnimation { get { return horse.GetComponent<Animation>(); } }
	private Game.GameState state { get { return Game.Instance.NowGameState; } }

	public void Dispose()
	{
		Global.m_gamePause = false;
		LocalDB.selectCar = 0;
		LocalDB.gravitySensor = 0.5f;
	}

	private static void Run(float seconds)
	{
		// Rounds seconds over the 0.02 s step to a whole count, so 0.1 gives 5 steps even when the
		// float division lands just below 5.
		for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++)
		{
			StandInLoop.Step();
		}
	}

	private AudioSource Sound(string field)
	{
		return (AudioSource)typeof(MotoControl).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(moto);
	}

	[Fact]
	public void StartingTheGameRunsUpToTheSelectedMountsMinimumSpeed()
	{
		LocalDB.selectCar = 1;
		ui.controlRight.isPressed = true;
		Run(0.5f);
		Assert.Equal(Game.GameState.Run, state);
		Assert.False(ui.controlRight.isPressed);
		Assert.Equal(Global.Instance.motos[1].maxSpeed, moto.maxMotoSpeed);
		// 6 is mount 1's acc of 12 per second over 0.5 s.
		Assert.Equal(6f, moto.MotoMoveSpeed, 3);
		Assert.True(Sound("runSound").isPlaying);
		Assert.True(horseAnimation.IsPlaying("horse_galloping"));
		Run(3f);
		// By 3.5 s the speed holds at mount 1's minSpeed of 24, and the camera is
		// normalCameraDistance, 8, behind.
		Assert.Equal(24f, moto.MotoMoveSpeed);
		Assert.Equal(horse.position.z - 8f, Game.Instance.cameraTransform.position.z, 3);
	}

	[Fact]
	public void SteeringLeansAndMovesSidewaysByTheSpeedAndSensorUpToTheRoadsEdge()
	{
		LocalDB.gravitySensor = 1f;
		Run(3f);
		ui.controlRight.isPressed = true;
		Run(0.02f);
		// One step at minSpeed 20, with sensor 1 doubling the steering to 2, gives 20 × 2 × 0.02 ×
		// 0.4 = 0.32.
		Assert.Equal(20f * 2f * 0.02f * 0.4f, horse.position.x, 4);
		Assert.Equal(6f, horse.eulerAngles.z, 3);
		Assert.Equal(2f, moto.motoHeadstock.localEulerAngles.y, 3);
		Run(3f);
		// The horse stops short of roadHalfSize, 5.
		Assert.InRange(horse.position.x, 4f, GameScene.Instance.roadHalfSize);
	}

	[Fact]
	public void SpeedUpReachesTheMaximumAndReleaseEasesBackToTheMinimum()
	{
		Run(3f);
		ui.controlSpeedUp.isPressed = true;
		Run(3f);
		Assert.Equal(40f, moto.MotoMoveSpeed);
		// A gap over 10 means the camera has eased most of the way to speedUpCameraDistance, 11.
		Assert.True(horse.position.z - Game.Instance.cameraTransform.position.z > 10f);
		ui.controlSpeedUp.isPressed = false;
		Run(0.5f);
		Assert.InRange(moto.MotoMoveSpeed, 30f, 39f);
		Run(2f);
		Assert.Equal(20f, moto.MotoMoveSpeed);
	}

	[Fact]
	public void SpeedSnapsToTheMinimumWithin4AndBrakesWithTheMountsDrag()
	{
		Run(3f);
		ui.controlSpeedUp.isPressed = true;
		// 0.2 s at acc 10 gives about 22, which is within 4 of minSpeed 20, so a single released
		// step drops the speed straight to 20.
		Run(0.2f);
		ui.controlSpeedUp.isPressed = false;
		Run(0.02f);
		Assert.Equal(20f, moto.MotoMoveSpeed);
		ui.controlSpeedUp.isPressed = true;
		Run(3f);
		ui.controlSpeedUp.isPressed = false;
		ui.controlSpeedDown.isPressed = true;
		Run(0.02f);
		// One braking step from 40 takes off acc 10 × 0.02 × drag 2 = 0.4, giving 39.6.
		Assert.Equal(40f - 10f * 0.02f * 2f, moto.MotoMoveSpeed, 3);
		Run(3f);
		Assert.Equal(20f, moto.MotoMoveSpeed);
	}

	[Fact]
	public void ASwipeUpJumpsOnTheArcAndLandsAfterASecond()
	{
		Run(3f);
		ui.controlJump.nowDirection = ControlInput.GestureTouchDirection.Up;
		Run(0.5f);
		Assert.Equal(1.25f, horse.position.y, 2);
		Assert.True(horseAnimation.IsPlaying("horse_jump"));
		// Mid-air the run sound is off. It comes back on landing, and the swipe is reset to None.
		Assert.False(Sound("runSound").isPlaying);
		Run(0.6f);
		Assert.InRange(horse.position.y, -0.2f, 0f);
		Assert.True(Sound("runSound").isPlaying);
		Assert.Equal(ControlInput.GestureTouchDirection.None, ui.controlJump.nowDirection);
	}

	[Fact]
	public void TouchingARivalKillsTheHorse()
	{
		Run(3f);
		scene.rival.InitNpcCar();
		// Placing the rival on the horse makes their boxes overlap on the next step, which sends
		// OnTriggerEnter.
		rival.position = horse.position;
		ui.controlRight.isPressed = true;
		Run(0.02f);
		Assert.Equal(Game.GameState.AfterCollide, state);
		Assert.False(ui.controlRight.isPressed);
		Assert.True(Sound("collisionSound").isPlaying);
		Assert.True(horseAnimation.IsPlaying("horse_running_death"));
	}

	[Fact]
	public void AShieldTakesOneHit()
	{
		Run(3f);
		moto.GetShield();
		// The shield absorbs the first hit and swaps its stay effect for the break effect; the
		// next hit kills.
		moto.AfterColliderObstacle();
		Assert.Equal(Game.GameState.Run, state);
		Assert.False(moto.fxShield.stayFX.gameObject.activeSelf);
		Assert.True(moto.fxShield.breakFX.gameObject.activeSelf);
		moto.GetBomb();
		Assert.Equal(Game.GameState.AfterCollide, state);
	}

	[Fact]
	public void ADeadHorseDriftsUntilItsDeathAnimationEndsAndTheGameIsOver()
	{
		Run(3f);
		moto.GetBomb();
		float deathZ = horse.position.z;
		Run(1f);
		Assert.Equal(Game.GameState.PlayDeathAnimation, state);
		// Forward drift over the second: 49 steps at 2 units a second, or 1.96.
		Assert.Equal(deathZ + 49 * 2f * 0.02f, horse.position.z, 3);
		Run(1f);
		// By 2 s, the 1.5 s death clip has ended.
		Assert.Equal(Game.GameState.Over, state);
	}

	[Fact]
	public void AContinueRestartsInTheStartLaneAndIgnoresHitsWhileFlashing()
	{
		Run(3f);
		ui.controlRight.isPressed = true;
		Run(0.5f);
		moto.GetBomb();
		float deathZ = horse.position.z;
		Run(2f);
		moto.DeathContinueReset();
		// The test sets the Run state itself after the reset.
		Game.Instance.NowGameState = Game.GameState.Run;
		Assert.Equal(new Vector3(0, 0, deathZ), horse.position);
		Assert.Equal(0f, moto.MotoMoveSpeed);
		ui.controlRight.isPressed = true;
		Run(0.3f);
		// 0.3 s in, the flashing has the headstock hidden and a bomb leaves the state at Run. 1.3
		// s later the flashing is over, so a bomb kills.
		Assert.False(moto.motoHeadstock.gameObject.activeSelf);
		moto.GetBomb();
		Assert.Equal(Game.GameState.Run, state);
		Run(1.3f);
		Assert.True(moto.motoHeadstock.gameObject.activeSelf);
		Assert.False(ui.controlRight.isPressed);
		moto.GetBomb();
		Assert.Equal(Game.GameState.AfterCollide, state);
	}

	[Fact]
	public void GoldAddsToTheGamesGoldWithItsSoundAndEffect()
	{
		Run(3f);
		moto.GetGold(5f);
		Assert.Equal(5f, Game.Instance.gold);
		Assert.True(Sound("getGoldSound").isPlaying);
		Assert.True(moto.fxCoin.pickupFX.gameObject.activeSelf);
		Run(5.1f);
		Assert.False(moto.fxCoin.pickupFX.gameObject.activeSelf);
	}

	[Fact]
	public void AMagnetPullsNearGoldUntilItsTimeIsUp()
	{
		Run(0.02f);
		moto.GetMagnet();
		Transform near = scene.itemManager.activeItems[3].transform;
		Transform far = scene.itemManager.activeItems[4].transform;
		// Moved to about 5.8 units from the horse, inside magnetGoldMoveDis 10; the far gold at z
		// 25 lies outside it and stays put. At goldMoveSpeed 20, 0.1 s pulls the near gold 2
		// units, and the horse closes more.
		near.position = new Vector3(-3f, 0, 5f);
		float nearDistance = Vector3.Distance(near.position, horse.position);
		Run(0.1f);
		Assert.True(Vector3.Distance(near.position, horse.position) < nearDistance - 1.5f);
		Assert.Equal(25f, far.position.z);
		Assert.True(moto.fxMagnet.stayFX.gameObject.activeSelf);
		Run(8f);
		Assert.False(moto.fxMagnet.stayFX.gameObject.activeSelf);
		Assert.True(moto.fxMagnet.breakFX.gameObject.activeSelf);
	}

	[Fact]
	public void AShieldFlashesInItsLast2SecondsThenBreaks()
	{
		Run(3f);
		moto.GetShield();
		// The shield lasts 10 s. At 7.9 s the headstock still shows, at 8.3 s the flashing has
		// hidden it, and by 10.3 s the shield has broken.
		Run(7.9f);
		Assert.True(moto.motoHeadstock.gameObject.activeSelf);
		Run(0.4f);
		Assert.False(moto.motoHeadstock.gameObject.activeSelf);
		Run(2f);
		Assert.True(moto.motoHeadstock.gameObject.activeSelf);
		Assert.False(moto.fxShield.stayFX.gameObject.activeSelf);
		Assert.True(moto.fxShield.breakFX.gameObject.activeSelf);
	}

	[Fact]
	public void ATimeOutCoastsStraightToAStopAndEndsTheGame()
	{
		Run(3f);
		ui.controlRight.isPressed = true;
		Run(0.1f);
		Game.Instance.NowGameState = Game.GameState.TimeOut;
		moto.TimeOutState();
		Assert.False(ui.controlRight.isPressed);
		Run(0.02f);
		Assert.Equal(0f, horse.eulerAngles.z);
		// After one step the lean is 0 and the speed is 20 minus acc 10 × 0.02 × drag 2, or 19.6.
		// It reaches 0 within the next 1.1 s.
		Assert.Equal(20f - 10f * 0.02f * 2f, moto.MotoMoveSpeed, 3);
		Run(1.1f);
		Assert.Equal(0f, moto.MotoMoveSpeed);
		Assert.Equal(Game.GameState.Over, state);
	}

	[Fact]
	public void PauseStopsTheRunSoundAndBothHorses()
	{
		Run(3f);
		scene.rival.InitNpcCar();
		Run(0.1f);
		Global.m_gamePause = true;
		Vector3 horsePosition = horse.position;
		Vector3 rivalPosition = rival.position;
		Run(0.5f);
		Assert.Equal(horsePosition, horse.position);
		Assert.Equal(rivalPosition, rival.position);
		Assert.False(Sound("runSound").isPlaying);
		Assert.False(horseAnimation.IsPlaying("horse_galloping"));
	}

	[Fact]
	public void TheDashboardFollowsTheSpeed()
	{
		Run(3f);
		ui.controlSpeedUp.isPressed = true;
		Run(0.5f);
		float speed = moto.MotoMoveSpeed;
		// For example, speed 25 gives -120 + 25 × 6 = 30 degrees.
		Assert.Equal(-120f + speed * 240f / 40f, moto.motoHeadstock.Find("Dashboard/Needle").localEulerAngles.z, 2);
		// The display shows the speed truncated to an int.
		Assert.Equal(((int)speed).ToString(), moto.motoHeadstock.Find("Dashboard/Display").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ARivalSpawnsInALaneAheadOfThePlayer()
	{
		Run(3f);
		scene.rival.InitNpcCar();
		Assert.True(rival.gameObject.activeSelf);
		Assert.Contains(rival.position.x, NpcCarManager.Instance.npcCarGeneratePosX);
		Assert.Equal(horse.position.z + NpcCarManager.Instance.npcCarWithPos, rival.position.z);
	}

	[Fact]
	public void ARivalJumpsTheBombInItsLaneAndRunsOn()
	{
		Run(0.02f);
		scene.rival.InitNpcCar();
		Run(1.3f);
		Assert.Equal(0f, rival.position.y);
		Run(0.2f);
		Assert.True(rival.position.y > 0f);
		Run(1.5f);
		Assert.InRange(rival.position.y, -0.2f, 0f);
		Run(0.5f);
		Assert.InRange(rival.position.y, -0.2f, 0f);
		// Expects the rival 30 ahead of a horse still near z 0, plus 45 units a second for 3.5 s,
		// or 187.5 in all.
		Assert.Equal(30f + 45f * 3.5f, rival.position.z, 2);
	}

	[Fact]
	public void ARivalOutsideABombsLaneDoesNotJump()
	{
		Run(0.02f);
		scene.rival.InitNpcCar();
		// x 1.5 lies between the bomb lanes at 0 and 3.
		rival.position = new Vector3(1.5f, 0, 30f);
		Run(2f);
		Assert.Equal(0f, rival.position.y);
	}
}
