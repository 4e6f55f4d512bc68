// Stand-in for the ad service: it shows no ad, it writes a line naming the ad screen the game asks for.
using System;
using UnityEngine;

[Serializable]
public class AdInitializer : MonoBehaviour
{
	public virtual void ShowGameFaillScreenAddNonStatic() => Debug.Log("Ad: game fail screen");

	public virtual void ShowGameCompleteScreenAddNonStatic() => Debug.Log("Ad: game complete screen");

	public virtual void ShowBackToMainMenuScreenAddNonStatic() => Debug.Log("Ad: back to main menu screen");
}
