/*
 * Detects when the car has finished a turn. Each frame it takes the dot product of the car's
 * forward vector with the six-unit street line that CarCheck supplies, and clears a pending turn
 * check once that product crosses turnThreshold. Side raycasts record distances under 4 into
 * GameManager. FixedUpdate moves the object onto the car, and Awake publishes the instance
 * CarCheck writes to.
 */
using UnityEngine;

public class CarCompass : MonoBehaviour {

	private GameObject theCar;
	private GameObject secondCompass;

	public  static CarCompass instance { get; private set; }

	public bool checkTurnLeft;
	public bool checkTurnRight;
	public int rightSkipFrame = 0;
	public int leftSkipFrame = 0;
	public Vector3 leftPointOfStreet;
	public Vector3 rightPointOfStreet;

	public float turnThreshold = 1;
	/// <summary>
	/// Number of frames to wait after a turn check is armed before the dot product is tested.
	/// </summary>
	int skipThereshold = 10;


	// Use this for initialization
	void Start () {
		
		theCar = GameObject.Find ("Car");
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 carForCheck = theCar.transform.forward;
		Vector3 lineOfStreet = leftPointOfStreet - rightPointOfStreet;
		Vector3 fwd = transform.TransformDirection(Vector3.right);
		Vector3 fwdLeft = transform.TransformDirection(Vector3.left);



		// The forward vector has unit length and the line is 6 long, so the result is
		// 6·cos(angle). With threshold 3, a left turn completes under 120° and a right turn over
		// 60°.
		float dotResult = Vector3.Dot (carForCheck,lineOfStreet );


		RaycastHit hitLeft;
	
		if (Physics.Raycast (transform.position, fwdLeft, out hitLeft)) {

			Debug.DrawLine (transform.position, hitLeft.point, Color.red);

			// Distances of 4 or more are not written, so the previous value stays in GameManager.
			if (hitLeft.distance < 4) {
				GameManager.instance.carDistanceLeft = hitLeft.distance;
			}

		}

		RaycastHit hit;

		if (Physics.Raycast (transform.position, fwd, out hit)) {

			Debug.DrawLine (transform.position, hit.point, Color.red);

			if (hit.distance < 4) {
				GameManager.instance.carDistanceRight = hit.distance;
			}

		}

	

		if (checkTurnLeft == true) {
			if (leftSkipFrame < skipThereshold) {
				leftSkipFrame++;
			}

			else if (dotResult > -turnThreshold) {

					AudioManager.instance.Speak (AudioManager.Speech.Ok, 0);
					GameManager.instance.carStatus = GameManager.CarStatus.AutoPilot;
					checkTurnLeft = false;

				}	
		}
		else {

				leftSkipFrame = 0;
			}

			if (checkTurnRight == true) {
			if (rightSkipFrame < skipThereshold) {
				rightSkipFrame++;
			} else if (dotResult < turnThreshold) {

						AudioManager.instance.Speak (AudioManager.Speech.Ok, 0);
						GameManager.instance.carStatus = GameManager.CarStatus.AutoPilot;
						checkTurnRight = false;

				}

		}
		else 
		{
			rightSkipFrame = 0;
		}
			
			}
		
	

	void FixedUpdate()
	{
		transform.position = theCar.transform.position;
	

		if (GameManager.instance.followCarRot == true) {
			transform.localRotation = theCar.transform.localRotation;
		} 
		else if (GameManager.instance.actualTrackPos > 1 ) {
			// Without rotation following, holds the previous segment's heading plus 180 degrees;
			// at actualTrackPos 0 or 1 the rotation is left as it is.
			transform.localRotation = Quaternion.Euler (0, GameManager.instance.roadActualDegree [GameManager.instance.actualTrackPos - 1] + 180, 0);
		}
	}

	void Awake()
	{
		instance = this;
	}
}
