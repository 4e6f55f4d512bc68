/*
 * Hides the water object at start; any collision shows it and, after 1.5 seconds, calls the
 * assigned GameController's game over.
 */
using System;
using UnityEngine;

[Serializable]
public class InASea : MonoBehaviour
{
    public GameObject water;

    public GameController gc;

    public virtual void Start()
    {
        water.SetActive(false);
    }

    public virtual void OnCollisionEnter(Collision col)
    {
        water.SetActive(true);
        // Invoke finds GameOver by its name.
        Invoke("GameOver", 1.5f);
    }

    public virtual void GameOver()
    {
        Debug.Log("In a water");
        gc.ShowGameOver();
    }

    public virtual void Update()
    {
    }
}
