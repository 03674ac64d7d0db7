using UnityEngine;

/// <summary>
/// The scene that the Unity editor would hold, built in code: the horse, the camera, the game's managers
/// with the on-screen controls, the items on the track and one rival horse, inactive until spawned.
/// </summary>
public class RaceScene
{
	public Transform root;
	public MotoControl moto;
	public NpcCarControl rival;
	public GameUI gameUI;
	public ItemManager itemManager;
	
	/// <summary>
	/// Loads the scene: a new world whose objects wake once all their inspector values are set.
	/// The engine starts it on the first step.
	/// </summary>
	public static RaceScene Build()
	{
		StandInLoop.Clear();
		RaceScene scene = new RaceScene();
		GameObject root = new GameObject("Scene");
		// While the root is inactive, AddComponent skips Awake; without this, GameUI would wake
		// before its motoControl is set and hand its controls to null.
		root.SetActive(false);
		scene.root = root.transform;
		
		Transform horse = Child(scene.root, "Horse", Vector3.zero);
		horse.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 2f);
		Animation horseAnimation = HorseAnimation(horse);
		// Only the player's horse gets a death clip. Its 1.5 s lies between the 1 s and 2 s that
		// the death test checks.
		horseAnimation.AddClip(new AnimationClip { length = 1.5f }, "horse_running_death");
		Transform headstock = Child(horse, "Headstock", new Vector3(0, 1.5f, 0.8f));
		Transform dashboard = Child(headstock, "Dashboard", new Vector3(0, 0.2f, 0));
		// Needle and Display sit at the dashboard's own position. The host and the tests reach
		// them through Find by these names, so renaming breaks them.
		Child(dashboard, "Needle", dashboard.position);
		Child(dashboard, "Display", dashboard.position).gameObject.AddComponent<UILabel>();
		MotoControl moto = horse.gameObject.AddComponent<MotoControl>();
		moto.motoHeadstock = headstock;
		moto.hasDashboard = true;
		// With a maximum speed of 40, the tests expect the needle at -120 + speed × 240 / 40. For
		// example, speed 30 gives 60 degrees.
		moto.minNeedleAngle = -120f;
		moto.maxNeedleAngle = 120f;
		moto.motoAxis = MotoControl.MotoAxis.Y;
		moto.shieldStayTime = 10f;
		moto.magnetStayTime = 8f;
		moto.magnetGoldMoveDis = 10f;
		moto.fxShield = Effect(horse, "Shield");
		moto.fxMagnet = Effect(horse, "Magnet");
		moto.fxCoin = Effect(horse, "Coin");
		// A clip's length is samples over frequency: 44100/44100 is 1 s, and 22050/44100 is 0.5 s.
		moto.runClip = AudioClip.Create("run", 44100, 1, 44100, false);
		moto.collisionClip = AudioClip.Create("collision", 44100, 1, 44100, false);
		moto.getGoldClip = AudioClip.Create("gold", 22050, 1, 44100, false);
		scene.moto = moto;
		
		Transform manager = Child(scene.root, "Game", Vector3.zero);
		Game game = manager.gameObject.AddComponent<Game>();
		game.myMotoControl = moto;
		game.cameraTransform = Child(scene.root, "Camera", new Vector3(0, 3f, -8f));
		manager.gameObject.AddComponent<GameScene>();
		scene.gameUI = manager.gameObject.AddComponent<GameUI>();
		scene.gameUI.motoControl = moto;
		manager.gameObject.AddComponent<NpcCarManager>();
		scene.itemManager = manager.gameObject.AddComponent<ItemManager>();
		// One bomb at z 100 in each of NpcCarManager's lanes, so a spawned rival meets one
		// whichever lane it gets.
		foreach (float laneX in new float[] { -3f, 0f, 3f })
		{
			Item(scene, ItemControl.ItemType.Boom, new Vector3(laneX, 0, 100f));
		}
		// Gold at x -3 and z 20 to 40, in steps of 5. After the three bombs, these take
		// activeItems indices 3 to 7.
		for (int i = 0; i < 5; i++)
		{
			Item(scene, ItemControl.ItemType.Gold, new Vector3(-3f, 0, 20f + 5f * i));
		}
		
		Transform rival = Child(scene.root, "Rival", Vector3.zero);
		rival.gameObject.layer = LayerMask.NameToLayer("NpcCar");
		BoxCollider rivalCollider = rival.gameObject.AddComponent<BoxCollider>();
		rivalCollider.size = new Vector3(1f, 2f, 2f);
		// A trigger, because the loop sends OnTriggerEnter only for a pair where at least one box
		// is a trigger, and the horse's box is not.
		rivalCollider.isTrigger = true;
		HorseAnimation(rival);
		scene.rival = rival.gameObject.AddComponent<NpcCarControl>();
		rival.gameObject.SetActive(false);
		
		root.SetActive(true);
		return scene;
	}
	
	/// <summary>
	/// Parents first and then sets the position, so the given position is in world space and is
	/// stored as a local offset.
	/// </summary>
	private static Transform Child(Transform parent, string name, Vector3 position)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		child.position = position;
		return child;
	}
	
	private static Animation HorseAnimation(Transform horse)
	{
		Animation animation = horse.gameObject.AddComponent<Animation>();
		// Galloping loops, so it plays until something replaces it; the jump clip runs once, for
		// 1.1 s.
		animation.AddClip(new AnimationClip { length = 0.8f, wrapMode = WrapMode.Loop }, "horse_galloping");
		animation.AddClip(new AnimationClip { length = 1.1f }, "horse_jump");
		return animation;
	}
	
	/// <summary>
	/// An item's effects, hidden until shown: the stay effect, and pickup and break bursts of particles.
	/// </summary>
	private static MotoControl.ItemFX Effect(Transform horse, string name)
	{
		MotoControl.ItemFX fx = new MotoControl.ItemFX();
		fx.stayFX = Child(horse, name + "Stay", horse.position);
		fx.pickupFX = Child(horse, name + "Pickup", horse.position);
		fx.breakFX = Child(horse, name + "Break", horse.position);
		fx.pickupFX.gameObject.AddComponent<ParticleSystem>();
		fx.breakFX.gameObject.AddComponent<ParticleSystem>();
		fx.stayFX.gameObject.SetActive(false);
		fx.pickupFX.gameObject.SetActive(false);
		fx.breakFX.gameObject.SetActive(false);
		return fx;
	}
	
	private static void Item(RaceScene scene, ItemControl.ItemType itemType, Vector3 position)
	{
		// The item is named by its type, and its index in activeItems follows its order of
		// creation.
		ItemControl item = Child(scene.root, itemType.ToString(), position).gameObject.AddComponent<ItemControl>();
		item.itemType = itemType;
		scene.itemManager.activeItems.Add(item);
	}
}
