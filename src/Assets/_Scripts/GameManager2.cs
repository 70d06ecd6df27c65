/*
 * Runs one timed hunting level. At start it reads the saved level number from PlayerPrefs, takes
 * that level's entry from a fixed table of twenty, moves the spawner and player to the entry's
 * positions, and copies its target count, enemy idle time and enemy speed into static fields. On
 * each physics step it counts the time limit down and compares the static hunted counter with the
 * target, and whichever trips first ends the level. One second later it shows an interstitial ad
 * and loads the win scene or the game-over scene. Before loading the win scene it saves the next
 * level number and adds to the saved high score.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager2 : MonoBehaviour {

	public GameObject Spawner;
	public GameObject Player;
	public string winlevel;
	public string gameover;
	public int currentScore;

	public int highScore;

	/// <summary>
	/// Static, so the count outlives scene loads. Start sets it back to 0, and FixedUpdate compares
	/// it with TargetHuntingCount2 to detect a win.
	/// </summary>
	public static int HuntedCount2 = 0;
	public static int TargetHuntingCount2 = 0;
	/// <summary>
	/// The defaults 10 and 4 hold only until Start copies the current level's values over them.
	/// </summary>
	public static int EnemyIdleTime = 10;
	public static float EnemySpeed = 4f;

	/// <summary>
	/// Looked up by position, not by LevelNumber: saved level n reads index n-1, so the entries
	/// must stay in level order. Across the table the spawner's z steps from 410 down to 365, while
	/// the player stays at (555, 3, 430).
	/// </summary>
	private static List<LevelProperty2> levelProperties = new List<LevelProperty2>
	{
		new LevelProperty2 
		{ 
			LevelNumber = 1, LevelTime = 60, TargetHuntingCount2 = 1, EnemyIdleTime = 10, EnemySpeed = 3.6f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=410f } 
		},
		new LevelProperty2 { LevelNumber = 2, LevelTime = 60, TargetHuntingCount2 = 2, EnemyIdleTime = 9, EnemySpeed = 3.65f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=405f } 
		},
		new LevelProperty2 { LevelNumber = 3, LevelTime = 60, TargetHuntingCount2 = 3, EnemyIdleTime = 8, EnemySpeed = 3.7f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=400f } 
		},
		new LevelProperty2 { LevelNumber = 4, LevelTime = 60, TargetHuntingCount2 = 4, EnemyIdleTime = 7, EnemySpeed = 3.75f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=395f } 
		},
		new LevelProperty2 { LevelNumber = 5, LevelTime = 60, TargetHuntingCount2 = 5, EnemyIdleTime = 6, EnemySpeed = 3.8f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=390f } 
		},
		new LevelProperty2 { LevelNumber = 6, LevelTime = 50, TargetHuntingCount2 = 6, EnemyIdleTime = 5, EnemySpeed = 3.85f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=388f } 
		},
		new LevelProperty2 { LevelNumber = 7, LevelTime = 60, TargetHuntingCount2 = 7, EnemyIdleTime = 5, EnemySpeed = 3.9f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=386f } 
		},
		new LevelProperty2 { LevelNumber = 8, LevelTime = 60, TargetHuntingCount2 = 8, EnemyIdleTime = 5, EnemySpeed = 3.95f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=384f } 
		},
		new LevelProperty2 { LevelNumber = 9, LevelTime = 60, TargetHuntingCount2 = 9, EnemyIdleTime = 5, EnemySpeed = 4f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=380f } 
		},
		new LevelProperty2 { LevelNumber = 10, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 4, EnemySpeed = 4.05f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=378f } 
		},
		new LevelProperty2 { LevelNumber = 11, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 4, EnemySpeed = 4.1f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=376f } 
		},
		new LevelProperty2 { LevelNumber = 12, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 4, EnemySpeed = 4.15f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=374f } 
		},
		new LevelProperty2 { LevelNumber = 13, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 4, EnemySpeed = 4.2f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=372f } 
		},
		new LevelProperty2 { LevelNumber = 14, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 10, EnemySpeed = 4.25f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=370f } 
		},
		new LevelProperty2 { LevelNumber = 15, LevelTime = 60, TargetHuntingCount2 = 10, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=369f } 
		},
		new LevelProperty2 { LevelNumber = 16, LevelTime = 60, TargetHuntingCount2 = 11, EnemyIdleTime = 4, EnemySpeed = 2.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=368f } 
		},
		new LevelProperty2 { LevelNumber = 17, LevelTime = 60, TargetHuntingCount2 = 12, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=367f } 
		},
		new LevelProperty2 { LevelNumber = 18, LevelTime = 60, TargetHuntingCount2 = 13, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=366f } 
		},
		new LevelProperty2 { LevelNumber = 19, LevelTime = 60, TargetHuntingCount2 = 14, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=365f } 
		},
		new LevelProperty2 { LevelNumber = 20, LevelTime = 60, TargetHuntingCount2 = 15, EnemyIdleTime = 3, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 550f, y = 1f,z=365f } 
		}
	};

	public Text LevelTime;
	public Text Debug;
	public Text LevelText;
	public Text TargetcountText;

	private AdmobManager AdMob;

	/// <summary>
	/// Seconds between the level ending and the scene change. It counts down only after
	/// levelComplate is set, and nothing here sets it back to 1.
	/// </summary>
	float waitTime = 1;
	private float time;
	private LevelProperty2 currentLevelProperty;
	/// <summary>
	/// Latches once time runs out or the target is reached, which stops the countdown and both end
	/// checks.
	/// </summary>
	private bool levelComplate;
	private bool isStartWinLevel;
	private bool isStartFailLevel;
	
	public GUISkin skin;
	
	public static int currentLevel2;

	void Start () {

		if (AdMob == null)
		{
			AdMob = gameObject.GetComponent<AdmobManager>();
		}

		currentLevel2 = GetCurrentLevelFromPrefs();
		
		// Clamps to the last entry, so a saved level of 25 still plays level 20's settings while
		// the HUD shows "LEVEL 25". Below 20, saved level 3 reads index 2.
		if (currentLevel2 >= 20)
		{
			currentLevelProperty = levelProperties[19];
		}
		else
		{
			currentLevelProperty = levelProperties[currentLevel2-1];
		}
		if (currentLevelProperty != null)
		{
			PrepareLevel(currentLevelProperty);
		}
		
		// Copies the entry's limits into the countdown and into the static target that FixedUpdate
		// and OnGUI read.
		time = currentLevelProperty.LevelTime;
		TargetHuntingCount2 = currentLevelProperty.TargetHuntingCount2;

		EnemyIdleTime = currentLevelProperty.EnemyIdleTime;
		EnemySpeed = currentLevelProperty.EnemySpeed;

		HuntedCount2 = 0;

		isStartWinLevel = false;
		isStartFailLevel = false;
		
	}

	public void CompleteLevel()
	{

		// Rereads the saved level instead of using currentLevel2 and stores one past it. Finishing
		// level 20 saves 21, which Start then clamps back to the last table entry.
		int level = GetCurrentLevelFromPrefs();
		level = level + 1;
		PlayerPrefs.SetInt("rbtlvlcomplate2", level);
		
		// Adds to the stored total instead of keeping a maximum: a stored 500 plus a currentScore
		// of 100 saves 600. GameManager3 uses the same "High Score" key.
		highScore = currentScore + PlayerPrefs.GetInt("High Score", highScore);
		PlayerPrefs.SetInt("High Score", highScore);
		// The ad is requested before the scene load, on the AdmobManager that Start fetched from
		// this GameObject.
		AdMob.ShowInterstitialAd();
		Application.LoadLevel(winlevel);
	}
	
	public void FailedLevel()
	{
		AdMob.ShowInterstitialAd();
		Application.LoadLevel(gameover);
	}
	
	private void PrepareLevel(LevelProperty2 levelProp)
	{
		Spawner.transform.position = levelProp.SpawnerPosition;
		Player.transform.position = levelProp.PlayerPosition;
	}

	/// <summary>
	/// Also refreshes the highScore field as a side effect. A missing key yields 1, and a stored 0
	/// is raised to 1, so Start's index lvl-1 is 0 in both cases.
	/// </summary>
	public int GetCurrentLevelFromPrefs()
	{
		var lvl = PlayerPrefs.GetInt("rbtlvlcomplate2", 1);
		highScore = PlayerPrefs.GetInt("High Score", highScore);
		if (lvl == 0)
		{
			lvl++;
		}
		return lvl;
	}

	void FixedUpdate () {
		
		if (!levelComplate)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so a 60-second limit
			// lasts about 60 seconds of game time.
			time -= Time.deltaTime;


			// Time is checked first, so if the clock reaches zero on the same step the last target
			// is hunted, the level counts as failed.
			if (currentLevelProperty != null && time <= 0)
			{
				levelComplate = true;
				isStartFailLevel = true;
			}

			else if (currentLevelProperty != null && currentLevelProperty.TargetHuntingCount2 <= HuntedCount2)
			{
				levelComplate = true;
				isStartWinLevel = true;
			}
			
		}

		
		if (levelComplate)
		{
			// Because waitTime starts at 1, the chosen outcome fires on the first step at least
			// one second after the level ended. Clearing its flag stops it from firing again on
			// later steps before the new scene loads.
			waitTime -= Time.deltaTime;
			if (isStartFailLevel && waitTime <= 0)
			{
				isStartFailLevel = false;
				FailedLevel();
			}
			

			if (isStartWinLevel && waitTime <= 0)
			{
				isStartWinLevel = false;
				CompleteLevel();
			}
			
		}
	}
	
	/// <summary>
	/// Replaces the active skin with the assigned one if there is one, then sets its label colour,
	/// alignment and size. It then draws three 40-pixel labels at y 10, 50 and 90. The remaining
	/// time is rounded, so 59.6 shows as 60.
	/// </summary>
	void OnGUI () {
		
		
		if (skin)
			GUI.skin = skin;
		
		
		GUI.skin.label.normal.textColor = Color.blue;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 10, 300, 40), "LEVEL " + currentLevel2.ToString());
		
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 50, 300, 40), "REMAINED " + Mathf.Round(time));
		
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 90, 300, 40), $"TARGET ({HuntedCount2}/{TargetHuntingCount2})");
	}

}
/// <summary>
/// Data for one table row. GameManager2 reads the two positions, LevelTime, TargetHuntingCount2,
/// EnemyIdleTime and EnemySpeed, and no table entry sets EnemyPosition or Mission2.
/// </summary>
public class LevelProperty2
{
	public Vector3 SpawnerPosition;
	public Vector3 PlayerPosition;
	public Vector3 EnemyPosition;
	public int LevelNumber;
	public int LevelTime;
	public string Mission2;
	public int TargetHuntingCount2;
	public int EnemyIdleTime;
	public float EnemySpeed;
}
