/*
 * Logs a message whenever a collider enters this object's trigger; Start and Update do nothing.
 */
using UnityEngine;

public class TriggerCollisions : MonoBehaviour
{
	public TriggerCollisions()
	{
	}

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider col)
    {
        Debug.Log("HIT SOMETHING");
    }
}
