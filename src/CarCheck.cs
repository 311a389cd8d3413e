/*
 * Runs one checkpoint on the track. Each frame it measures the car's distance to a centre point on
 * a ray laid across the road, passes that point and the road edges to GameManager and CarCompass,
 * and counts down spoken cues for an upcoming curve. When its own ray hits the collider named Car,
 * it advances GameManager.actualTrackPos, or ends the race on the last segment. It then applies
 * the new segment's effects: compass rotation mode, slope modifiers, announcements, turn checks
 * and jump landing. Finally it removes itself, so each checkpoint fires once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;

public class CarCheck : MonoBehaviour
{

	private GameObject theCar;
	private GameObject secondCompass;

	/// <summary>
	/// Built once in Start from the checkpoint's local right axis. Points 0, 2 and 6 units along it
	/// serve as the right edge, centre and left edge of the road.
	/// </summary>
	public Ray roadCenter;

	/// <summary>
	/// Set by BackToCheckpoint so the reset runs at most once for this checkpoint.
	/// </summary>
	public bool backOnce;
	/// <summary>
	/// Distance from the car to the centre point, refreshed every frame; it drives the curve
	/// countdown and the hole cue.
	/// </summary>
	public float carDistance;
	/// <summary>
	/// Set when the car passes the last checkpoint. It blocks RefreshCheck, the segment handling
	/// and the rotation reset in BackToCheckpoint.
	/// </summary>
	private bool stopEverything;
	private bool saidOkOnce;
	/// <summary>
	/// Countdown for the next curve's cues. It starts at 20 and drops by 5 each time carDistance
	/// falls below it, so cues fire at 20, 15, 10 and 5 units.
	/// </summary>
	public int turnCounter = 20;


	// Use this for initialization
	void Start()
	{

		theCar = GameObject.Find("Car");
		secondCompass = GameObject.Find("SecondCompass");
		// A Ray's direction is normalized, so GetPoint(n) lies exactly n units from the
		// checkpoint; the ray is not rebuilt if the object moves later.
		roadCenter = new Ray(transform.position, transform.TransformDirection(Vector3.right));
	}


	// Update is called once per frame
	void Update()
	{

		GameManager.instance.centerOfActualTrack = roadCenter.GetPoint(2);
		Vector3 fwd = transform.TransformDirection(Vector3.right);
		Debug.DrawRay(transform.position, fwd * 4, Color.green);
		carDistance = Vector3.Distance(theCar.transform.position, roadCenter.GetPoint(2));
		Debug.DrawLine(theCar.transform.position, roadCenter.GetPoint(2));



		// CarCompass tests turn completion against the line between these two points, which is six
		// units long.
		CarCompass.instance.rightPointOfStreet = roadCenter.GetPoint(0);
		CarCompass.instance.leftPointOfStreet = roadCenter.GetPoint(6);

		if (Input.GetKey(KeyCode.LeftShift))
		{

			if (Input.GetKeyDown(KeyCode.J))
			{

				// Debug shortcuts scale race time by road count: with roadNum 20, J gives 60, K
				// gives 45 and L gives 30. L leaves damageAmount unchanged.
				GameManager.instance.raceTime = (GameManager.roadNum * 3);
				GameManager.instance.damageAmount = 90;
				// Invoke finds DebugWin by its name string, so renaming that method breaks these
				// shortcuts.
				Invoke("DebugWin", 0.1f);
			}
			if (Input.GetKeyDown(KeyCode.K))
			{
				GameManager.instance.raceTime = (GameManager.roadNum * 2.25f);
				GameManager.instance.damageAmount = 50;
				Invoke("DebugWin", 0.1f);
			}
			if (Input.GetKeyDown(KeyCode.L))
			{
				GameManager.instance.raceTime = (GameManager.roadNum * 1.5f);
				Invoke("DebugWin", 0.1f);
			}

		}

		// Cues run only strictly between the first and last segment, which keeps actualTrackPos +
		// 1 at most roadNum - 1.
		if (GameManager.instance.actualTrackPos > 0 && GameManager.instance.actualTrackPos < GameManager.roadNum - 1)
		{



			// On a hole segment with no incident yet, says Ok a single time once the car is within
			// 7.5 units of the centre point.
			if(GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.StraightHole && GameManager.instance.holeIncident == false && carDistance < 7.5f && saidOkOnce == false)
			{
				AudioManager.instance.Speak(AudioManager.Speech.Ok, 0);
				saidOkOnce = true;
			}



			if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.TurnLeft)
			{
				// Each frame advances at most one step. With the car 12 units away and turnCounter
				// at 20, the case-20 cue plays and the counter becomes 15. The case-15 cue then
				// plays on the next frame, since 12 < 15 still holds.
				if (carDistance < turnCounter)
				{



					// The turnThreshold chosen here is what CarCompass later compares its dot
					// product against.
					switch (turnCounter)
					{


						case 20:
							// Hard gets the widest threshold, 3; Medium gets 2 and Low gets 1.
							if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Hard)
							{
								CarCompass.instance.turnThreshold = 3;
								AudioManager.instance.Speak(AudioManager.Speech.LongCurveLeftIn, -1);

							}

							else if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Medium)
							{
								CarCompass.instance.turnThreshold = 2;
								AudioManager.instance.Speak(AudioManager.Speech.MediumCurveLeftIn, -1);
							}
							else if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Low)
							{
								CarCompass.instance.turnThreshold = 1;
								AudioManager.instance.Speak(AudioManager.Speech.ShortCurveLeftIn, -1);
							}
							break;

						case 15:
							AudioManager.instance.Speak(AudioManager.Speech.n3, -1);
							break;

						case 10:
							AudioManager.instance.Speak(AudioManager.Speech.n2, -1);
							break;

						case 5:
							AudioManager.instance.Speak(AudioManager.Speech.n1, -1);
							break;
					}
					// Once turnCounter reaches 0, carDistance < 0 can never hold, so the countdown
					// stops for this checkpoint.
					turnCounter -= 5;
				}
			}

			// Mirrors the left-turn countdown and shares the same turnCounter.
			if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.TurnRight)
			{
				if (carDistance < turnCounter)
				{


					switch (turnCounter)
					{


						case 20:
							if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Hard)
							{
								CarCompass.instance.turnThreshold = 3;

								AudioManager.instance.Speak(AudioManager.Speech.LongCurveRightIn, 1);
							}

							else if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Medium)
							{
								CarCompass.instance.turnThreshold = 2;
								AudioManager.instance.Speak(AudioManager.Speech.MediumCurveRightIn, 1);

							}
							else if (GameManager.instance.trackDegree[GameManager.instance.actualTrackPos + 1] == GameManager.RoadDegree.Low)
							{
								CarCompass.instance.turnThreshold = 1;
								AudioManager.instance.Speak(AudioManager.Speech.ShortCurveRightIn, 1);

							}
							break;

						case 15:
							AudioManager.instance.Speak(AudioManager.Speech.n3, 1);
							break;

						case 10:
							AudioManager.instance.Speak(AudioManager.Speech.n2, 1);
							break;

						case 5:

							AudioManager.instance.Speak(AudioManager.Speech.n1, 1);
							break;
					}
					turnCounter -= 5;
				}
			}

		}



					RaycastHit hit;
		// Cast along the same axis as roadCenter. Only the first collider hit counts, so anything
		// between the checkpoint and the car blocks the trigger.
		if (Physics.Raycast(transform.position, fwd, out hit))
		{




			if (hit.collider.name == "Car")
			{



				// Entering a new segment clears the hole incident and any turn check still pending
				// from the previous one.
				GameManager.instance.holeIncident = false;

				CarCompass.instance.checkTurnLeft = false;
				CarCompass.instance.checkTurnRight = false;


				// Once actualTrackPos reaches the last segment, the next hit ends the race instead
				// of moving on.
				if (GameManager.instance.actualTrackPos < GameManager.roadNum - 1)
				{
					GameManager.instance.actualTrackPos += 1;
				}
				else
				{
					stopEverything = true;
					TrackManager.instance.stopEverything = true;
					GameManager.instance.YouWin();

				}

				// GameObject.Find must match the whole object name, so these strings have to stay
				// exactly as written.
				if (GameObject.Find("ok (UnityEngine.AudioClip)") != null)
				{
					Destroy(GameObject.Find("ok (UnityEngine.AudioClip)"));
				}

				if (GameObject.Find("gear_change (UnityEngine.AudioClip)") != null)
				{
					Destroy(GameObject.Find("gear_change (UnityEngine.AudioClip)"));
				}
				// CarCompass switches to AutoPilot when a turn is judged complete; each checkpoint
				// hands control back to Drive.
				if (GameManager.instance.carStatus == GameManager.CarStatus.AutoPilot)
				{
					GameManager.instance.carStatus = GameManager.CarStatus.Drive;
				}

				if (stopEverything == false)
				{
					TrackManager.instance.RefreshCheck();
				}

				if(GameManager.instance.carHasMud == true)
				{
					GameManager.instance.carMudTimer += 1;
				}

				//beállítja a megfelelő tengelyszimmetriát
				if (GameManager.instance.actualTrackPos > 0 && stopEverything == false)
				{

					// After a turn, actualTrackRot is pinned to the new segment's heading plus 180
					// degrees, and rotation following is switched off.
					if(GameManager.instance.trackType[GameManager.instance.actualTrackPos - 1] == GameManager.RoadType.TurnLeft)

					{
						GameManager.instance.followCarRot = false;
						GameManager.instance.actualTrackRot =
						GameManager.instance.roadActualDegree[GameManager.instance.actualTrackPos] + 180;

					}

					if(GameManager.instance.trackType[GameManager.instance.actualTrackPos - 1] == GameManager.RoadType.TurnRight)
					{
						GameManager.instance.followCarRot = false;
						GameManager.instance.actualTrackRot =
					GameManager.instance.roadActualDegree[GameManager.instance.actualTrackPos] + 180;
					}

					// Switches rotation following back on for any type not listed, such as
					// GoStraight and the turns. The false set above therefore only persists on
					// Nothing, slope, hole, mud and jump segments. With the cap on actualTrackPos
					// above, the first test holds whenever this runs.
					if (GameManager.instance.actualTrackPos < GameManager.roadNum && 
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.Nothing &&
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.DownHill &&
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.UpHill &&
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.StraightHole &&
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.StraightMud &&
						GameManager.instance.trackType[GameManager.instance.actualTrackPos] != GameManager.RoadType.Jump)
					{
						GameManager.instance.followCarRot = true;

					}


					////megnehezíti az emelkedőket/könnyíti a lejtőket
					if (GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.UpHill)
					{
						// Modifiers accumulate across consecutive slopes. Starting from 0, two
						// Medium uphills give -4 to both. A Medium uphill followed by a Little
						// downhill leaves -1, not +1.
						if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.Little)
						{
							CarManager.instance.accelerationTemp -= 1;
							CarManager.instance.topSpeedTemp -= 1;
						}
						else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.Medium)
						{
							CarManager.instance.accelerationTemp -= 2;
							CarManager.instance.topSpeedTemp -= 2;
						}
						else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.High)
						{
							CarManager.instance.accelerationTemp -= 3;
							CarManager.instance.topSpeedTemp -= 3;
						}

					}
					else if (GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.DownHill)
					{
						if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.Little)
						{
							CarManager.instance.accelerationTemp += 1;
							CarManager.instance.topSpeedTemp += 1;
						}
						else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.Medium)
						{
							CarManager.instance.accelerationTemp += 2;
							CarManager.instance.topSpeedTemp += 2;
						}
						else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos] == GameManager.RoadAltitude.High)
						{
							CarManager.instance.accelerationTemp += 3;
							CarManager.instance.topSpeedTemp += 3;
						}

					}
					else

					{
						// Any non-slope segment resets both modifiers to 0.
						CarManager.instance.accelerationTemp = 0;
						CarManager.instance.topSpeedTemp = 0;
					}



					// Entering a Nothing segment from another type while driving switches to
					// Assest; a run of Nothing segments leaves the status alone.
					if (GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.Nothing)
					{
						if (GameManager.instance.trackType[GameManager.instance.actualTrackPos - 1] != GameManager.RoadType.Nothing)
						{
							if(GameManager.instance.carStatus == GameManager.CarStatus.Drive)
							{
								
				
				GameManager.instance.carStatus = GameManager.CarStatus.Assest;
							}
						}
					}

					// Announcements describe the segment that follows, so they are skipped on the
					// last segment, where actualTrackPos + 1 would pass the end.
					if (GameManager.instance.actualTrackPos < GameManager.roadNum - 1)
					{
						switch (GameManager.instance.trackType[GameManager.instance.actualTrackPos])
						{

							//kiadja a közlendő hangokat
							case GameManager.RoadType.GoStraight:


								// On a straight, the cue depends on the next segment's type;
								// Nothing and mud share the GoStraight cue.
								if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.Nothing ||
									GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.StraightMud)
								{
									AudioManager.instance.Speak(AudioManager.Speech.GoStraight, 0);
									EmotionalManager.instance.Emotional();

								}
								if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.StraightHole)
								{
									AudioManager.instance.Speak(AudioManager.Speech.Hole, 0);


								}
								if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.DownHill)
								{
									if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.High)
										AudioManager.instance.Speak(AudioManager.Speech.HighDownhill, 0);

									else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.Medium)
										AudioManager.instance.Speak(AudioManager.Speech.MediumDownhill, 0);

									else
										AudioManager.instance.Speak(AudioManager.Speech.LittleDownHill, 0);

									EmotionalManager.instance.Emotional();


								}

								if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.UpHill)
								{
									if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.High)
										AudioManager.instance.Speak(AudioManager.Speech.HighUphill, 0);

									else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.Medium)
										AudioManager.instance.Speak(AudioManager.Speech.MediumUphill, 0);

									else
										AudioManager.instance.Speak(AudioManager.Speech.LittleUphill, 0);

									EmotionalManager.instance.Emotional();
								}

								if (GameManager.instance.trackType[GameManager.instance.actualTrackPos + 1] == GameManager.RoadType.Jump)
								{
									if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.High)
										AudioManager.instance.Speak(AudioManager.Speech.HighJump, 0);

									else if (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos + 1] == GameManager.RoadAltitude.Medium)
										AudioManager.instance.Speak(AudioManager.Speech.MediumJump, 0);

									else
										AudioManager.instance.Speak(AudioManager.Speech.LittleJump, 0);
									EmotionalManager.instance.nextIsAJump = true;
									EmotionalManager.instance.Emotional();
								}

								break;



							case GameManager.RoadType.StraightMud:
								AudioManager.instance.Speak(AudioManager.Speech.GoStraight, 0);

								EmotionalManager.instance.Emotional();
								break;


							case GameManager.RoadType.TurnLeft:

								// Arms CarCompass's left-turn check and counts the curve now. A
								// failed jump later resets curvesWithoutIncidents to 0.
								CarCompass.instance.checkTurnLeft = true;
								GameManager.instance.curvesWithoutIncidents++;
								AudioManager.instance.Speak(AudioManager.Speech.Go, -1);
								break;


							case GameManager.RoadType.TurnRight:



								CarCompass.instance.checkTurnRight = true;
								GameManager.instance.curvesWithoutIncidents++;
								AudioManager.instance.Speak(AudioManager.Speech.Go, 1);
								break;
						}
					}

					if (GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.StraightHole)
					{
						
						AudioManager.instance.Speak(AudioManager.Speech.Go, 0);

					}



					// Entering a jump marks the car airborne. The multiplier falls as the jump
					// gets higher: Little 4, Medium 1.75, High 1.25.
					if (GameManager.instance.trackType[GameManager.instance.actualTrackPos] == GameManager.RoadType.Jump)
					{
						CarScript.instance.inMidAir = true;
						switch (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos])
						{
							case GameManager.RoadAltitude.High:
								GameManager.instance.midAirMultiplier = 1.25f;
								break;

							case GameManager.RoadAltitude.Medium:
								GameManager.instance.midAirMultiplier = 1.75f;
								break;

							case GameManager.RoadAltitude.Little:
								GameManager.instance.midAirMultiplier = 4;
								break;
						}
					}

					else
					{
						// The landing is judged at the first checkpoint after a jump, using the
						// jump segment's altitude at actualTrackPos - 1.
						if (CarScript.instance.inMidAir == true)
						{
							// For example, actualRPM 60 in gear 3 gives 60 + 60 = 120. That clears
							// a Medium jump (110) and a Little jump (80) but fails a High jump
							// (140).
							float playerSpeed = (GameManager.instance.actualRPM + (GameManager.instance.actualGear * 20));
							switch (GameManager.instance.trackAltitude[GameManager.instance.actualTrackPos - 1])
							{
								case GameManager.RoadAltitude.High:
									if (playerSpeed < 140)
									{
										// A failed landing plays JumpDamage, zeroes RPM and speed,
										// resets the incident-free curve count and sets Assest.
										AudioManager.instance.SEffect(AudioManager.Sfx.JumpDamage, 0, (GameManager.instance.actualRPM / 100) * 10);
										GameManager.instance.actualRPM = 0;
										GameManager.instance.actualSpeed = 0;
										GameManager.instance.curvesWithoutIncidents = 0;
										GameManager.instance.carStatus = GameManager.CarStatus.Assest;
										EmotionalManager.instance.jumpFailed = true;

									}
									else
									{
										AudioManager.instance.SEffect(AudioManager.Sfx.Jump, 0, (GameManager.instance.actualRPM / 100) * 2);

									}
									break;

								case GameManager.RoadAltitude.Medium:
									if (playerSpeed < 110)
									{
										AudioManager.instance.SEffect(AudioManager.Sfx.JumpDamage, 0, (GameManager.instance.actualRPM / 100) * 10);

										GameManager.instance.actualRPM = 0;
										GameManager.instance.actualSpeed = 0;
										GameManager.instance.curvesWithoutIncidents = 0;
										GameManager.instance.carStatus = GameManager.CarStatus.Assest;
										EmotionalManager.instance.jumpFailed = true;
									}
									else
									{
										AudioManager.instance.SEffect(AudioManager.Sfx.Jump, 0, (GameManager.instance.actualRPM / 100) * 2);

									}
									break;

								case GameManager.RoadAltitude.Little:
									if (playerSpeed < 80)
									{
										AudioManager.instance.SEffect(AudioManager.Sfx.JumpDamage, 0, (GameManager.instance.actualRPM / 100) * 10);

										GameManager.instance.actualRPM = 0;
										GameManager.instance.actualSpeed = 0;
										GameManager.instance.curvesWithoutIncidents = 0;
										GameManager.instance.carStatus = GameManager.CarStatus.Assest;
										EmotionalManager.instance.jumpFailed = true;
									}
									else
									{
										AudioManager.instance.SEffect(AudioManager.Sfx.Jump, 0, (GameManager.instance.actualRPM / 100) * 2);

									}
									break;
							}
						}
						// Every non-jump segment clears the airborne flag, whether or not a
						// landing was judged.
						CarScript.instance.inMidAir = false;
					}


				}
				// Destroys only this component, not its GameObject, after the current frame. This
				// checkpoint then stops updating and stops casting.
				Destroy(this);
			}

		}
	}
	/// <summary>
	/// Puts the car back on this checkpoint's centre point, 0.1 units up, with immunity and Drive
	/// status set. It faces the car along the previous segment's heading unless the race has ended.
	/// backOnce limits this to one call.
	/// </summary>
	public void BackToCheckpoint()
	{


		if (backOnce == false)
		{

			GameManager.instance.carStatus = GameManager.CarStatus.Drive;
			GameManager.instance.isImmune = true;

			GameObject.Find("Car").transform.position = new Vector3(roadCenter.GetPoint(2).x,
										roadCenter.GetPoint(2).y + 0.1f,
											roadCenter.GetPoint(2).z);
			if (stopEverything == false)
			{
				theCar.transform.localRotation = Quaternion.Euler(0, GameManager.instance.roadActualDegree[GameManager.instance.actualTrackPos-1], 0);

			}





			backOnce = true;
		}
	}

	/// <summary>
	/// Target of the Invoke calls in Update, which look it up by name.
	/// </summary>
	public void DebugWin()
	{
		GameManager.instance.YouWin();
	}
}
