// The engine's part of the game scene, as the Unity scene holds it: one GameObject with AdmobManager and the
// level manager of mode 2 or 3, a Spawner and a Player handed to it, and the names of the scenes it loads.
using UnityEngine;

public class Scene
{
	public const string Name = "game";
	// Time.deltaTime is the fixed step of 0.02 s.
	public const int StepsPerSecond = 50;

	public GameObject Spawner = new GameObject();
	public GameObject Player = new GameObject();
	private MonoBehaviour manager;

	private GameObject game = new GameObject();
	private string mode;

	public Scene(string mode)
	{
		this.mode = mode;
		// Marks the game scene as loaded, so Loaded stays false until the manager loads another
		// scene.
		Application.LoadLevel(Name);
		game.AddComponent<AdmobManager>();
		// AdmobManager is added first, so each message reaches it before the level manager.
		manager = mode == "2" ? game.AddComponent<GameManager2>() : game.AddComponent<GameManager3>();
		// What the scene's inspector sets on the level manager.
		Set("Spawner", Spawner);
		Set("Player", Player);
		Set("winlevel", "winlevel");
		Set("gameover", "gameover");
	}

	/// <summary>
	/// One key per mode: mode 3 gives rbtlvlcomplate3.
	/// </summary>
	public string LevelKey { get { return "rbtlvlcomplate" + mode; } }
	public int Level { get { return mode == "2" ? GameManager2.currentLevel2 : GameManager3.currentLevel3; } }
	public int EnemyIdleTime { get { return mode == "2" ? GameManager2.EnemyIdleTime : GameManager3.EnemyIdleTime; } }
	public float EnemySpeed { get { return mode == "2" ? GameManager2.EnemySpeed : GameManager3.EnemySpeed; } }
	public bool Loaded { get { return Application.loadedLevelName != Name; } }

	public void Set(string field, object value)
	{
		// Only public fields are found; a misspelt name gives null here, and the call throws
		// NullReferenceException.
		manager.GetType().GetField(field).SetValue(manager, value);
	}

	public void Start()
	{
		game.SendMessage("Start");
	}

	public void FixedUpdate()
	{
		game.SendMessage("FixedUpdate");
	}

	public void OnGUI()
	{
		game.SendMessage("OnGUI");
	}

	// What the game's hunting does when an enemy is hunted.
	public void Hunt()
	{
		if (mode == "2")
		{
			GameManager2.HuntedCount2++;
		}
		else
		{
			GameManager3.HuntedCount3++;
		}
	}
}
