/*
 * Drives a timed hunting level from its own saved progress key and its own table of twenty levels.
 * Start loads the saved level, picks the matching entry, places the spawner and player, and sets
 * the static target, enemy idle time and enemy speed. FixedUpdate drains the clock and watches the
 * static hunted counter. The first of timeout or target reached ends the level, and a one-second
 * delay follows. It then shows an interstitial ad and loads the win or game-over scene, saving the
 * next level and adding to the shared high score on a win. OnGUI draws the level, remaining time
 * and hunt progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager3 : MonoBehaviour {

	public GameObject Spawner;
	public GameObject Player;
	public string winlevel;
	public string gameover;
	public int currentScore;

	public int highScore;

	/// <summary>
	/// Static, so it survives scene loads. Start zeroes it, and FixedUpdate ends the level as a win
	/// once it reaches TargetHuntingCount3.
	/// </summary>
	public static int HuntedCount3 = 0;
	public static int TargetHuntingCount3 = 0;
	/// <summary>
	/// These defaults apply only until Start overwrites them with the current level's values.
	/// </summary>
	public static int EnemyIdleTime = 10;
	public static float EnemySpeed = 4f;
	
	/// <summary>
	/// Indexed by position, with saved level n reading entry n-1, so the order must match the level
	/// numbers. The spawner sits at x 580, z 430 throughout, with y 0.3 on level 7 and 1 elsewhere,
	/// while the player's x moves from 565 to 550.
	/// </summary>
	private static List<LevelProperty3> levelProperties = new List<LevelProperty3>
	{
		new LevelProperty3 { LevelNumber = 1, LevelTime = 60, TargetHuntingCount3 = 1, EnemyIdleTime = 10, EnemySpeed = 3.6f,
			PlayerPosition = new Vector3 {x=565f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 2, LevelTime = 60, TargetHuntingCount3 = 2, EnemyIdleTime = 9, EnemySpeed = 3.65f,
			PlayerPosition = new Vector3 {x=565f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 3, LevelTime = 60, TargetHuntingCount3 = 3, EnemyIdleTime = 8, EnemySpeed = 3.7f,
			PlayerPosition = new Vector3 {x=564f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 4, LevelTime = 60, TargetHuntingCount3 = 4, EnemyIdleTime = 7, EnemySpeed = 3.75f,
			PlayerPosition = new Vector3 {x=564f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 5, LevelTime = 60, TargetHuntingCount3 = 5, EnemyIdleTime = 6, EnemySpeed = 3.8f,
			PlayerPosition = new Vector3 {x=563f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 6, LevelTime = 50, TargetHuntingCount3 = 6, EnemyIdleTime = 5, EnemySpeed = 3.85f,
			PlayerPosition = new Vector3 {x=563f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 7, LevelTime = 60, TargetHuntingCount3 = 7, EnemyIdleTime = 5, EnemySpeed = 3.9f,
			PlayerPosition = new Vector3 {x=562f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 0.3f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 8, LevelTime = 60, TargetHuntingCount3 = 8, EnemyIdleTime = 5, EnemySpeed = 3.95f,
			PlayerPosition = new Vector3 {x=562f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 9, LevelTime = 60, TargetHuntingCount3 = 9, EnemyIdleTime = 5, EnemySpeed = 4f,
			PlayerPosition = new Vector3 {x=561f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 10, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 4, EnemySpeed = 4.05f,
			PlayerPosition = new Vector3 {x=560f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 11, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 4, EnemySpeed = 4.1f,
			PlayerPosition = new Vector3 {x=559f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 12, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 4, EnemySpeed = 4.15f,
			PlayerPosition = new Vector3 {x=558f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 13, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 4, EnemySpeed = 4.2f,
			PlayerPosition = new Vector3 {x=557f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 14, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 10, EnemySpeed = 4.25f,
			PlayerPosition = new Vector3 {x=556f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 15, LevelTime = 60, TargetHuntingCount3 = 10, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=555f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 16, LevelTime = 60, TargetHuntingCount3 = 11, EnemyIdleTime = 4, EnemySpeed = 2.3f,
			PlayerPosition = new Vector3 {x=554f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 17, LevelTime = 60, TargetHuntingCount3 = 12, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=553f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 18, LevelTime = 60, TargetHuntingCount3 = 13, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=552f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 19, LevelTime = 60, TargetHuntingCount3 = 14, EnemyIdleTime = 4, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=551f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		},
		new LevelProperty3 { LevelNumber = 20, LevelTime = 60, TargetHuntingCount3 = 15, EnemyIdleTime = 3, EnemySpeed = 4.3f,
			PlayerPosition = new Vector3 {x=550f, y=3f, z=430f}, SpawnerPosition = new Vector3{x = 580f, y = 1f,z=430f } 
		}
	};

	public Text LevelTime;
	public Text Debug;
	public Text LevelText;
	public Text TargetcountText;

	private AdmobManager AdMob;

	/// <summary>
	/// Counts down only after the level has ended. When it reaches zero, the pending win or fail
	/// action runs.
	/// </summary>
	private float waitTime = 1;
	private float time;
	private LevelProperty3 currentLevelProperty;
	/// <summary>
	/// Set once when the outcome is decided. From then on the clock stops and neither end condition
	/// is checked again.
	/// </summary>
	private bool levelComplate;
	private bool isStartWinLevel;
	private bool isStartFailLevel;

	public GUISkin skin;

	public static int currentLevel3;

	void Start () {

		if (AdMob == null)
		{
			AdMob = gameObject.GetComponent<AdmobManager>();
		}

		currentLevel3 = GetCurrentLevelFromPrefs();
		
		// Any saved level of 20 or more reuses the last entry, for example 23 plays level 20's
		// settings while the HUD reads "LEVEL 23". Saved level 1 reads index 0.
		if (currentLevel3 >= 20)
		{
			currentLevelProperty = levelProperties[19];
		}
		else
		{
			currentLevelProperty = levelProperties[currentLevel3-1];
		}
		if (currentLevelProperty != null)
		{
			PrepareLevel(currentLevelProperty);
		}
		
		// Loads the entry's time limit and target into the fields that FixedUpdate and OnGUI read.
		time = currentLevelProperty.LevelTime;
		TargetHuntingCount3 = currentLevelProperty.TargetHuntingCount3;

		EnemyIdleTime = currentLevelProperty.EnemyIdleTime;
		EnemySpeed = currentLevelProperty.EnemySpeed;

		HuntedCount3 = 0;

		isStartWinLevel = false;
		isStartFailLevel = false;
		
	}

	public void CompleteLevel()
	{

		// Reads the saved value again and writes one more under "rbtlvlcomplate3". Saved 20
		// becomes 21, and Start maps that back to the final entry.
		int level = GetCurrentLevelFromPrefs();
		level = level + 1;
		PlayerPrefs.SetInt("rbtlvlcomplate3", level);
		
		// Accumulates instead of comparing: a stored 1200 with a currentScore of 50 becomes 1250.
		// This key is shared with GameManager2.
		highScore = currentScore + PlayerPrefs.GetInt("High Score", highScore);
		PlayerPrefs.SetInt("High Score", highScore);
		// The ad call precedes the scene load and goes through the AdmobManager found on this
		// GameObject in Start.
		AdMob.ShowInterstitialAd();
		Application.LoadLevel(winlevel);
	}
	
	public void FailedLevel()
	{
		AdMob.ShowInterstitialAd();
		Application.LoadLevel(gameover);
	}
	
	private void PrepareLevel(LevelProperty3 levelProp)
	{
		Spawner.transform.position = levelProp.SpawnerPosition;
		Player.transform.position = levelProp.PlayerPosition;
	}

	/// <summary>
	/// Besides returning the level, it reloads highScore from PlayerPrefs. An absent key gives 1,
	/// and a stored 0 is turned into 1.
	/// </summary>
	public int GetCurrentLevelFromPrefs()
	{
		var lvl = PlayerPrefs.GetInt("rbtlvlcomplate3", 1);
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
			// Within FixedUpdate, Time.deltaTime is the fixed step length, so the limit counts
			// down in game seconds.
			time -= Time.deltaTime;


			// Because of the else, a timeout takes priority: if the clock runs out on the step the
			// target is reached, the level is failed.
			if (currentLevelProperty != null && time <= 0)
			{
				levelComplate = true;
				isStartFailLevel = true;
			}

			else if (currentLevelProperty != null && currentLevelProperty.TargetHuntingCount3 <= HuntedCount3)
			{
				levelComplate = true;
				isStartWinLevel = true;
			}
			
		}

		
		if (levelComplate)
		{
			// With waitTime starting at 1, the outcome runs on the first step after a full second
			// has passed. Resetting the flag stops it from repeating while the scene loads.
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
	/// Applies the assigned skin if present and styles the label. It then draws level, rounded
	/// remaining time and "TARGET (hunted/target)" at y 10, 50 and 90. For example, 3 hunted of 5
	/// shows "TARGET (3/5)".
	/// </summary>
	void OnGUI () {
		
		
		if (skin)
			GUI.skin = skin;
		
		
		GUI.skin.label.normal.textColor = Color.blue;
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 10, 300, 40), "LEVEL " + currentLevel3.ToString());
		
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 50, 300, 40), "REMAINED " + Mathf.Round(time));
		
		GUI.skin.label.fontSize = 30;
		GUI.Label(new Rect(20, 90, 300, 40), $"TARGET ({HuntedCount3}/{TargetHuntingCount3})");
	}

}

/// <summary>
/// One row of GameManager3's level table. EnemyPosition and Mission are never set by any entry, and
/// lookups ignore LevelNumber.
/// </summary>
public class LevelProperty3
{
	public Vector3 SpawnerPosition;
	public Vector3 PlayerPosition;
	public Vector3 EnemyPosition;
	public int LevelNumber;
	public int LevelTime;
	public string Mission;
	public int TargetHuntingCount3;
	public int EnemyIdleTime;
	public float EnemySpeed;
}
