/*
 * Ends the race: each frame it casts along its local right axis and calls YouWin while the first
 * hit is Car.
 */
using UnityEngine;

public class CarCheckFinish : MonoBehaviour
{

	// Update is called once per frame
	void Update()
	{
		Vector3 fwd = transform.TransformDirection(Vector3.right);
		RaycastHit hit;
		if (Physics.Raycast(transform.position, fwd, out hit))
		{

			if (hit.collider.name == "Car")
			{

				GameManager.instance.YouWin();
			}

		}
	}
}
