using UnityEngine;

public class CameraScript : MonoBehaviour
{

	private GameObject carCompass;
	private GameObject theCar;

	// Use this for initialization
	void Start()
	{
		carCompass = GameObject.Find("CarCompass");
		theCar = GameObject.Find("Car");

	}

	// Update is called once per frame
	void LateUpdate()
	{

		{
			// Moves a tenth of the remaining gap each frame, so the camera trails the car and
			// settles on it without snapping.
			transform.position = Vector3.Lerp(transform.position, theCar.transform.position, 0.1f);
			// Lerps from the local rotation toward the compass's world rotation; the two only
			// agree when the camera has no rotated parent.
			transform.rotation = Quaternion.Lerp (transform.localRotation, carCompass.transform.rotation, 0.1f);

		}
	}
}
