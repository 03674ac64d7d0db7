/*
 * Moves one AI horse forward along z at its type's base speed, spawned in a random lane a set
 * distance ahead of the player. When a bomb sits in its lane less than 9.8 units ahead, it jumps
 * on the same one-second arc as the player, then runs on. InitNpcCar must run before FixedUpdate,
 * since it caches the animation and the list of bombs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcCarControl : MonoBehaviour
{
	#region fields
	private NpcCarState nowNpcCarState;
	private Animation npcHorseAnimation;
	private float npcSpeed;
	private List<Transform> obstacles;
	private bool isJump;
	private float jumpTime;
	private string gallopingAnimation = "horse_galloping";
	private string jumpAnimation = "horse_jump";
	private string deathAnimation = "horse_running_death";
	[HideInInspector]
	public int npcCarType;
	[HideInInspector]
	public bool isOvertake;
	#endregion

	#region enum
	private enum NpcCarState
	{
		Run,
		Jump,
		Death,
	}
	#endregion

	#region method
	public void InitNpcCar()
	{
		isOvertake = false;
		isJump = false;
		jumpTime = 0;
		npcSpeed = Global.Instance.npcCars[npcCarType].baseSpeed;
		// Lane x is a random entry of the manager's spawn positions, and z is offset from the
		// player by npcCarWithPos.
		float posX = NpcCarManager.Instance.npcCarGeneratePosX[Random.Range(0, NpcCarManager.Instance.npcCarGeneratePosX.Count)];
		float posY = 0;
		float posZ = Game.Instance.myMotoControl.transform.position.z + NpcCarManager.Instance.npcCarWithPos;
		transform.position = new Vector3(posX, posY, posZ);
		gameObject.SetActive(true);
		npcHorseAnimation = transform.GetComponent<Animation>();
		// Bombs are gathered only here, so items added after spawning are not avoided.
		obstacles = new List<Transform>();
		for (int i = 0; i < ItemManager.Instance.activeItems.Count; i++)
		{
			ItemControl item = ItemManager.Instance.activeItems[i];
			if (item.itemType == ItemControl.ItemType.Boom)
			{
				obstacles.Add(item.transform);
			}
		}
		nowNpcCarState = NpcCarState.Run;
	}
	
	private void FixedUpdate()
	{
		if (Global.m_gamePause)
		{
			return;
		}
		
		switch (nowNpcCarState)
		{
			case NpcCarState.Run:
				UpdateNpcCarRun();
				if (!isJump)
				{
					AvoidObstacle();
				}
			break;
			case NpcCarState.Jump:
				Jump();
				UpdateNpcCarRun();
			break;
			// Death does nothing, so the horse stays where it stopped.
			case NpcCarState.Death:
			break;
		}
	}
	
	private void UpdateNpcCarRun()
	{
		if (!npcHorseAnimation.IsPlaying(jumpAnimation))
		{
			npcHorseAnimation.Play(gallopingAnimation);
		}
		Vector3 pos = transform.position;
		pos.z += npcSpeed * Time.fixedDeltaTime;
		transform.position = pos;
	}
	
	/// <summary>
	/// A bomb counts only if its x equals this horse's x exactly and its z is less than 9.8 units
	/// ahead; the first match switches to Jump.
	/// </summary>
	private void AvoidObstacle()
	{
		for (int i = 0; i < obstacles.Count; i++)
		{
			if (transform.position.x == obstacles[i].position.x)
			{
				if (transform.position.z + 9.8 > obstacles[i].position.z)
				{
					if (transform.position.z < obstacles[i].position.z)
					{
						nowNpcCarState = NpcCarState.Jump;
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The first call plays the jump animation. Later calls follow height = 5t - 5t², which peaks
	/// at 1.25 and lands at t = 1 s, while UpdateNpcCarRun keeps the horse moving forward.
	/// </summary>
	private void Jump()
	{
		if (!npcHorseAnimation.IsPlaying(jumpAnimation))
		{
			npcHorseAnimation.Play(jumpAnimation);
			isJump = true;
		}
		
		if (isJump)
		{
			float v0 = -10f;
			jumpTime += Time.deltaTime;
			var gravity = 1f;
			var jump = gravity * -v0 / 2;
			
			// 全程高度
			float height = (jump + v0 * jumpTime / 2) * jumpTime;
			
			// 替换当前高度
			transform.position = new Vector3(transform.position.x, height, transform.position.z);
		}
		
		// Landing puts the horse back on the road and returns it to Run, so the bomb check resumes.
		if (transform.position.y <= 0)
		{
			transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
			jumpTime = 0f;
			isJump = false;
			nowNpcCarState = NpcCarState.Run;
		}
	}
	#endregion
}
