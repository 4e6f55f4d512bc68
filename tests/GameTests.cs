/*
 * Play points the console at a buffer, resets timeScale and the saved level prefs, builds the
 * scene and runs some seconds. Do then feeds commands, and Run steps frames of 0.02 s. Assertions
 * read the static gc, vehicle and sea, which always point at the latest build. Lines counts regex
 * matches in everything printed. Delays are checked by stepping just short of and just past them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GamePlay;
using static UnityEngine.Engine;

// Each test plays the GamePlay scene of example/GamePlay.cs through the engine stand-in's frames.
public class GameTests
{
	private readonly StringWriter output = new StringWriter();

	/// <summary>
	/// The prefs are written before Start, so the first frame's Start methods can read them.
	/// </summary>
	private void Play(int levelNo = 0, int levelLockFrom = 0, float seconds = 0f)
	{
		Console.SetOut(output);
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("levelNo", levelNo);
		PlayerPrefs.SetInt("levelLockFrom", levelLockFrom);
		GamePlay.Start();
		Run(seconds);
	}

	/// <summary>
	/// xUnit makes a new instance for each test, so the count covers only this test's output.
	/// </summary>
	private int Lines(string text) => Regex.Matches(output.ToString(), text).Count;

	[Fact]
	public void LevelStartShowsTheSavedLevelAndItsObjective()
	{
		// levelNo 1 selects the second level, and 0.5 s is 25 frames.
		Play(1, 0, 0.5f);
		Assert.Equal(new[] { false, true, false }, gc.Levels.Select(l => l.activeSelf));
		Assert.True(gc.blackOut.activeSelf);
		Run(0.2f);
		Assert.False(gc.blackOut.activeSelf);
		Assert.False(vehicle.Camera1.activeSelf);
		Assert.True(vehicle.Camera2.activeSelf);
		Run(2.5f);
		Assert.True(gc.ObjectiveDia.activeSelf);
		Run(5f);
		Assert.False(gc.ObjectiveDia.activeSelf);
		// "00:01" is GameTimer's initial count of 1, shown before the level's time is applied.
		Assert.Equal("00:01", gc.timeText.text);
		Run(0.5f);
		// Level index 1 has 120 + 30 = 150 seconds, shown as 02:30, and targets of 2.
		Assert.Equal("02:30", gc.timeText.text);
		Assert.Equal("\tPick Passenger  : 0 / 2\n\tDrop Passenger : 0 / 2", gc.ObjectiveText.text);
	}

	[Fact]
	public void OkHidesTheDialogAndAppliesTheLevelHalfASecondLater()
	{
		Play(0, 0, 3.1f);
		Do("okClick");
		Assert.False(gc.ObjectiveDia.activeSelf);
		Assert.Equal("00:01", gc.timeText.text);
		Run(0.5f);
		// Level 0 has 120 seconds; 5 s later, 250 frames, it reads 01:55.
		Assert.Equal("02:00", gc.timeText.text);
		Run(5f);
		Assert.Equal("01:55", gc.timeText.text);
	}

	[Fact]
	public void CountdownHoldsWhilePausedAndLosesTheLevelOnceAtZero()
	{
		Play(0, 0, 8.6f);
		Run(10f);
		Assert.Equal("01:50", gc.timeText.text);
		Do("PauseClick");
		// With timeScale 0, deltaTime is 0, so the timer's seconds stop.
		Run(5f);
		Assert.Equal("01:50", gc.timeText.text);
		Do("ResumeClick");
		Run(110f);
		Assert.Equal("00:00", gc.timeText.text);
		Assert.True(gc.GameFailController.activeSelf);
		// GameTimer calls ShowGameOver only on the step to zero and stops counting after it, so
		// one line appears.
		Assert.Equal(1, Lines("Game Over"));
	}

	[Fact]
	public void OnlyAHitLongerThanFortyDamages()
	{
		Play();
		// The force's magnitude is √825 ≈ 28.7, so health stays at 1.
		Do("hit 20 20 5");
		Assert.Equal(1f, gc.currentHealth);
		// √1825 ≈ 42.7, and health drops to 0.99, checked to four decimals.
		Do("hit 30 -30 5");
		Assert.Equal(0.99f, gc.currentHealth, 4);
		Assert.Equal(0.99f, gc.HealthBarRect.localScale.x, 4);
		Assert.Equal(1, Lines("vibrated"));
	}

	[Fact]
	public void LowHealthHitsCostATenthAndTheHitToZeroEndsTheGame()
	{
		Play();
		// Health is set directly to start near empty.
		gc.currentHealth = 0.105f;
		Do("hit 30 -30 5");
		Assert.Equal(0.095f, gc.currentHealth, 4);
		Do("hit 30 -30 5");
		Assert.Equal(0f, gc.HealthBarRect.localScale.x);
		Assert.True(gc.GameFailController.activeSelf);
	}

	[Fact]
	public void VehicleInWaterLosesTwoSecondsLater()
	{
		Play();
		Do("water");
		Assert.Equal(1, Lines("vibrated"));
		// 95 frames, then 10 more, bracket the two-second delay.
		Run(1.9f);
		Assert.False(gc.GameFailController.activeSelf);
		Run(0.2f);
		Assert.True(gc.GameFailController.activeSelf);
	}

	[Fact]
	public void SeaContactShowsWaterAndLosesOneAndAHalfSecondsLater()
	{
		Play();
		Do("sea");
		Assert.True(sea.water.activeSelf);
		// 70 frames, then 10 more, bracket the 1.5-second delay.
		Run(1.4f);
		Assert.False(gc.GameFailController.activeSelf);
		Run(0.2f);
		Assert.True(gc.GameFailController.activeSelf);
	}

	[Fact]
	public void GameOverEmptiesHealthStopsTimeAndShowsTheFailAd()
	{
		// After 9 s the level's 120 seconds are applied; game over then freezes the text at 02:00.
		Play(0, 0, 9f);
		gc.ShowGameOver();
		Run(2f);
		Assert.Equal(0f, gc.currentHealth);
		Assert.Equal(0f, gc.HealthBarRect.localScale.x);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("02:00", gc.timeText.text);
		Assert.True(gc.GameFailController.activeSelf);
		Assert.Equal(1, Lines("Ad: game fail screen"));
	}

	[Fact]
	public void MetCountsCompleteTheLevelOnceTwoSecondsLater()
	{
		Play(0, 0, 9f);
		Do("pick");
		Do("drop");
		// Level 0 needs one pick and one drop, i+1 with i = 0.
		Assert.Equal("\tPick Passenger  : 1 / 1\n\tDrop Passenger : 1 / 1", gc.ObjectiveText.text);
		Run(1.9f);
		Assert.False(gc.GameCompletedController.activeSelf);
		Run(0.2f);
		Assert.True(gc.GameCompletedController.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// Invoke deadlines use scaled Time.time, which stands still at timeScale 0. Resuming lets
		// them come due.
		Do("ResumeClick");
		Run(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("levelLockFrom"));
		Assert.Equal(1, GameConstants.LevelLockFrom);
		Assert.Equal(1, Lines("Ad: game complete screen"));
	}

	[Fact]
	public void LevelLockFromAndLevelNoStopAtTheLastLevel()
	{
		// Level 2 is the last, GameConstants.TotalLevel. Its three picks and drops meet its
		// targets of 3.
		Play(2, 2, 9f);
		for (int i = 0; i < 3; i++)
		{
			Do("pick");
			Do("drop");
		}
		Run(2.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("levelLockFrom"));
		Do("NextClick");
		Assert.Equal(2, PlayerPrefs.GetInt("levelNo"));
		Assert.Equal(2, GameConstants.LevelNo);
	}

	[Fact]
	public void HornLoopsWhileHeld()
	{
		Play();
		Do("HornClickStart");
		Assert.True(gc.GameSounds.HornAudioSource.isPlaying && gc.GameSounds.HornAudioSource.loop);
		Do("HornClickStop");
		Assert.False(gc.GameSounds.HornAudioSource.isPlaying || gc.GameSounds.HornAudioSource.loop);
	}

	[Fact]
	public void PoliceLightClickTogglesSirenLightsAndButtons()
	{
		Play(0, 0, 0.7f);
		GameObject[] on = { gc.policeOffLight, vehicle.PoliceLight1, vehicle.PoliceLight2 };
		Do("PoliceLightClick");
		Assert.True(gc.GameSounds.policeSirenAudioSource.isPlaying);
		Assert.All(on, o => Assert.True(o.activeSelf));
		Assert.False(gc.policeOnLight.activeSelf);
		Do("PoliceLightClick");
		Assert.False(gc.GameSounds.policeSirenAudioSource.isPlaying);
		Assert.All(on, o => Assert.False(o.activeSelf));
		Assert.True(gc.policeOnLight.activeSelf);
	}

	[Fact]
	public void CameraClickWrapsFromCamera2ToNoneThenCamera1()
	{
		Play(0, 0, 0.7f);
		Do("CameraClick");
		// The level starts with Camera2 on; the first click turns both cameras off, and the second
		// turns on Camera1.
		Assert.False(vehicle.Camera1.activeSelf || vehicle.Camera2.activeSelf);
		Do("CameraClick");
		Assert.True(vehicle.Camera1.activeSelf);
		Assert.False(vehicle.Camera2.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRunsIt()
	{
		Play();
		Do("PauseClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gc.PauseController.activeSelf);
		Do("ResumeClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gc.PauseController.activeSelf);
	}

	[Fact]
	public void RestartReloadsTheSameLevelFromTheStart()
	{
		Play(1, 0, 9f);
		GameController played = gc;
		Do("PauseClick");
		// Do returns true because the reload is GamePlay again, and its extra frame has already
		// run the new Start methods.
		Assert.True(Do("RestartClick"));
		Assert.NotSame(played, gc);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(gc.Levels[1].activeSelf);
		Assert.True(gc.blackOut.activeSelf);
		// The new timer starts again at its initial 00:01.
		Assert.Equal("00:01", gc.timeText.text);
	}

	[Fact]
	public void NextSavesAndLoadsTheNextLevel()
	{
		Play();
		Do("NextClick");
		Assert.Equal(1, PlayerPrefs.GetInt("levelNo"));
		Assert.True(gc.Levels[1].activeSelf);
	}

	[Fact]
	public void HomeRequestsTheSelectionSceneAndTheMenuAd()
	{
		Play();
		Do("PauseClick");
		// SelectionScene has no registered builder, so Do returns false.
		Assert.False(Do("HomeClick"));
		Assert.Equal("SelectionScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Lines("Ad: back to main menu screen"));
	}
}
