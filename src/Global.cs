/// <summary>
/// The game's data tables and the pause flag that every script reads.
/// </summary>
public class Global
{
	public static readonly Global Instance = new Global();
	
	public static bool m_gamePause;
	
	#region moto
	public class MotoData
	{
		public float minSpeed;
		public float maxSpeed;
		public float acc;
		public float drag;
	}
	
	/// <summary>
	/// The mounts a player can select, by LocalDB.selectCar.
	/// </summary>
	public MotoData[] motos =
	{
		new MotoData { minSpeed = 20f, maxSpeed = 40f, acc = 10f, drag = 2f },
		new MotoData { minSpeed = 24f, maxSpeed = 48f, acc = 12f, drag = 1.5f },
	};
	
	public float maxMotoTurnAngle = 30f;
	#endregion
	
	#region npc car
	public class NpcCarData
	{
		public float baseSpeed;
	}
	
	/// <summary>
	/// The rival types, by NpcCarControl.npcCarType.
	/// </summary>
	public NpcCarData[] npcCars =
	{
		new NpcCarData { baseSpeed = 45f },
		new NpcCarData { baseSpeed = 50f },
	};
	#endregion
}
