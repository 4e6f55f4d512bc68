/*
 * Counts a started countdown down by one for each second of scaled time, calls the controller's
 * ShowGameOver on reaching zero, and formats the rest as mm:ss.
 */
using System;
using UnityEngine;

[Serializable]
public class GameTimer : MonoBehaviour
{
	public bool isGameStart;

	public int countDownSeconds = 1;

	public int displaySeconds = 1;

	public string text;

	private float secondTime;

	private GameController gController;

	public virtual void Start()
	{
		gController = (GameController)GameObject.FindGameObjectWithTag("Controller").GetComponent(typeof(GameController));
	}

	public virtual void Update()
	{
		if (isGameStart && countDownSeconds > 0)
		{
			secondTime += Time.deltaTime;
			// Subtracting one keeps the leftover fraction. While timeScale is 0, deltaTime is 0,
			// so the count holds.
			if (secondTime >= 1f)
			{
				secondTime -= 1f;
				countDownSeconds--;
				if (countDownSeconds == 0)
				{
					gController.ShowGameOver();
				}
			}
		}
		displaySeconds = countDownSeconds % 60;
		// For example, 150 seconds gives 150/60 = 2 and 150%60 = 30, so the text is 02:30.
		text = string.Format("{0:00}:{1:00}", countDownSeconds / 60, displaySeconds);
	}
}
