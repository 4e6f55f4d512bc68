// The start: does the Unity engine's part and no more. It builds the GamePlay scene in code, runs frames,
// and turns typed lines into collisions and button touches (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each Build sets these static fields, so after a reload they point at the new scene's objects.
/// The tests read them through a static import.
/// </summary>
public static class GamePlay
{
	public static GameController gc;

	public static VehicleScript vehicle;

	public static InASea sea;

	/// <summary>
	/// Runs inside Engine.Load after the object list is cleared, so every load, a restart included,
	/// makes fresh objects. Creation order is also the order in which their Start and Update run.
	/// </summary>
	public static void Build()
	{
		new GameObject("AdInitializer").AddComponent<AdInitializer>();
		// Made before the controller, so the timer's Update runs before the HUD copies its text.
		GameTimer timer = new GameObject("GameTimer").AddComponent<GameTimer>();
		// The tag lets GameTimer.Start find this controller with FindGameObjectWithTag.
		GameObject controller = new GameObject("GameController") { tag = "Controller" };
		ControlScript control = controller.AddComponent<ControlScript>();
		gc = controller.AddComponent<GameController>();
		gc.gameTimerController = timer;
		vehicle = new GameObject("Vehicle").AddComponent<VehicleScript>();
		vehicle.gameObject.AddComponent<DamageController>();
		vehicle.Camera1 = new GameObject("Camera1");
		vehicle.Camera2 = new GameObject("Camera2");
		vehicle.PoliceLight1 = new GameObject("PoliceLight1");
		vehicle.PoliceLight2 = new GameObject("PoliceLight2");
		control.newVehicleScript = vehicle;
		sea = new GameObject("Sea").AddComponent<InASea>();
		sea.water = new GameObject("Water");
		sea.gc = gc;
		// Do's hit and water commands find these by tag and use them as the other side of a
		// collision.
		new GameObject("Obstacle") { tag = "Collidable" };
		new GameObject("Lake") { tag = "Water" };
		gc.blackOut = new GameObject("blackOut");
		gc.policeOnLight = new GameObject("policeOnLight");
		gc.policeOffLight = new GameObject("policeOffLight");
		gc.policeOffLight.SetActive(false);
		gc.timeText = new GameObject("timeText").AddComponent<Text>();
		gc.ObjectiveText = new GameObject("ObjectiveText").AddComponent<Text>();
		gc.ObjectiveDia = new GameObject("ObjectiveDia");
		gc.PauseController = new GameObject("PausePanel");
		gc.GameCompletedController = new GameObject("CompletedPanel");
		gc.GameFailController = new GameObject("FailPanel");
		gc.GameFailController.SetActive(false);
		gc.HealthBar = new GameObject("HealthBar");
		gc.HealthBar.AddComponent<RectTransform>();
		gc.HealthBar.AddComponent<Animator>();
		gc.GameSounds = new GameObject("SoundController").AddComponent<SoundController>();
		gc.GameSounds.HornAudioSource = gc.GameSounds.gameObject.AddComponent<AudioSource>();
		gc.GameSounds.policeSirenAudioSource = gc.GameSounds.gameObject.AddComponent<AudioSource>();
		gc.GameSounds.ButtonAudioSource = gc.GameSounds.gameObject.AddComponent<AudioSource>();
		// Level i gets 120 + 30*i seconds and i+1 passengers to pick and drop: 120, 150 and 180
		// seconds, and one to three passengers.
		gc.Levels = new GameObject[3];
		for (int i = 0; i < gc.Levels.Length; i++)
		{
			LevelInfo level = (gc.Levels[i] = new GameObject("Level" + (i + 1))).AddComponent<LevelInfo>();
			level.time = 120 + 30 * i;
			level.PickPeople = level.DropPeople = i + 1;
		}
	}

	public static void Start()
	{
		// Registering the builder lets a later LoadLevel of GamePlay, such as a restart, rebuild
		// the scene.
		Engine.scenes["GamePlay"] = Build;
		Engine.Load("GamePlay");
		// The first frame calls Start on the active behaviours before any typed line.
		Engine.Frame();
	}

	// Does one typed line and runs its frames (and the first frame of a reloaded scene); false once the game has left GamePlay.
	public static bool Do(string line)
	{
		// Empty entries are dropped, so a blank line gives no words, reaches case null and only
		// runs a frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case null:
				break;
			case "wait":
				// "wait 2" runs round(2 / 0.02) = 100 frames. The invariant culture reads a dot as
				// the decimal point.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "hit":
				float[] force = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
				vehicle.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.FindGameObjectWithTag("Collidable"), impactForceSum = new Vector3(force[0], force[1], force[2]) });
				break;
			case "water":
				vehicle.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.FindGameObjectWithTag("Water") });
				break;
			case "sea":
				// Here the sea receives the collision, with the vehicle as the other object.
				sea.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = vehicle.gameObject });
				break;
			case "pick":
				gc.CurrentPickPeople++;
				break;
			case "drop":
				gc.CurrentDropPeople++;
				break;
			default:
				// Any other word is sent as a method name to every behaviour on the controller
				// object, such as PauseClick. A name that nothing defines only logs "no receiver".
				gc.gameObject.SendMessage(words[0]);
				break;
		}
		// A frame that carries out a LoadLevel rebuilds the scene and replaces gc. The extra frame
		// then runs the new scene's Start methods, as Start does.
		GameController loaded = gc;
		Engine.Frame();
		if (gc != loaded)
		{
			Engine.Frame();
		}
		// Load sets the name even for a scene with no builder, so HomeClick's SelectionScene ends
		// the loop.
		return Application.loadedLevelName == "GamePlay";
	}

	public static void Main()
	{
		Start();
		// Prints the state first and after each line. The loop stops at end of input or once Do
		// returns false.
		do
		{
			GameObject[] shown = { gc.blackOut, gc.ObjectiveDia, gc.PauseController, gc.GameCompletedController, gc.GameFailController, vehicle.Camera1, vehicle.Camera2, vehicle.PoliceLight1, vehicle.PoliceLight2, sea.water };
			Console.WriteLine($"[{Application.loadedLevelName}] timeScale {Time.timeScale}, time {gc.timeText.text}, health {gc.currentHealth}, bar x {gc.HealthBarRect.localScale.x}");
			Console.WriteLine("  shown: " + string.Join(" ", shown.Where(o => o.activeSelf).Select(o => o.name)));
			Console.WriteLine($"  horn {gc.GameSounds.HornAudioSource.isPlaying}, siren {gc.GameSounds.policeSirenAudioSource.isPlaying}, LevelNo {GameConstants.LevelNo}, saved levelNo {PlayerPrefs.GetInt("levelNo")}, levelLockFrom {PlayerPrefs.GetInt("levelLockFrom")}");
			Console.WriteLine("  objective:" + gc.ObjectiveText.text?.Replace("\n", "").Replace("\t", " "));
		}
		while (Console.ReadLine() is string line && Do(line));
		if (Application.loadedLevelName != "GamePlay")
		{
			Console.WriteLine("Loaded " + Application.loadedLevelName + ": not part of this project, the start ends.");
		}
	}
}
