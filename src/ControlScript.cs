/*
 * Holds the vehicle reference that GamePlay.Build assigns.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlScript : MonoBehaviour
{
	public VehicleScript newVehicleScript;
}
