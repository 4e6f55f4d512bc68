/*
 * Holds the vehicle's two camera objects and two police light objects.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleScript : MonoBehaviour
{
	public GameObject Camera1;

	public GameObject Camera2;

	public GameObject PoliceLight1;

	public GameObject PoliceLight2;
}
