/*
 * Runs one gameplay level: it activates the level saved in PlayerPrefs, shows the objective dialog
 * and starts the timer through a chain of timed Invoke calls, and tracks passenger counts and a
 * health bar. Start schedules Initializing after 0.6s, which wires the vehicle's cameras and
 * police lights. It also schedules DialogApearing after 3s, which leads to DialogDisApearing and
 * then InitializeValues. FixedUpdate ends the level when both counts reach their targets, and
 * DamageHealthControll ends it when health reaches zero. Both endings set Time.timeScale to 0, and
 * the pause, restart, next and home buttons set it back to 1.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Cycle position for CameraClick: 0 shows Camera1, 1 shows Camera2, 2 hides both and wraps
	/// back to 0.
	/// </summary>
	private int cameraCount;

	private GameObject GCCamera1;

	private GameObject GCCamera2;

	private GameObject GCPoliceLight1;

	private GameObject GCPoliceLight2;

	[HideInInspector]
	public LevelInfo LevelDetails;

	public ControlScript controllerScript;

	public GameObject blackOut;

	public GameObject policeOnLight;

	public GameObject policeOffLight;

	public GameTimer gameTimerController;

	public Text timeText;

	public Text ObjectiveText;

	public GameObject[] Levels;

	/// <summary>
	/// Overwritten from LevelDetails in InitializeValues, so these defaults only hold until the
	/// dialog closes.
	/// </summary>
	public int NoOfPickPeoples = 5;

	public int NoOfDropPeoples = 5;

	public GameObject ObjectiveDia;

	public GameObject PauseController;

	public GameObject GameCompletedController;

	public SoundController GameSounds;

	public int CurrentPickPeople;

	public int CurrentDropPeople;

	public bool isGameCompleted;

	public GameObject HealthBar;

	public RectTransform HealthBarRect;

	public GameObject GameFailController;

	public float totalHealth = 1f;

	public float currentHealth = 1f;

	/// <summary>
	/// Health lost per call; it jumps to 0.1 once health falls below 0.1.
	/// </summary>
	public float decreasingHealthFactor = 0.01f;

	private Animator healthAnimator;

	public virtual void Start()
	{
		// The Animator must exist under HealthBar, because DamageHealthControll reads and sets its
		// isLowHealth flag.
		healthAnimator = (Animator)HealthBar.GetComponentInChildren(typeof(Animator));
		HealthBarRect = (RectTransform)HealthBar.GetComponent(typeof(RectTransform));
		currentHealth = totalHealth;
		// Start rereads the level index from PlayerPrefs, so NextClick must save it before
		// reloading the scene.
		GameConstants.LevelNo = PlayerPrefs.GetInt("levelNo");
		ObjectiveDia.SetActive(false);
		PauseController.SetActive(false);
		GameCompletedController.SetActive(false);
		Invoke("DialogApearing", 3f);
		initLevels();
		blackOut.SetActive(true);
		Invoke("Initializing", 0.6f);
	}

	public virtual void DamageHealthControll()
	{
		// Example: health 0.09 sets the factor to 0.1, so the next hit gives -0.01, which is
		// clamped to 0 and triggers ShowGameOver.
		currentHealth -= decreasingHealthFactor;
		Debug.Log("currentHealth " + currentHealth);
		if (!(currentHealth > 0f))
		{
			currentHealth = 0f;
			HealthBarRect.localScale = new Vector3(currentHealth, HealthBarRect.localScale.y, HealthBarRect.localScale.z);
			ShowGameOver();
		}
		else
		{
			Vector3 localScale = HealthBarRect.localScale;
			localScale.x = currentHealth;
			HealthBarRect.localScale = localScale;
			Debug.Log("damage Calculation " + HealthBarRect.localScale.x);
		}
		// The animator flag ensures the faster drain is switched on only once; this check still
		// runs after the game-over branch.
		if (currentHealth < 0.1f && !healthAnimator.GetBool("isLowHealth"))
		{
			decreasingHealthFactor = 0.1f;
			healthAnimator.SetBool("isLowHealth", true);
		}
	}

	public virtual void ShowGameOver()
	{
		currentHealth = 0f;
		HealthBarRect.localScale = new Vector3(currentHealth, HealthBarRect.localScale.y, HealthBarRect.localScale.z);
		Debug.Log("Game Over");
		// A timeScale of 0 also stops FixedUpdate and scaled Invoke timers until a button restores
		// it to 1.
		Time.timeScale = 0f;
		GameFailController.SetActive(true);
		// Requires a scene object named AdInitializer with a matching method to receive the
		// message.
		GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
	}


	public virtual void DialogApearing()
	{
		ObjectiveDia.SetActive(true);
		Invoke("DialogDisApearing", 5f);
	}

	public virtual void DialogDisApearing()
	{
		ObjectiveDia.SetActive(false);
		Invoke("InitializeValues", 0.5f);
	}

	public virtual void initLevels()
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			// Only the entry whose index equals LevelNo is activated; if no index matches,
			// LevelDetails stays null for InitializeValues.
			if (i == GameConstants.LevelNo)
			{
				Levels[i].SetActive(true);
				LevelDetails = (LevelInfo)Levels[i].GetComponent(typeof(LevelInfo));
				// Holds the timer at 1 until InitializeValues copies the level's own time.
				gameTimerController.displaySeconds = 1;
				gameTimerController.countDownSeconds = 1;
			}
			else
			{
				Levels[i].SetActive(false);
			}
		}
	}

	public virtual void InitializeValues()
	{
		gameTimerController.displaySeconds = 1;
		gameTimerController.countDownSeconds = LevelDetails.time;
		NoOfPickPeoples = LevelDetails.PickPeople;
		NoOfDropPeoples = LevelDetails.DropPeople;
		gameTimerController.isGameStart = true;
		ObjectiveText.text = "\tPick Passenger  : " + CurrentPickPeople + " / " + NoOfPickPeoples + "\n\tDrop Passenger : " + CurrentDropPeople + " / " + NoOfDropPeoples;
	}

	public virtual void Initializing()
	{
		blackOut.SetActive(false);
		// ControlScript is read from this same GameObject; it supplies the spawned vehicle's
		// cameras and lights.
		controllerScript = (ControlScript)GetComponent(typeof(ControlScript));
		GCCamera1 = controllerScript.newVehicleScript.Camera1;
		GCCamera2 = controllerScript.newVehicleScript.Camera2;
		GCCamera1.SetActive(false);
		GCCamera2.SetActive(false);
		GCPoliceLight1 = controllerScript.newVehicleScript.PoliceLight1;
		GCPoliceLight2 = controllerScript.newVehicleScript.PoliceLight2;
		GCPoliceLight1.SetActive(false);
		GCPoliceLight2.SetActive(false);
		// Starting from cameraCount 0, two clicks leave Camera2 active and the count at 2.
		CameraClick();
		CameraClick();
	}
	public virtual void HornClickStart()
	{
		GameSounds.HornAudioSource.Play();
		GameSounds.HornAudioSource.loop = true;
	}

	public virtual void HornClickStop()
	{
		GameSounds.HornAudioSource.loop = false;
		GameSounds.HornAudioSource.Stop();
	}

	public virtual void PoliceLightClick()
	{
		Debug.Log("PoliceLightClick");
		// The "on" icon being visible means the lights are currently off, so this click turns the
		// siren and both lights on and swaps the icons.
		if (policeOnLight.activeSelf)
		{
			GameSounds.policeSirenAudioSource.Play();
			policeOffLight.SetActive(true);
			policeOnLight.SetActive(false);
			GCPoliceLight1.SetActive(true);
			GCPoliceLight2.SetActive(true);
		}
		else
		{
			GameSounds.policeSirenAudioSource.Stop();
			policeOffLight.SetActive(false);
			policeOnLight.SetActive(true);
			GCPoliceLight1.SetActive(false);
			GCPoliceLight2.SetActive(false);
		}
	}

	public virtual void CameraClick()
	{
		GameSounds.ButtonAudioSource.Play();
		if (cameraCount == 0)
		{
			cameraCount++;
			GCCamera1.SetActive(true);
			GCCamera2.SetActive(false);
		}
		else if (cameraCount == 1)
		{
			cameraCount++;
			GCCamera1.SetActive(false);
			GCCamera2.SetActive(true);
		}
		else if (cameraCount == 2)
		{
			cameraCount = 0;
			GCCamera1.SetActive(false);
			GCCamera2.SetActive(false);
		}
	}

	public virtual void FixedUpdate()
	{
		if (!isGameCompleted)
		{
			// Exact equality is needed: a count that goes past its target never completes the
			// level.
			if (CurrentPickPeople == NoOfPickPeoples && CurrentDropPeople == NoOfDropPeoples)
			{
				// The flag is set before scheduling, so GameCompleted is invoked only once.
				isGameCompleted = true;
				Invoke("GameCompleted", 2f);
			}
			ObjectiveText.text = "\tPick Passenger  : " + CurrentPickPeople + " / " + NoOfPickPeoples + "\n\tDrop Passenger : " + CurrentDropPeople + " / " + NoOfDropPeoples;
		}
	}

	public virtual void GameCompleted()
	{
		// Each completion unlocks one more level, capped at TotalLevel; for example, a saved 3
		// with TotalLevel 10 becomes 4, even if an earlier level was replayed.
		int levelLockFrom = PlayerPrefs.GetInt("levelLockFrom");
		levelLockFrom++;
		if (levelLockFrom > GameConstants.TotalLevel)
		{
			levelLockFrom = GameConstants.TotalLevel;
		}
		PlayerPrefs.SetInt("levelLockFrom", levelLockFrom);
		GameConstants.LevelLockFrom = PlayerPrefs.GetInt("levelLockFrom");
		GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");
		GameCompletedController.SetActive(true);
		Time.timeScale = 0f;
		Debug.Log("Game Completed");
	}

	public virtual void Update()
	{
		timeText.text = gameTimerController.text;
	}

	public virtual void okClick()
	{
		GameSounds.ButtonAudioSource.Play();
		// Cancelling the pending auto-hide stops InitializeValues from being scheduled a second
		// time.
		CancelInvoke("DialogDisApearing");
		DialogDisApearing();
	}

	public virtual void PauseClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 0f;
		PauseController.SetActive(true);
	}

	public virtual void ResumeClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1f;
		PauseController.SetActive(false);
	}

	public virtual void RestartClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1f;
		Debug.Log("Restart Level Num " + GameConstants.LevelNo);
		// Reloads the scene with LevelNo unchanged, so Start activates the same level again.
		Application.LoadLevel("GamePlay");
	}

	public virtual void NextClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1f;
		// For example, LevelNo 10 with TotalLevel 10 becomes 11 and is capped back to 10, so the
		// last level repeats.
		GameConstants.LevelNo++;
		if (GameConstants.LevelNo > GameConstants.TotalLevel)
		{
			GameConstants.LevelNo = GameConstants.TotalLevel;
		}
		PlayerPrefs.SetInt("levelNo", GameConstants.LevelNo);
		Debug.Log("Next Level Num " + GameConstants.LevelNo + "GameConstants.TotalLevel " + GameConstants.TotalLevel);
		Application.LoadLevel("GamePlay");
	}

	public virtual void HomeClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1f;
		Debug.Log("Level Num " + GameConstants.LevelNo);
		Debug.Log("Level Lock From " + GameConstants.LevelLockFrom);
		Application.LoadLevel("SelectionScene");
		GameObject.Find("AdInitializer").SendMessage("ShowBackToMainMenuScreenAddNonStatic");
	}
}
