using System;

[Serializable]
public class GameConstants
{
	public static int LevelNo;

	public static int LevelLockFrom;

	// The index of the last level: the GamePlay scene holds three.
	public static int TotalLevel = 2;
}
