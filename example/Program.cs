// Does the host's part: loads the race scene, lets the engine stand-in start and step it, spawns the rival
// as the game's spawner would, and plays the player's fingers, printing the race every second of game time.
using System;
using UnityEngine;

RaceScene scene = RaceScene.Build();
GameUI ui = scene.gameUI;
Transform horse = scene.moto.transform;
Transform rival = scene.rival.transform;
UILabel display = horse.Find("Headstock/Dashboard/Display").GetComponent<UILabel>();
StandInLoop.Step();
scene.rival.InitNpcCar();
for (int step = 1; step <= 500; step++)
{
	switch (step)
	{
		case 150: ui.controlRight.isPressed = true; break;
		case 200: ui.controlRight.isPressed = false; break;
		case 250: ui.controlSpeedUp.isPressed = true; break;
		case 350: ui.controlSpeedUp.isPressed = false; break;
		case 425: ui.controlJump.nowDirection = ControlInput.GestureTouchDirection.Up; break;
	}
	StandInLoop.Step();
	if (step % 50 == 0)
	{
		Console.WriteLine("{0,4:F1}s {1,-18} horse {2} speed {3,5:F2} lean {4,6:F2} dashboard {5,2} | rival {6} height {7:F2} | gold {8}",
			Time.time, Game.Instance.NowGameState, horse.position, scene.moto.MotoMoveSpeed, horse.eulerAngles.z, display.text,
			rival.position, rival.position.y, Game.Instance.gold);
	}
}
