/*
 * Hard hits on Collidable objects report damage to the GameController found by the Controller tag
 * and vibrate; landing in Water vibrates, then ends the game after two seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageController : MonoBehaviour
{
	public virtual void Start()
	{
		if (GameObject.FindGameObjectWithTag("Controller"))
		{
			Handler = GameObject.FindGameObjectWithTag("Controller");
			gController = (GameController)Handler.GetComponent(typeof(GameController));
		}
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Collidable"))
		{
            float forceMagnitude = collision.impactForceSum.magnitude;
            Debug.Log($"impactforce {forceMagnitude}");
            // Threshold on summed impact force: 41 damages, 40 does not.
            if (forceMagnitude > 40 || forceMagnitude < -40)
            {
                gController.DamageHealthControll();
                Handheld.Vibrate();
            }
        }
	    if (collision.gameObject.CompareTag("Water"))
		{
			// Invoke locates KnowkOut by name, so renaming it breaks this.
			Invoke("KnowkOut",2);
			Handheld.Vibrate();

		}
	}

    public virtual void KnowkOut() => gController.ShowGameOver();

	public GameController gController;

	public GameObject Handler;
}
