/*
 * Groups the horn, police siren and button audio sources.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundController : MonoBehaviour
{
	public AudioSource HornAudioSource;

	public AudioSource policeSirenAudioSource;

	public AudioSource ButtonAudioSource;
}
