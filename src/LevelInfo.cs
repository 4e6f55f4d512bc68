using System;
using UnityEngine;

[Serializable]
public class LevelInfo : MonoBehaviour
{
	// The level's time in seconds.
	public int time;

	public int PickPeople;

	public int DropPeople;
}
