/*
 * Runs the player car each frame through a state machine held in GameManager.instance.carStatus.
 * The pre-race states fade the jingles and start speech, and Drive turns keyboard, touch and
 * joystick input into speed, RPM, gear and steering. After an off-road hit, the Assest and
 * AutoPilot states steer the car back. Update works out the frame's move in tempPos and its
 * heading in tempRot, and sets the audio mix; LateUpdate then applies the move, snaps the car to
 * the ground with a downward raycast and spins the wheel objects. OnTriggerEnter adds damage and
 * switches state on hits, and CarExplosion ends the race.
 */
using UnityEngine;

public class CarScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the private setter stops other classes from replacing it.
	/// </summary>
	public static CarScript instance {get; private set;}	// singleton istance

	/// <summary>
	/// maxRPM, maxSpeed and speedIncrement are recomputed from CarManager stats at the start of
	/// every Update, so values set here only last until the first frame.
	/// </summary>
	public float maxRPM = 160f;	//max stats
	public float maxSpeed = 0.08f;
	public float speedIncrement = 0.03f;	//the higher it is the more acceleration the car will have
	/// <summary>
	/// wheelAngle changes at angleSpeed divided by 0.5*(rainStrength+2) per second: 2 per second
	/// with rainStrength 0, and 1 per second with rainStrength 2.
	/// </summary>
	private float angleSpeed = 2f;	//speed of turning
	/// <summary>
	/// These limits only stop further steps, so one frame's step can carry wheelAngle slightly past
	/// them.
	/// </summary>
	private float minAngle = -.8f;
	private float maxAngle = .8f;
	/// <summary>
	/// Indexed by GameManager.actualGear, so gears run 0 to 4; ShiftGears shifts up past the
	/// current gear's entry and down below the previous gear's entry.
	/// </summary>
	private int[] maxEngineRPM = {50, 80, 110, 150, 180};	// max number of rotation per minutes before shifting gear

	private int outOfBounds;

    private GameObject skidSound;
	private GameObject asphaltSound;
	private GameObject dirtSound;
    private GameObject dirtSoundMud;
	private GameObject windSound;
	private GameObject engineLoopSound;
	private GameObject engineStartSound;
	
	GameObject jingleSound1;
	GameObject jingleSound2;
	/// <summary>
	/// Ramped up during Instructions_ and down during Semaphore_, then scaled by
	/// GameManager.audioMultiplier when applied to both jingles.
	/// </summary>
	private float jingleSoundVolume = 0f;
	
	private GameObject frontalLeftWheel;
	private GameObject frontalRightWheel;
	private GameObject frontalLeft;
	private GameObject frontalRight;
	private GameObject backLeft;
	private GameObject backRight;
	
	/// <summary>
	/// Stays false until the first Drive frame, so the start sound, which is played on the frame
	/// the state becomes Drive, is not destroyed before it has been heard.
	/// </summary>
	private bool engineStarted = false;
	
	private RaycastHit rayHitFront;
	private RaycastHit rayHitMiddle;
	private RaycastHit rayHitRear;
	
	private float distanceFront;
	private float distanceRear;
	private float distanceAverage;
	private float distanceMiddle;
	
	/// <summary>
	/// Filled in Update and applied in LateUpdate; the y part is ignored there because height comes
	/// from the ground raycast.
	/// </summary>
	private Vector3 tempPos;
    private Vector3 windDrift;	
	private Vector3 tempRot;
	public bool inMidAir = false;
	Vector3 originalEnginePos;
	private int windStrength = 0;
	private bool saidWeather = false;
	/// <summary>
	/// Guards the one-time stop of both jingles on the first Drive frame.
	/// </summary>
	private bool jingleVolumeZero = false;
	/// <summary>
	/// Phase of the airborne engine-pitch wobble; reset to 0 on every grounded frame.
	/// </summary>
	private float timeSinceJump = 0f;
    private bool joystickUp = false;

	
    /// <summary>
    /// Reads engineLoopSound, which Awake has already looked up, since Unity runs Awake before
    /// Start; either jingle object may be absent, so later uses check for null.
    /// </summary>
    private void Start()
	{
		originalEnginePos = engineLoopSound.transform.localPosition;
		
        jingleSound1 = GameObject.Find("JingleNation");
        jingleSound2 = GameObject.Find("JingleRegion");
	}

	private void Update()
	{
		//Calculations based on cars stats
		maxRPM = 100 + CarManager.instance.topSpeed * 20;
		// With topSpeed 3, maxRPM is 100+60 = 160 and maxSpeed is 3/10*0.266 = 0.0798;
		// acceleration 3 gives speedIncrement 0.03, matching the field defaults.
		maxSpeed = CarManager.instance.topSpeed / 10f * 0.266f;
		speedIncrement = CarManager.instance.acceleration / 100f;
		
		// Each case runs once per frame. States that start speech (Instructions, PressEnter) move
		// straight on to a follow-up state, so the speech is started only once.
		switch (GameManager.instance.carStatus)
		{
            // The coroutine starts once, guarded by saidWeather; no case in this switch moves the
            // state on from Weather.
            case GameManager.CarStatus.Weather:
                if(jingleSound1)
                {
                    jingleSound1.GetComponent<AudioSource>().volume = 0f;
                }
                
                if(jingleSound2)
                {
                    jingleSound2.GetComponent<AudioSource>().volume = 0f;
                }
                
                if(!saidWeather)
                {
                    StartCoroutine(AudioManager.instance.SayWeather());
                    saidWeather = true;
                }
                break;
                
                
			case GameManager.CarStatus.Instructions:
				AudioManager.instance.Speak(AudioManager.Speech.Instructions);
				GameManager.instance.carStatus = GameManager.CarStatus.Instructions_;
				break;
			
			case GameManager.CarStatus.Instructions_:
                if(jingleSound1)
                {
                    jingleSound1.GetComponent<AudioSource>().volume = jingleSoundVolume * GameManager.audioMultiplier;
                }
                
                if(jingleSound2)
                {
                    jingleSound2.GetComponent<AudioSource>().volume = jingleSoundVolume * GameManager.audioMultiplier;
                }
                
                // Rising by deltaTime/10, the volume goes from 0 to 0.35 in about 3.5 seconds; the
                // check comes before the step, so it can finish just above 0.35.
                if(jingleSoundVolume < 0.35f)
				{
					jingleSoundVolume += Time.deltaTime / 10;
				}

                
				// The instructions speech is tracked through a scene object of this name; once
				// that object no longer exists, the step ends.
				if(!GameObject.Find("instructions (UnityEngine.AudioClip)"))
				{
					GameManager.instance.carStatus = GameManager.CarStatus.PressEnter;
				}
                // Space, Return or a two-finger touch skips the speech by destroying that object.
                if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || Input.touchCount == 2)
				{
					Destroy(GameObject.Find("instructions (UnityEngine.AudioClip)"));
					GameManager.instance.carStatus = GameManager.CarStatus.PressEnter;
				}
				break;
			
			case GameManager.CarStatus.EngineStart:
				// Waits for the engine start sound to finish before moving on to Start.
				if(!engineStartSound.GetComponent<AudioSource>().isPlaying)
				{
					GameManager.instance.carStatus = GameManager.CarStatus.Start;
				}
				break;
			
			case GameManager.CarStatus.PressEnter:
				AudioManager.instance.Speak(AudioManager.Speech.PressEnter);
				GameManager.instance.carStatus = GameManager.CarStatus.Semaphore;
				break;
			
			case GameManager.CarStatus.Semaphore:
                // The same inputs that skip the instructions start the semaphore speech; any of
                // the three press-to-start music objects that still exist are removed.
                if(Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Return) || Input.touchCount == 2)
				{
					AudioManager.instance.Speak(AudioManager.Speech.Semaphore);

                    if(GameObject.Find("press_space_to_start_music (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music (UnityEngine.AudioClip)"));
                    }
                    if(GameObject.Find("press_space_to_start_music_0 (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music_0 (UnityEngine.AudioClip)"));
                    }
                    if(GameObject.Find("press_space_to_start_music_1 (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music_1 (UnityEngine.AudioClip)"));
                    } 

					GameManager.instance.carStatus = GameManager.CarStatus.Semaphore_;
				}
				break;
			
			case GameManager.CarStatus.Semaphore_:
                if(jingleSound1)
                {
                    jingleSound1.GetComponent<AudioSource>().volume = jingleSoundVolume * GameManager.audioMultiplier;
                }
                
                if(jingleSound2)
                {
                    jingleSound2.GetComponent<AudioSource>().volume = jingleSoundVolume * GameManager.audioMultiplier;
                }
                

                // Falling by deltaTime/7.5, a volume of 0.35 fades out in about 2.6 seconds.
                if(jingleSoundVolume > 0)
				{
					jingleSoundVolume -= Time.deltaTime / 7.5f;
				}
                
                // When the semaphore speech object is gone, the race begins: the Go speech and
                // engine start sound play, isRaceStarted is set and the state becomes Drive. The
                // music objects are cleared again here.
                if(!GameObject.Find("semaphore (UnityEngine.AudioClip)"))
				{
					AudioManager.instance.Speak(AudioManager.Speech.Go);
					engineStartSound.GetComponent<AudioSource>().Play();
					GameManager.instance.isRaceStarted = true;
					GameManager.instance.carStatus = GameManager.CarStatus.Drive;


                    if(GameObject.Find("press_space_to_start_music (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music (UnityEngine.AudioClip)"));
                    }
                    if(GameObject.Find("press_space_to_start_music_0 (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music_0 (UnityEngine.AudioClip)"));
                    }
                    if(GameObject.Find("press_space_to_start_music_1 (UnityEngine.AudioClip)"))
                    {
                        Destroy(GameObject.Find("press_space_to_start_music_1 (UnityEngine.AudioClip)"));
                    }
				}
				break;
			
			case GameManager.CarStatus.Drive:

                // The first Drive frame stops both jingles and leaves their volume at 0.125 for
                // any later playback.
                if(!jingleVolumeZero)
                {
                    if(jingleSound1)
                    {
                        jingleSound1.GetComponent<AudioSource>().Stop();
                        jingleSound1.GetComponent<AudioSource>().volume = 0.125f;
                    }
                    
                    if(jingleSound2)
                    {
                        jingleSound2.GetComponent<AudioSource>().Stop();
                        jingleSound2.GetComponent<AudioSource>().volume = 0.125f;
                    }
                
                    jingleVolumeZero = true;
                }
            
				// On the first Drive frame only the else branch runs; on a later frame, once the
				// start sound has ended, its object is destroyed.
				if(engineStartSound && !engineStartSound.GetComponent<AudioSource>().isPlaying && engineStarted)
				{
					Destroy(engineStartSound);
				}
				else
				{
					engineStarted = true;
				}
			
				if(!engineLoopSound.GetComponent<AudioSource>().isPlaying)
				{
					engineLoopSound.GetComponent<AudioSource>().Play();
				}
			
				// Zeroing this every Drive frame gives each Assest recovery a fresh one-second
				// count.
				GameManager.instance.assestTimer = 0;
				
				// Shifting first means an upshift's RPM halving happens before this frame's RPM
				// increase.
				ShiftGears();
                // One touch counts as throttle, while two touches were the start and skip input.
                if(Input.GetKey(KeyCode.UpArrow) || Input.touchCount == 1 || Input.GetAxis("Joystick Y") > 0.1f)
				{	// increase speed & rpm
					if(GameManager.instance.actualSpeed < maxSpeed && !inMidAir)
					{
						// speedIncrement 0.03 adds 0.02 per second, so speed climbs from 0 to 0.08
						// in about 4 seconds.
						GameManager.instance.actualSpeed += speedIncrement / 1.5f * Time.deltaTime;
					}
					if(GameManager.instance.actualRPM < maxRPM && !inMidAir)
					{
						// RPM grows more slowly in higher gears through the divisor gear*1.5+1.
						// With speedIncrement 0.03, gear 0 adds 39 RPM per second and gear 4 adds
						// 39/7, about 5.6.
						GameManager.instance.actualRPM += speedIncrement * 1300 / (GameManager.instance.actualGear * 1.5f + 1) * Time.deltaTime;
					}
				}
				else
				{	// decrease rpm and speed naturally
					if(GameManager.instance.actualSpeed > 0)
					{
						GameManager.instance.actualSpeed -= 0.03f * Time.deltaTime;
					}
					if(GameManager.instance.actualRPM > 0)
					{
						GameManager.instance.actualRPM -= 20f * Time.deltaTime;
					}
				}
				
				// Wind drift applies only in slide-angle mode; windDrift keeps its last value
				// otherwise and is added to movement only in Drive.
				if(!GameManager.instance.followCarRot)
				{	// wind influence sliding angle
					// Strengths 1 and 2 drift the car at 0.1 and 0.2 units per second along
					// windDirection.
					if(TrackCarType.instance.windStrength == 1)
					{
						windDrift = TrackCarType.instance.windDirection * 0.1f * Time.deltaTime;
					}
					else if(TrackCarType.instance.windStrength == 2)
					{
						windDrift = TrackCarType.instance.windDirection * 0.2f * Time.deltaTime;
					}
				}
				
                // Because && binds tighter than ||, both the key and the joystick are each paired
                // with the actualSpeed > 0 check, so a stopped car cannot steer.
                if(Input.GetKey(KeyCode.LeftArrow) && GameManager.instance.actualSpeed > 0 || Input.GetAxis("Joystick X") < -0.1f && GameManager.instance.actualSpeed > 0 )
				{	// if left arrow is pressed
					if(GameManager.instance.followCarRot)
					{	// if car rotation is followed, it moves the frontal wheels
						// When steering reverses, wheelAngle first snaps to 0 rather than
						// unwinding through the centre.
						if(GameManager.instance.wheelAngle > 0)
						{
							GameManager.instance.wheelAngle = 0;
						}
						
						if(GameManager.instance.wheelAngle > minAngle)
						{
                            // Joystick steering scales the step by the stick's deflection, while
                            // the key uses the full step.
                            if(Input.GetAxis("Joystick X") < -0.1f)
                            {
                                GameManager.instance.wheelAngle -= angleSpeed * Time.deltaTime / (0.5f * (TrackCarType.instance.rainStrength + 2)) * -Input.GetAxis("Joystick X");
                            }
                            else
                            {
                                GameManager.instance.wheelAngle -= angleSpeed * Time.deltaTime / (0.5f * (TrackCarType.instance.rainStrength + 2));
                            }
                        }
					}
					else
					{	// else if car rotation is not followed, car faces a constant fowrard direction and changes it's sliding angle
                        if(Input.GetAxis("Joystick X") < -0.1f)
                        {
                            // In slide mode the slide angle changes by 0.05 per second, with no
                            // limit in this code.
                            GameManager.instance.actualSlideAngle -= .05f * Time.deltaTime * -Input.GetAxis("Joystick X");
                        }
                        else
                        {
                            GameManager.instance.actualSlideAngle -= .05f * Time.deltaTime;
                        }
					}
				}
				else if(Input.GetKey(KeyCode.RightArrow) && GameManager.instance.actualSpeed > 0  || Input.GetAxis("Joystick X") > 0.1f && GameManager.instance.actualSpeed > 0)
				{	// if right arrow is pressed
					if(GameManager.instance.followCarRot)
					{	// if car rotation is followed, it moves the frontal wheels
						if(GameManager.instance.wheelAngle < 0)
						{
							GameManager.instance.wheelAngle = 0;
						}
						
						if(GameManager.instance.wheelAngle < maxAngle)
						{
                            if(Input.GetAxis("Joystick X") > 0.1f)
                            {
                                GameManager.instance.wheelAngle += angleSpeed * Time.deltaTime / (0.5f * (TrackCarType.instance.rainStrength + 2)) * Input.GetAxis("Joystick X");
                            }
                            else
                            {
                                GameManager.instance.wheelAngle += angleSpeed * Time.deltaTime / (0.5f * (TrackCarType.instance.rainStrength + 2));
                            }
                        }

					}
					else
					{	// else if car rotation is not followed, car faces a constant fowrard direction and changes it's sliding angle
                        if(Input.GetAxis("Joystick X") > 0.1f)
                        {
                            GameManager.instance.actualSlideAngle += .05f * Time.deltaTime * Input.GetAxis("Joystick X");
                        }
                        else
                        {
                            GameManager.instance.actualSlideAngle += .05f * Time.deltaTime;
                        }
					}
				}
				else
				{	// else, the direction wheel is put in the default spot
					// With no steering input, both angles move back toward 0 by 0.05 per frame
					// rather than per second, so how fast they return depends on frame rate.
					GameManager.instance.wheelAngle = Mathf.MoveTowards(GameManager.instance.wheelAngle, 0, 0.05f);
					GameManager.instance.actualSlideAngle = Mathf.MoveTowards(GameManager.instance.actualSlideAngle, 0, 0.05f);
				}
				
				// actualWheelAngle is the car's heading in degrees, built up from wheelAngle: at
				// the 0.8 limit it turns 60 degrees per second.
				GameManager.instance.actualWheelAngle += 75 * GameManager.instance.wheelAngle * Time.deltaTime;
				break;
			
			case GameManager.CarStatus.Assest:
                // Assest is entered after a hit on a collider named default. The car gains 0.2
                // speed per second under throttle and loses 0.1 per second without it, the slide
                // is cleared and AutoPilot sets the heading.
                if(Input.GetKey(KeyCode.UpArrow) || Input.touchCount == 1 || Input.GetAxis("Joystick Y") > 0.1f)
				{	// increase the speed little by little
					if(GameManager.instance.actualSpeed < maxSpeed && !inMidAir)
					{
						GameManager.instance.actualSpeed += Time.deltaTime / 5f;
					}
				}
				else
				{	// decrease the speed little by little
					if(GameManager.instance.actualSpeed > 0 && !inMidAir)
					{
						GameManager.instance.actualSpeed -= Time.deltaTime / 10f;
					}
				}
				
				GameManager.instance.actualSlideAngle = 0;
				
				AutoPilot();
				
				GameManager.instance.assestTimer += Time.deltaTime;
				
				// After more than one second, the wheel is straightened and control returns to
				// Drive.
				if(GameManager.instance.assestTimer > 1)
				{
					GameManager.instance.wheelAngle = 0;
					GameManager.instance.carStatus = GameManager.CarStatus.Drive;
				}
				break;
			
			case GameManager.CarStatus.AutoPilot:
				// Holds full speed and pulls the car toward the track centre each frame; no case
				// in this switch leaves AutoPilot.
				GameManager.instance.actualSpeed = maxSpeed;
				
				MoveToCheckpoint();
				break;
			
			case GameManager.CarStatus.Finish:
				// Removing this component stops Update and LateUpdate from running again.
				engineLoopSound.GetComponent<AudioSource>().Stop();
				Destroy(this);
				break;
		}
		
		// A fall below y -40 sends the car back through the CarCheck of the next track piece (track
		// objects are named from 0). The last piece holds CarCheckFinish instead, so a fall on the way
		// to it ends the race.
		if(transform.position.y < -40)
		{
			CarCheck checkpoint = GameObject.Find("Track" + (GameManager.instance.actualTrackPos + 1)).transform.FindChild("CarCheck").gameObject.GetComponent<CarCheck>();
			if(checkpoint)
			{
				checkpoint.BackToCheckpoint();
			}
			else
			{
				GameManager.instance.YouWin();
			}
		}
		
		// -- PARTE DI CODICE CHE RENDE LE AUTO PIU' AGILI O PIU' PESANTI --
		if(GameManager.instance.carStatus == GameManager.CarStatus.Drive)
		{
			// Only Drive adds wind drift. Moving forward*60*speed per second, speed 0.08 covers
			// 4.8 units per second; in the air the car always moves at that fixed 0.08, whatever
			// actualSpeed is.
			if(!inMidAir)
			{
				tempPos = transform.forward * 60 * GameManager.instance.actualSpeed * Time.deltaTime + windDrift;
			}
			else
			{
				tempPos = transform.forward * 60 * 0.08f * Time.deltaTime + windDrift;
			}
		}
		else
		{
            if(!inMidAir)
            {
                tempPos = transform.forward * 60 * GameManager.instance.actualSpeed * Time.deltaTime;
            }
            else
            {
                tempPos = transform.forward * 60 * 0.08f * Time.deltaTime;
            }
		}
		//-- FINE PARTE --
				
		tempRot = new Vector3(0, GameManager.instance.actualWheelAngle, 0);
		
		// Only heading goes into tempRot; LateUpdate builds the pitch from the distance to the
		// ground.
		if(!inMidAir)
		{
			timeSinceJump = 0;
			// Engine pitch follows RPM, so 150 RPM gives a pitch of 4.
			engineLoopSound.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualRPM / 50;
		}
		else
		{
			timeSinceJump += (Time.deltaTime * GameManager.instance.midAirMultiplier);
			engineLoopSound.GetComponent<AudioSource>().pitch = Mathf.Lerp(engineLoopSound.GetComponent<AudioSource>().pitch, 5f, 0.1f);
			// In the air, pitch swings around the RPM pitch along a sine of timeSinceJump, with
			// amplitude 5 minus half of midAirMultiplier.
			engineLoopSound.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualRPM / 50 + Mathf.Sin(timeSinceJump) * (5f - GameManager.instance.midAirMultiplier / 2);
		}
		
		if(GameManager.instance.carStatus == GameManager.CarStatus.Drive)
		{
			// Skid volume follows the size of wheelAngle and is heard only in Drive.
			skidSound.GetComponent<AudioSource>().volume = Mathf.Abs(GameManager.instance.wheelAngle * 1) * GameManager.audioMultiplier;
		}
		else
		{
			skidSound.GetComponent<AudioSource>().volume = 0;
		}
		
		if(!inMidAir)
		{
            if(asphaltSound)
            {
                // Volume eases 10% of the way per frame toward speed*4.5, so at speed 0.08 it
                // settles at 0.36 times audioMultiplier.
                asphaltSound.GetComponent<AudioSource>().volume = Mathf.Lerp(asphaltSound.GetComponent<AudioSource>().volume, GameManager.instance.actualSpeed * 4.5f * GameManager.audioMultiplier, 0.1f);
                asphaltSound.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualSpeed;
            }
            
            if(dirtSound)
            {
                dirtSound.GetComponent<AudioSource>().volume = GameManager.instance.actualSpeed * 15 * GameManager.audioMultiplier;
                dirtSound.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualSpeed * 2;
            }
			
			if(engineLoopSound)
            {
                engineLoopSound.GetComponent<AudioSource>().volume = Mathf.Lerp(engineLoopSound.GetComponent<AudioSource>().volume, 0.4f * GameManager.audioMultiplier, 0.1f);
            }
			
			if(dirtSoundMud)
			{
				dirtSoundMud.GetComponent<AudioSource>().volume = GameManager.instance.actualSpeed * 15 * (GameManager.audioMultiplier / 2);
				dirtSoundMud.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualSpeed * 2;
			}
            
            if(windSound)
            {
                windSound.GetComponent<AudioSource>().volume = (0.1f + GameManager.instance.actualSpeed * 10) * GameManager.audioMultiplier;
                windSound.GetComponent<AudioSource>().pitch = 1f + GameManager.instance.actualSpeed * 2;
            }
		}
		else
		{
            // In the air the ground sounds are silenced and the engine swells toward 1.2.
            asphaltSound.GetComponent<AudioSource>().volume = 0;
            dirtSound.GetComponent<AudioSource>().volume = 0;
            engineLoopSound.GetComponent<AudioSource>().volume = Mathf.Lerp(engineLoopSound.GetComponent<AudioSource>().volume, 1.2f * GameManager.audioMultiplier, 0.1f);
            
            if(dirtSoundMud)
            {
                dirtSoundMud.GetComponent<AudioSource>().volume = 0;
            }
		}
		
		// carHasMud is set by mud hits in OnTriggerEnter; while it holds, manueverabilityTemp is
		// -2 and the mud sound object is active.
		if(GameManager.instance.carHasMud)
		{
			CarManager.instance.manueverabilityTemp = -2;
			dirtSoundMud.SetActive(true);
		}
		else
		{
			CarManager.instance.manueverabilityTemp = 0;
			dirtSoundMud.SetActive(false);
		}
		
		// Pans the engine toward the side with more room: left 2 and right 0.5 give (2-0.5)/3 =
		// 0.5.
		engineLoopSound.GetComponent<AudioSource>().panStereo = (GameManager.instance.carDistanceLeft - GameManager.instance.carDistanceRight) / 3;
	}
	
	/// <summary>
	/// Runs after every Update, so it applies the tempPos and tempRot computed this frame.
	/// </summary>
	private void LateUpdate()
	{
		//used to attach the car to the ground
        if(Physics.Raycast(transform.position, -Vector3.up, out rayHitMiddle, 100))
        {
			// If the 100-unit ray hits nothing, distanceMiddle keeps its value from the last hit.
			distanceMiddle = rayHitMiddle.distance;
		}

        // The vertical step is 0.1 minus the ground distance, so the car rests 0.1 above the hit
        // point; ground 0.6 below moves it down 0.5.
        transform.position += new Vector3(tempPos.x, -distanceMiddle + 0.1f, tempPos.z);
        // Pitch is (distance-0.1)*360 degrees: 0 when resting at 0.1, and a 0.2 gap tilts the car
        // 36 degrees.
        transform.localRotation = Quaternion.Euler((distanceMiddle - 0.1f) * 360, tempRot.y, tempRot.z);

        if(!GameManager.instance.followCarRot && GameManager.instance.carStatus == GameManager.CarStatus.Drive)
		{
            // In slide mode the car moves sideways in its own space by 75*actualSlideAngle per
            // second.
            transform.Translate(Vector3.right * 75 * GameManager.instance.actualSlideAngle * Time.deltaTime);
		}
        
        //rotate frontal wheels forward direction and backwards
        frontalLeftWheel.transform.localRotation = Quaternion.Euler(new Vector3(0, GameManager.instance.wheelAngle * 30, 0));
        // At the 0.8 limit the front wheels turn 24 degrees.
        frontalRightWheel.transform.localRotation = Quaternion.Euler(new Vector3(0, GameManager.instance.wheelAngle * 30, 0));
        // Wheels spin by speed*1000 degrees per frame, so speed 0.08 gives 80 degrees per frame.
        frontalLeft.transform.Rotate(Vector3.right * (GameManager.instance.actualSpeed * 1000));
        frontalRight.transform.Rotate(Vector3.right * (GameManager.instance.actualSpeed * 1000));
        backLeft.transform.Rotate(Vector3.right * (GameManager.instance.actualSpeed * 1000));
        backRight.transform.Rotate(Vector3.right * (GameManager.instance.actualSpeed * 1000));
	}
	
    /// <summary>
    /// Each hit adds 10 damage while damage is below 90, so from 0 the ninth hit reaches 90. After
    /// that, the next non-mud trigger explodes the car in any state. Hole and mud are told apart by
    /// collider name, and everything else is treated as a rock.
    /// </summary>
    private void OnTriggerEnter(Collider theCollider)
	{
		if(!GameManager.instance.isImmune)
		{
			if(GameManager.instance.damageAmount < 90)
			{
				if(GameManager.instance.carStatus == GameManager.CarStatus.Drive)
				{
                    if(theCollider.name == "StraightHoleCollider")
					{	// if the car hits a hole
                        AudioManager.instance.SEffect(AudioManager.Sfx.Hole, 0, GameManager.instance.actualRPM/100 * 2);
						GameManager.instance.damageAmount += 10;
						GameManager.instance.curvesWithoutIncidents = 0;
						GameManager.instance.holeIncident = true;
						AudioManager.instance.LaunchCarDamage();
					}
                    else if(theCollider.name == "StraightMudCollider")
					{	// if the car hits mud
                        AudioManager.instance.SEffect(AudioManager.Sfx.Mud, 0, GameManager.instance.actualRPM/100 * 2);
						GameManager.instance.carHasMud = true;
						GameManager.instance.carMudTimer = 0;
					}
					else
					{	// else the car can only be a rock
						// The crash sound is panned to 1 when the right distance is smaller than
						// the left, and to -1 otherwise.
						if(GameManager.instance.carDistanceRight - GameManager.instance.carDistanceLeft < 0)
						{
                            AudioManager.instance.SEffect(AudioManager.Sfx.CarCrash, 1, GameManager.instance.actualRPM / 50);
						}
						else
						{
                            AudioManager.instance.SEffect(AudioManager.Sfx.CarCrash, -1, GameManager.instance.actualRPM / 50);
						}
						GameManager.instance.damageAmount += 10;
						GameManager.instance.curvesWithoutIncidents = 0;
						AudioManager.instance.LaunchCarDamage();
					}
					
					// Every non-mud hit hands control to a recovery state: a collider named
					// default leads to Assest, and any other to AutoPilot.
					if(theCollider.name != "StraightMudCollider")
					{
                        if(theCollider.name == "default")
                        {
                            GameManager.instance.carStatus = GameManager.CarStatus.Assest;
                        }
                        else
                        {
                            GameManager.instance.carStatus = GameManager.CarStatus.AutoPilot;
                        }
					}
				}
			}
			else
			{
				if(theCollider.name != "StraightMudCollider")
				{
					CarExplosion();
				}
			}
		}
	}
	
	private void AutoPilot()
	{	// helps the player running back on track while it's off-road by steering it towards the direction of the following
		// Right 3 and left 1 add (3-1)*30 = 60 degrees to the heading. Past the first piece, the
		// heading is the previous piece's roadActualDegree plus 180.
		float centringAngle = (GameManager.instance.carDistanceRight - GameManager.instance.carDistanceLeft) * 30;
		
		if(GameManager.instance.actualTrackPos > 0)
		{
			GameManager.instance.actualWheelAngle = GameManager.instance.roadActualDegree[GameManager.instance.actualTrackPos - 1] + 180 + centringAngle;
		}
		else
		{
			GameManager.instance.actualWheelAngle = 0 + centringAngle;
		}
	}
	
	private void MoveToCheckpoint()
	{	// moves the car back to the previous checkpoint and slowly steers the car towards the forward direction while it's off-road
        if(GameManager.instance.actualTrackPos > 0)
		{
			// Uses the current piece's degree, while AutoPilot uses the previous piece's.
			GameManager.instance.actualWheelAngle = GameManager.instance.roadActualDegree[GameManager.instance.actualTrackPos] + 180;
		}
		else
		{
			GameManager.instance.actualWheelAngle = 0;
		}
		
		Vector3 tempCenter = new Vector3(GameManager.instance.centerOfActualTrack.x, 0.1f, GameManager.instance.centerOfActualTrack.z);
		// Moves 0.001 per frame toward the track centre at height 0.1; LateUpdate then re-snaps
		// the car to the ground.
		transform.position = Vector3.MoveTowards(transform.position, tempCenter, 0.001f);
	}
	
	private void ShiftGears()
	{	// simple gear shift
		// At most one gear up and one gear down per call. In gear 1, RPM above 80 halves RPM and
		// moves to gear 2; with no throttle, gear 2 below 80 RPM drops back to gear 1.
		if(GameManager.instance.actualRPM > maxEngineRPM[GameManager.instance.actualGear] && GameManager.instance.actualGear < maxEngineRPM.Length - 1)
		{
			if(!inMidAir)
			{
                AudioManager.instance.SEffect(AudioManager.Sfx.GearChange, 0, 0.35f);
			}
			GameManager.instance.actualRPM /= 2;
			GameManager.instance.actualGear++;
		}
		
        if(GameManager.instance.actualGear > 0 && !Input.GetKey(KeyCode.UpArrow) && Input.touchCount == 0 && Input.GetAxis("Joystick Y") < 0.1f &&
           GameManager.instance.actualRPM < maxEngineRPM[GameManager.instance.actualGear - 1]  && GameManager.instance.actualGear > 0)
		{
			GameManager.instance.actualGear--;
		}
	}
	
	private void CarExplosion()
	{	// when the car has taken too much damage, it explodes and stops the game
		// The state ends as Finish, so the next Update stops the engine loop and removes this
		// component.
		GameManager.instance.carStatus = GameManager.CarStatus.Explosion;
		AudioManager.instance.SEffect(AudioManager.Sfx.CarExplosion, 0, 0.5f);
		GameObject.Find("GameOverMusic").GetComponent<AudioSource>().Play();
		AudioManager.instance.LaunchGameOver();
		GameManager.instance.isRaceStarted = false;
		GameManager.instance.carStatus = GameManager.CarStatus.Finish;
		
		if(jingleSound1)
		{
			jingleSound1.GetComponent<AudioSource>().mute = true;
		}
		if(jingleSound2)
		{
			jingleSound2.GetComponent<AudioSource>().mute = true;
		}
		
		// Removes the crowd, ambient and music objects by name so they stop playing after game
		// over.
		Destroy(GameObject.Find("CheeringPeople(Clone)"));
		Destroy(GameObject.Find("AsphaltSound"));
		Destroy(GameObject.Find("WindSound"));
		Destroy(GameObject.Find("DirtSound"));
		Destroy(GameObject.Find("DirtSoundMud"));
		Destroy(GameObject.Find("BackgroundMusic"));
	}
	
  private void Awake()
	{	// make some useful references
        // All parts and sounds are looked up by scene object name, and the static instance is set
        // last.
        frontalLeftWheel = GameObject.Find("RuotaSx");
        frontalRightWheel = GameObject.Find("RuotaDx");
        frontalLeft = GameObject.Find("AnterioreSx");
        frontalRight = GameObject.Find("AnterioreDx");
        backLeft = GameObject.Find("PosterioreSx");
        backRight = GameObject.Find("PosterioreDx");

        skidSound = GameObject.Find("SkidSound");
		asphaltSound = GameObject.Find("AsphaltSound");
		dirtSound = GameObject.Find("DirtSound");
        dirtSoundMud = GameObject.Find("DirtSoundMud");
		windSound = GameObject.Find("WindSound");
		engineStartSound = GameObject.Find("EngineStart");
		engineLoopSound = GameObject.Find("EngineLoop");
		
		instance = this;	// singleton
 	}
}
