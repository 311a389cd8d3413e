/*
 * Holds the chosen car's stats. Start reads the index from TrackCarType, sets the engine clip and
 * copies base stats from CarLoader. Update recomputes each effective stat as base plus the Temp
 * modifier that CarCheck adjusts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class CarManager : MonoBehaviour
{

	public int carNumber = 1;
	public int topSpeed;
	public int acceleration;
	public int manueverability;

	public int topSpeedTemp;
	public int accelerationTemp;
	public int manueverabilityTemp;

	int _topSpeed;
	int _acceleration;
	int _manueverability;

	GameObject engineSound;
	GameObject startupSound;

	public static CarManager instance { get; private set; }

	// Use this for initialization
	void Start()
	{
		carNumber = TrackCarType.instance.carNum;
		AssignSounds();
		_topSpeed = CarLoader.instance.carTopSpeed[carNumber];
		_acceleration = CarLoader.instance.carAcceleration[carNumber];
		_manueverability = CarLoader.instance.carManeuverability[carNumber];

	}

	// Update is called once per frame
	void Update()
	{
		// Clamped to 1..5: base top speed 2 with topSpeedTemp -3 gives 1, and base 4 with +3 gives
		// 5.
		topSpeed = Mathf.Clamp(_topSpeed + topSpeedTemp, 1, 5);
		acceleration = Mathf.Clamp(_acceleration + accelerationTemp, 1, 5);
		manueverability = Mathf.Clamp(_manueverability + manueverabilityTemp, 1, 5);

	}

	public void AssignSounds()
	{

		// Loads from Resources by car index, for example CarSfx/engine3; engineSound must already
		// be set by Awake.
		engineSound.GetComponent<AudioSource>().clip = Resources.Load("CarSfx/engine"+carNumber) as AudioClip;


	}

	void Awake()
	{
		engineSound = GameObject.Find("EngineLoop");
		startupSound = GameObject.Find("EngineStart");
		instance = this;

	}
}
