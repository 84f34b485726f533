/*
 * Drives an RV in Unity through a four-state machine and handles the clickable parts of its
 * interior. Update reads input, changes rvState and raycasts from the mouse to the horn, radio,
 * doors and driver seat. FixedUpdate applies motor and brake torque to the wheel colliders, copies
 * their poses onto the wheel meshes and turns the dashboard needles. The two loops share rvState,
 * justSatDown, rvSlowDown, avgRPM and the door flags. Coroutines animate the doors, horn, engine
 * start and camera look-at shots, and the public methods switch slowdown, lights and subtitles.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RVController : MonoBehaviour
{
    /// <summary>
    /// WaitingForInput creeps forward, DrivingRV and StoppedRV run the motor code, and GotUp holds
    /// the brakes while the player walks around.
    /// </summary>
    public enum RVState {WaitingForInput, DrivingRV, StoppedRV, GotUp}; 
    /// <summary>
    /// Feeds only the steering-handle animation; the wheel colliders never read it.
    /// </summary>
    private float currentVelocity = 0;
    private float speed;
    public Transform steeringHandle;
    public Transform door;
    public Transform doorCollider;
    /// <summary>
    /// Local Y angles that the door tweens rotate toward.
    /// </summary>
    public float doorOpenAngle;
    public float doorClosedAngle;
    public Transform doorKnobInside;
    public Transform doorKnobOutside;
    /// <summary>
    /// Layer mask shared by every mouse raycast here: main door, seat, radio, horn and bathroom
    /// door.
    /// </summary>
    public LayerMask doorMask;
    public bool isDoorOpen = false;
    /// <summary>
    /// True while a door coroutine runs; main-door, seat, radio-in-GotUp, horn and bathroom clicks
    /// are ignored meanwhile.
    /// </summary>
    private bool isDoorMoving = false;
    /// <summary>
    /// Wheel rpm above which forward throttle gives no torque in the normal (not slowed) regime.
    /// </summary>
    public float maxRPM = 300;
    

    /// <summary>
    /// Scale and ramp rates for currentVelocity, in units per second of fixed time.
    /// </summary>
    private float maxVelocity = 2f;
    private float maxReverseVelocity = 2f;
    private float accelerateValue = .1f;
    private float decelerateValue = .2f;

    public float handelingFactor = 3f;

    
	/// <summary>
	/// Front wheels get motor torque and steering; all four get brake torque.
	/// </summary>
	[SerializeField]
	private WheelCollider frontRight;

	[SerializeField]
	private WheelCollider frontLeft;

	[SerializeField]
	private WheelCollider backRight;

	[SerializeField]
	private WheelCollider backLeft;

	/// <summary>
	/// Visual wheel meshes that UpdateWheel snaps to their colliders each physics step.
	/// </summary>
	[SerializeField]
	private Transform frontRightTransform;

	[SerializeField]
	private Transform frontLeftTransform;

	[SerializeField]
	private Transform backRightTransform;

	[SerializeField]
	private Transform backLeftTransform;
	/// <summary>
	/// Motor torque last given to the two front wheels.
	/// </summary>
	public float currentAcceleration;
	/// <summary>
	/// Torque at full throttle; HandleMotor multiplies it by the vertical input.
	/// </summary>
	public float acceleration = 500f;
	/// <summary>
	/// Brake torque last given to all four wheels.
	/// </summary>
	public float currentBreakForce;
    public float breakingForce = 300f;
	/// <summary>
	/// maxTurnAngle times horizontal input, in degrees.
	/// </summary>
	public float currentTurnAngle;
	public float maxTurnAngle = 15f;

    
	public Transform needleRpm;
	public Transform needleSpeed;
	public Transform needleFuel;
	
	/// <summary>
	/// Z angles for each needle at zero and at full scale.
	/// </summary>
	public float rpmMinAngle;
	public float rpmMaxAngle;
	public float speedMinAngle;
	public float speedMaxAngle;
	public float fuelMinAngle;
	public float fuelMaxAngle;

	/// <summary>
	/// Replaced in Start by the Rigidbody on this object.
	/// </summary>
	public new Rigidbody rigidbody;

    /// <summary>
    /// Chooses the ambience level in Update and when CloseDoor finishes.
    /// </summary>
    public bool playerInsideRV = true;
	public GameObject driverSeatCollider;
	public GameObject hornCollider;
	public AudioSource HornAudioSource;
	public AudioSource doorAudioSource;
	public AudioClip doorClose;
	public AudioClip doorOpen;
	public AudioSource rvIdleAudioSource;
	public AudioSource rvAccelerateAudioSource;
	public AudioSource rvStartAudioSource;
	public AudioSource rvEndAudioSource;
	/// <summary>
	/// Set when throttle starts the accelerate sound, cleared on reverse or release, so the sound
	/// and idle fade start once per press.
	/// </summary>
	public bool justPressedAcc = false;
	public MeshRenderer dashboard;
	public Material dashboardEmissive;
	public Material dashboardNonEmissive;
	public Material redEmissive;
	public Material redNonEmissive;
	/// <summary>
	/// While true, FixedUpdate skips all physics and only waits for forward input to play the
	/// engine-start sequence.
	/// </summary>
	public bool justSatDown = false;
	public bool isPlayingRev = false;

	public Radio radio;
	
	public GameObject headLight1;
	public GameObject headLight2;

	public GameObject breakLight1;
	public GameObject breakLight2;
	/// <summary>
	/// Y of the Rigidbody's centre of mass; a negative value lowers it and makes rollover harder.
	/// </summary>
	public float comShift = -0.9f;
	public MeshRenderer rvExternal;
	public Material rvExternalEmissive;
	public Material rvExternalNonEmissive;

	public bool isCloseToDestination = false;
	/// <summary>
	/// Switches HandleMotor to a regime that holds the average wheel rpm around 90 to 100.
	/// </summary>
	public bool rvSlowDown = false;

	/// <summary>
	/// Update tests whether the bag's position lies inside these bounds.
	/// </summary>
	public BoxCollider boundsCollider;
	public GameObject bag;
	public bool bagOutsideRV = false;

	/// <summary>
	/// Multiplier on Time.deltaTime for the look-at camera blends.
	/// </summary>
	private float lerpSpeed = 3f;

	public DrivingCam drivingCam;
	public FovZoom fov;
	public GameObject lookAtDiner;
	public GameObject lookAtTrailGate;
	public GameObject lookAtParking;
	

	
    /// <summary>
    /// Starts in WaitingForInput with 1000 torque on the front wheels so the RV rolls on its own;
    /// brake torque takes currentBreakForce as loaded, which is zero unless the inspector sets it.
    /// </summary>
    void Start()
	{
		justSatDown = false;
		rvIdleAudioSource.volume = .2f;
		rvState = RVState.WaitingForInput;

		currentAcceleration = 1000;
		frontRight.motorTorque = currentAcceleration;
		frontLeft.motorTorque = currentAcceleration;

		frontRight.brakeTorque = currentBreakForce;
		frontLeft.brakeTorque = currentBreakForce;
		backRight.brakeTorque = currentBreakForce;
		backLeft.brakeTorque = currentBreakForce;

		rigidbody = GetComponent<Rigidbody>();
		rigidbody.centerOfMass = new Vector3(0,comShift,0);

		// Marks the prompt as showing so the first throttle or reverse clears controlsText.
		getUpTextOn = true;
		// In "Trail End" the RV starts parked with the player standing: outside ambience, GotUp
		// state, idle sound stopped, and the return skips the inside setting.
		if(SceneManager.GetActiveScene().name == "Trail End")
		{
			GameManager.instance.audioMixer.SetFloat("Ambience", 0f);
			insideRvAmb = false;
			rvState = RVState.GotUp;
			rvIdleAudioSource.Stop();
			return;
		}
		else
		{
			// -10 on the "Ambience" mixer parameter is the inside level used throughout; 0 is
			// outside.
			GameManager.instance.audioMixer.SetFloat("Ambience", -10f);
			insideRvAmb = true;
		}
		
	}

	/// <summary>
	/// Local Z positions the bathroom door slides between.
	/// </summary>
	private float bathroomDoorClosedZ = -1.442f;
	private float bathroomDoorOpenZ = -1.073f;
	public Transform bathroomDoor;
	public AudioSource bathroomDoorAS;
	public AudioSource bathroomDoorJammedAS;
	public bool isBathroomDoorOpen = false;
	/// <summary>
	/// When true, opening the bathroom door only plays the jam sound and subtitle.
	/// </summary>
	public bool bathroomDoorJammed = false;

	public bool insideRvAmb = true;


    /// <summary>
    /// Checks run in priority order: the engine-start wait, then pause braking, then per-state
    /// physics. While justSatDown holds, needles and avgRPM are not updated.
    /// </summary>
    void FixedUpdate() {
		if(justSatDown && rvState != RVState.GotUp)
		{
			// isPlayingRev keeps this from starting a new RevCoroutine on every physics step while
			// the throttle is held.
			if(GameManager.instance.inputHandler.verticalInput > 0 && !isPlayingRev)
			{
				GameManager.instance.uIManager.controlsText.text = "";
				isPlayingRev = true;
				StartCoroutine(RevCoroutine());
			}
		}
		else if(GameManager.instance.isPaused)
		{
			// Paused: full brakes on all wheels; motor torque is left as it was.
			currentBreakForce = breakingForce;
			frontRight.brakeTorque = currentBreakForce;
			frontLeft.brakeTorque = currentBreakForce; 
			backRight.brakeTorque = currentBreakForce; 
			backLeft.brakeTorque = currentBreakForce; 
		}
		else
		{
			switch(rvState)
			{
				case RVState.WaitingForInput:
					// Idle creep holds wheel speed near 200 rpm: at 210 rpm torque drops to 0, and
					// once either wheel falls back to 200 or below it returns to 1000.
					if(frontLeft.rpm > 200 || frontRight.rpm > 200)
					{
						currentAcceleration = 0;
						frontRight.motorTorque = currentAcceleration;
						frontLeft.motorTorque = currentAcceleration; 
					}
					else
					{
						currentAcceleration = 1000;
						frontRight.motorTorque = currentAcceleration;
						frontLeft.motorTorque = currentAcceleration;
					}
					UpdateWheel(frontRight, frontRightTransform);
					UpdateWheel(frontLeft, frontLeftTransform);
					UpdateWheel(backRight, backRightTransform);
					UpdateWheel(backLeft, backLeftTransform);
					// Pins the steering animation scale at its maximum so driving starts from full
					// value.
					currentVelocity = maxVelocity;
				break;
				case RVState.DrivingRV:
				// Both states run the motor code; HandleMotor itself moves between them.
				case RVState.StoppedRV:	
					HandleMotor();
					HandleSteeringWheel();
				break;
				case RVState.GotUp:
					// Only brakes are set here; motor torque from the previous state remains.
					frontRight.brakeTorque = breakingForce;
					frontLeft.brakeTorque = breakingForce; 
					backRight.brakeTorque = breakingForce; 
					backLeft.brakeTorque = breakingForce; 
				break;
			}
			HandleNeedles();
			// Computed after HandleMotor, so HandleMotor reads the average from the previous step.
			avgRPM = (frontLeft.rpm + frontRight.rpm) / 2;
		}
    }

	
	/// <summary>
	/// Restores inside ambience when the player is back inside with the door shut, then handles
	/// state input and clicks, then updates the bag flag.
	/// </summary>
	void Update() 
	{
		Debug.Log("rvIdleAudioSource.isPlaying " + rvIdleAudioSource.isPlaying);
		// In "First Scene" inside ambience comes back only once the diner state is PlayerOutside.
		if(SceneManager.GetActiveScene().name == "First Scene")
		{
			if(GameManager.instance.dinerManager.dinerState == DinerManager.DinerState.PlayerOutside && !isDoorOpen && playerInsideRV && insideRvAmb == false)
			{
				GameManager.instance.audioMixer.SetFloat("Ambience", -10f);
				insideRvAmb = true;
			}
		}
		else if(!isDoorOpen && playerInsideRV && insideRvAmb == false)
		{
			GameManager.instance.audioMixer.SetFloat("Ambience", -10f);
			insideRvAmb = true;
		}


		// This return also skips the bag check below, so bagOutsideRV keeps its last value while
		// paused or ignoring controls.
		if(GameManager.instance.isPaused || ignoreControls)
			return;


		switch(rvState)
		{
			case RVState.WaitingForInput:
				// Any steering or throttle input starts driving and clears the prompt.
				if(GameManager.instance.inputHandler.horizontalInput != 0 || GameManager.instance.inputHandler.verticalInput != 0)
				{
					rvState = RVState.DrivingRV;
					GameManager.instance.uIManager.controlsText.text = "";
				}
				PlayHorn();
				PlayRadio();
				break;
			case RVState.DrivingRV:
				PlayHorn();
				PlayRadio();
				break;
			case RVState.StoppedRV:
				// inTransition stops a second fade from starting while one is already running.
				if(GameManager.instance.inputHandler.spaceInput && !GameManager.instance.uIManager.inTransition)
				{
					rvState = RVState.GotUp;
					StartCoroutine(GameManager.instance.uIManager.FadeToFPS());
					GameManager.instance.uIManager.controlsText.text = "";
					
				}
				PlayHorn();
				PlayRadio();
				break;
			case RVState.GotUp:
				Ray mouseRay = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
				RaycastHit hit;
				
				CheckBathroomDoor();
				

				// The ray reaches 20 units, but each target has its own reach: 2 for the door, 1.5
				// for the seat and radio.
				if(Physics.Raycast(mouseRay, out hit, 20f, doorMask))
				{
					if(GameManager.instance.inputHandler.mouseLeftClickDown && !isDoorMoving)
					{
						if(hit.collider.gameObject == doorCollider.gameObject && hit.distance < 2f)
						{
							if(!isDoorOpen)
								StartCoroutine(OpenDoor());
							else
								StartCoroutine(CloseDoor());
						}
						else if(hit.collider.gameObject == driverSeatCollider.gameObject && hit.distance < 1.5f)
						{
							// Sitting down is refused with a subtitle while the door is open
							// (Random.Range(0,2) picks 0 or 1, so one of two lines) or the bag is
							// outside.
							if(isDoorOpen)
							{
								if(Random.Range(0,2) == 0)
									GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","doorOpen1"), 5f);
								else	
									GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","doorOpen2"), 5f);
							}
							else
							{
								if(bagOutsideRV)
									GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","BagOutside"), 5f);
								else
									StartCoroutine(GameManager.instance.uIManager.FadeToDrive());
							}
						}
						else if(hit.collider.gameObject == radio.gameObject && hit.distance < 1.5f)
						{
							if(!radio.isStopped)
								radio.Stop();
							else
								radio.Play();
						}
					}
				}
				break;
		}

		// Re-evaluated every unpaused frame from the bag's world position.
		if(boundsCollider.bounds.Contains(bag.transform.position))
		{
			bagOutsideRV = false;
		}
		else
		{
			bagOutsideRV = true;
		}
    }


	/// <summary>
	/// Average of the two front wheel rpms, written at the end of FixedUpdate.
	/// </summary>
	public float avgRPM;
    /// <summary>
    /// Chooses motor and brake torque for forward, reverse or no input, in a normal or slowed
    /// regime, then writes them, the steer angle and the wheel poses to the colliders. Any input
    /// returns the state to DrivingRV.
    /// </summary>
    void HandleMotor()
	{
		if(!rvSlowDown)
		{
			if(GameManager.instance.inputHandler.verticalInput > 0)
			{
				// Torque cut above maxRPM: with the default 300, a wheel at 310 rpm gets 0 and one
				// at 250 gets acceleration times input.
				if(frontLeft.rpm > maxRPM || frontRight.rpm > maxRPM)
				{
					currentAcceleration = 0;
				}
				else
				{
					currentAcceleration = acceleration * GameManager.instance.inputHandler.verticalInput;
				}
				// Throttle while still rolling backward faster than 20 rpm also brakes.
				if(frontLeft.rpm < -20)
				{
					currentBreakForce = breakingForce; 
				}
				else
				{
					currentBreakForce = 0;
				}
				
				rvState = RVState.DrivingRV;
				
				if(getUpTextOn)
				{
					getUpTextOn = false;
					GameManager.instance.uIManager.controlsText.text = "";
				}

				// Plays the accelerate sound when the average rpm is under 150 or the idle volume
				// is under 0.8, and starts StartFade on the idle source, once per press.
				if(((frontLeft.rpm + frontRight.rpm)/2 < 150 || rvIdleAudioSource.volume < .8f) && !justPressedAcc)
				{
					rvAccelerateAudioSource.Play();
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, 1f, 0));
					justPressedAcc = true;
				}

			}
			else if(GameManager.instance.inputHandler.verticalInput < 0)
			{
				// Reverse torque stops once the average passes -200 rpm, and the brakes work while
				// the RV still rolls forward.
				if(avgRPM < -200)
				{
					currentAcceleration = 0;
				}
				else
				{
					currentAcceleration = acceleration * GameManager.instance.inputHandler.verticalInput;
				}
				if(avgRPM > 0)
				{
					currentBreakForce = breakingForce; 
				}
				else
				{
					currentBreakForce = 0;
				}
				
				rvState = RVState.DrivingRV;
				
				if(getUpTextOn)
				{
					getUpTextOn = false;
					GameManager.instance.uIManager.controlsText.text = "";
				}

				if(justPressedAcc)
				{
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, .2f, 0));
					justPressedAcc = false;
				}
			}
			else
			{
				// With no input the brakes hold, and once the average rpm is within ±10 the state
				// becomes StoppedRV with the GetUp prompt.
				currentBreakForce = breakingForce; 
				if(currentVelocity > 0)
				{
					currentVelocity -= decelerateValue * Time.fixedDeltaTime;
				}
				else if(currentVelocity < 0)
				{
					currentVelocity += accelerateValue * Time.fixedDeltaTime;
				}
				
				if((frontLeft.rpm + frontRight.rpm)/2 < 10 && (frontLeft.rpm + frontRight.rpm)/2 > -10 )
				{
					rvState = RVState.StoppedRV;
					GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls","GetUp");
					getUpTextOn = true;
				}

				if(justPressedAcc)
				{
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, .2f, 0));
					justPressedAcc = false;
				}
			}
		}
		else
		{
			// Slowed regime: above 100 rpm average it brakes, between 90 and 100 it coasts,
			// otherwise it drives; exactly 90 or exactly 100 falls to the drive branch.
			if(GameManager.instance.inputHandler.verticalInput > 0)
			{
				if(avgRPM > 100)
				{
					currentBreakForce = breakingForce;
					currentAcceleration = 0; 
				}
				else if(avgRPM > 90 && avgRPM < 100)
				{
					currentAcceleration = 0;
					currentBreakForce = 0;
				}
				else
				{
					currentAcceleration = acceleration * GameManager.instance.inputHandler.verticalInput;
					currentBreakForce = 0; 
				}
				
				rvState = RVState.DrivingRV;

				if(getUpTextOn)
				{
					getUpTextOn = false;
					GameManager.instance.uIManager.controlsText.text = "";
				}


				// Also requires the accelerate sound to be silent before it starts again, and
				// passes 0.6 rather than 1 to StartFade.
				if(((frontLeft.rpm + frontRight.rpm)/2 < 150 ) && !rvAccelerateAudioSource.isPlaying && !justPressedAcc)
				{
					rvAccelerateAudioSource.Play();
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, .6f, 0));
					justPressedAcc = true;
				}

			}
			else if(GameManager.instance.inputHandler.verticalInput < 0)
			{
				// Reverse here limits each wheel to -200 rpm and brakes only when the front-left
				// wheel exceeds 20 rpm.
				if(frontLeft.rpm < -200 || frontRight.rpm < -200)
				{
					currentAcceleration = 0;
				}
				else
				{
					currentAcceleration = acceleration * GameManager.instance.inputHandler.verticalInput;
				}
				if(frontLeft.rpm > 20)
				{
					currentBreakForce = breakingForce; 
				}
				else
				{
					currentBreakForce = 0;
				}
				
				rvState = RVState.DrivingRV;
				
				if(getUpTextOn)
				{
					getUpTextOn = false;
					GameManager.instance.uIManager.controlsText.text = "";
				}

				if(justPressedAcc)
				{
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, .2f, 0));
					justPressedAcc = false;
				}
			}
			else
			{
				currentBreakForce = breakingForce; 
				if(currentVelocity > 0)
				{
					currentVelocity -= decelerateValue * Time.fixedDeltaTime;
				}
				else if(currentVelocity < 0)
				{
					currentVelocity += accelerateValue * Time.fixedDeltaTime;
				}
				
				if((frontLeft.rpm + frontRight.rpm)/2 < 10 && (frontLeft.rpm + frontRight.rpm)/2 > -10 )
				{
					rvState = RVState.StoppedRV;
					GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls","GetUp");
					getUpTextOn = true;
				}


				if(justPressedAcc)
				{
					StartCoroutine(FadeAudioSource.StartFade(rvIdleAudioSource, 1f, .2f, 0));
					justPressedAcc = false;
				}
			}
		}

		

		// Torque goes only to the front wheels, which makes the RV front-wheel drive; brakes act
		// on all four.
		frontRight.motorTorque = currentAcceleration;
		frontLeft.motorTorque = currentAcceleration;
		
		frontRight.brakeTorque = currentBreakForce;
		frontLeft.brakeTorque = currentBreakForce; 
		backRight.brakeTorque = currentBreakForce; 
		backLeft.brakeTorque = currentBreakForce; 

		// For example, horizontal input -0.5 with maxTurnAngle 15 steers both front wheels to -7.5
		// degrees.
		currentTurnAngle = maxTurnAngle * (GameManager.instance.inputHandler.horizontalInput);
		
		frontRight.steerAngle = currentTurnAngle;
		frontLeft.steerAngle = currentTurnAngle;
        
		UpdateWheel(frontRight, frontRightTransform);
		UpdateWheel(frontLeft, frontLeftTransform);
		UpdateWheel(backRight, backRightTransform);
		UpdateWheel(backLeft, backLeftTransform);
	}

	/// <summary>
	/// GetWorldPose includes suspension travel and spin, so the mesh follows the simulated wheel.
	/// </summary>
	void UpdateWheel(WheelCollider col, Transform trans)
	{
		Vector3 position;
		Quaternion rotation;

		col.GetWorldPose( out position, out rotation);

		trans.position = position;
		trans.rotation = rotation;

    }


    /// <summary>
    /// Ramps currentVelocity by input and turns the steering handle with it. At full throttle it
    /// rises 0.1 per second toward 2 (20 seconds), in reverse it falls 0.4 per second to -2, and
    /// with no input it eases toward 0.
    /// </summary>
    void HandleSteeringWheel()
	{
		
		if(GameManager.instance.inputHandler.verticalInput > 0)
		{
			if(currentVelocity < maxVelocity * GameManager.instance.inputHandler.verticalInput)
			{
				currentVelocity += accelerateValue * Time.fixedDeltaTime;
			}
			else
			{
				// At the cap the value is reset to the cap and nudged one step below, so it hovers
				// just under it.
				currentVelocity = maxVelocity * GameManager.instance.inputHandler.verticalInput;
				currentVelocity -= accelerateValue * Time.fixedDeltaTime;
			}
		}
		else if(GameManager.instance.inputHandler.verticalInput < 0)
		{	
			if(currentVelocity > maxReverseVelocity * -1)
			{
				currentVelocity -= decelerateValue * 2f * Time.fixedDeltaTime;
			}
		}
		else
		{
			if(currentVelocity > 0)
			{
				currentVelocity -= decelerateValue * Time.fixedDeltaTime;
			}
			else if(currentVelocity < 0)
			{
				currentVelocity += accelerateValue * Time.fixedDeltaTime;
			}
		}

		// With full right input and velocity 2, side is 6 and the handle's Z target is -18
		// degrees; the X angle is fixed and Y is kept.
		float side = GameManager.instance.inputHandler.horizontalInput * Mathf.Abs(currentVelocity) * 3f;
		
		Quaternion targetRotation = Quaternion.Euler(60.272f, steeringHandle.localEulerAngles.y, side * -3f);

		steeringHandle.localRotation = Quaternion.Lerp(steeringHandle.localRotation, targetRotation, 6f * Time.fixedDeltaTime);
	}

	/// <summary>
	/// Each needle eases toward its target with factor 2 times the fixed timestep.
	/// </summary>
	void HandleNeedles()
	{
		// The sum over 400 equals the average over 200, so an average of 200 rpm reaches full
		// scale; Mathf.Lerp clamps t, which keeps reverse rpm at the minimum angle.
		float rpmAngle = Mathf.Lerp(rpmMinAngle, rpmMaxAngle, (frontRight.rpm + frontLeft.rpm)/400);
		Quaternion targetRotRpm = Quaternion.Euler(needleRpm.rotation.eulerAngles.x, needleRpm.rotation.eulerAngles.y, rpmAngle);
		needleRpm.rotation = Quaternion.Lerp(needleRpm.rotation, targetRotRpm, 2 * Time.fixedDeltaTime);

		// Full scale is a velocity magnitude of 13 world units per second.
		float speedAngle = Mathf.Lerp(speedMinAngle, speedMaxAngle, rigidbody.velocity.magnitude/13);
		Quaternion targetRotSpeed = Quaternion.Euler(needleSpeed.rotation.eulerAngles.x, needleSpeed.rotation.eulerAngles.y, speedAngle);
		needleSpeed.rotation = Quaternion.Lerp(needleSpeed.rotation, targetRotSpeed, 2 * Time.fixedDeltaTime);
	}

	/// <summary>
	/// Knobs turn 30 degrees for 0.5 seconds, the door swings in 0.25 seconds in "Trail End" and in
	/// 1 second elsewhere, and the knobs return after a 0.5 second delay. Outside ambience applies
	/// at once, while the open flags change only after the 1 second wait.
	/// </summary>
	public IEnumerator OpenDoor()
	{
		isDoorClosedForTrailEnd = false;
		doorAudioSource.clip = doorOpen;
		doorAudioSource.Play();
		isDoorMoving = true;
		
		doorKnobInside.DOLocalRotate(new Vector3(30f,0f,0f), .5f).SetEase(Ease.InOutCubic); 
		doorKnobOutside.DOLocalRotate(new Vector3(30f,0,0f), .5f).SetEase(Ease.InOutCubic); 

		if(SceneManager.GetActiveScene().name == "Trail End")
		{
			door.DOLocalRotate(new Vector3(0f,doorOpenAngle,0f), .25f).SetEase(Ease.InOutCubic);
		}
		else
		{
			door.DOLocalRotate(new Vector3(0f,doorOpenAngle,0f), 1f).SetEase(Ease.InOutCubic); 
		}
		
		doorKnobInside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);
		doorKnobOutside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);

		GameManager.instance.audioMixer.SetFloat("Ambience", 0f);
		

		yield return new WaitForSeconds(1f);

		isDoorMoving = false;
		isDoorOpen = true;
		insideRvAmb = false;
	}

	/// <summary>
	/// Set true when CloseDoor starts and false when OpenDoor starts.
	/// </summary>
	public bool isDoorClosedForTrailEnd = false;
	/// <summary>
	/// The closing sound waits 0.3 seconds; 0.75 seconds later the ambience is set from
	/// playerInsideRV, and the door is then marked closed and still.
	/// </summary>
	public IEnumerator CloseDoor()
	{
		isDoorClosedForTrailEnd = true;
		isDoorMoving = true;

		doorKnobInside.DOLocalRotate(new Vector3(30f,0f,0f), .5f).SetEase(Ease.InOutCubic); 
		doorKnobOutside.DOLocalRotate(new Vector3(30f,0,0f), .5f).SetEase(Ease.InOutCubic); 

		if(SceneManager.GetActiveScene().name == "Trail End")
		{
			door.DOLocalRotate(new Vector3(0f,doorClosedAngle,0f), .25f).SetEase(Ease.InCubic);
		}
		else
		{
			door.DOLocalRotate(new Vector3(0f,doorClosedAngle,0f), 1f).SetEase(Ease.InCubic); 
		}
		
		
		doorKnobInside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);
		doorKnobOutside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);

		

		yield return new WaitForSeconds(.3f);

		doorAudioSource.clip = doorClose;
		doorAudioSource.Play();

		yield return new WaitForSeconds(.75f);

		if(playerInsideRV)
		{
			GameManager.instance.audioMixer.SetFloat("Ambience", -10f);
			insideRvAmb = true;
		}
		else
		{
			GameManager.instance.audioMixer.SetFloat("Ambience", 0f);
			insideRvAmb = false;
		}
		
		isDoorMoving = false;
		isDoorOpen = false;
	}


	/// <summary>
	/// Same animation as OpenDoor with the 1 second swing, but it leaves ambience, insideRvAmb and
	/// isDoorClosedForTrailEnd untouched.
	/// </summary>
	public IEnumerator OpenDoorBadGuy()
	{
		doorAudioSource.clip = doorOpen;
		doorAudioSource.Play();
		isDoorMoving = true;
		

		doorKnobInside.DOLocalRotate(new Vector3(30f,0f,0f), .5f).SetEase(Ease.InOutCubic); 
		doorKnobOutside.DOLocalRotate(new Vector3(30f,0,0f), .5f).SetEase(Ease.InOutCubic); 
		
			door.DOLocalRotate(new Vector3(0f,doorOpenAngle,0f), 1f).SetEase(Ease.InOutCubic); 
		
		doorKnobInside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);
		doorKnobOutside.DOLocalRotate(new Vector3(0f,0f,0f), .3f).SetEase(Ease.InOutCubic).SetDelay(.5f);

	

		yield return new WaitForSeconds(1f);

		isDoorMoving = false;
		isDoorOpen = true;
	}

	/// <summary>
	/// Returns while the horn still sounds so a click cannot restart it; the horn has no distance
	/// limit, unlike the seat and radio.
	/// </summary>
	public void PlayHorn()
	{
		if(HornAudioSource.isPlaying)
			return;

		Ray mouseRay = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
		RaycastHit hit;

		
		
		if(Physics.Raycast(mouseRay, out hit, 20f, doorMask))
		{
			if(GameManager.instance.inputHandler.mouseLeftClickDown && !isDoorMoving)
			{
				if(hit.collider.gameObject == hornCollider.gameObject)
				{
					StartCoroutine(PlayingHorn());
				}
			}
		}
	}

	/// <summary>
	/// Toggles the radio on a click within 1.5 units; unlike the horn, it does not wait for
	/// isDoorMoving.
	/// </summary>
	public void PlayRadio()
	{
		Ray mouseRay = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
		RaycastHit hit;
		if(GameManager.instance.inputHandler.mouseLeftClickDown)
		{
			if(Physics.Raycast(mouseRay, out hit, 20f, doorMask))
			{
				if(hit.collider.gameObject == radio.gameObject && hit.distance < 1.5f)
				{
					if(!radio.isStopped)
						radio.Stop();
					else
						radio.Play();
				}
			}
		}
	}

	/// <summary>
	/// Toggles the bathroom door on a click at any raycast distance, except while the main door
	/// moves.
	/// </summary>
	public void CheckBathroomDoor()
	{
		Ray mouseRay = Camera.main.ScreenPointToRay(GameManager.instance.inputHandler.mousePosition);
		RaycastHit hit;

		if(Physics.Raycast(mouseRay, out hit, 20f, doorMask))
		{
			if(GameManager.instance.inputHandler.mouseLeftClickDown && !isDoorMoving)
			{
				if(hit.collider.gameObject == bathroomDoor.gameObject)
				{
					if(isBathroomDoorOpen)
					{
						CloseBathroomDoor();
					}
					else
					{
						OpenBathroomDoor();
					}
				}
			}
		}
	}

	/// <summary>
	/// The horn always plays at least 0.35 seconds, then keeps going each frame while the button is
	/// held, until the clip ends.
	/// </summary>
	private IEnumerator PlayingHorn()
	{
		HornAudioSource.Play();

		yield return new WaitForSeconds(.35f);
		bool canExit = false;
		while(!canExit)
		{
			if(!GameManager.instance.inputHandler.mouseLeftClick)
			{
				canExit = true;
			}
			if(!HornAudioSource.isPlaying)
			{
				canExit = true;
			}
			yield return null;
		}

		HornAudioSource.Stop();
	}

	/// <summary>
	/// Shows an unlit dashboard and needles for 1 second under the start sound, then lights them.
	/// Clearing justSatDown hands FixedUpdate back to normal physics.
	/// </summary>
	private IEnumerator RevCoroutine()
	{
		rvStartAudioSource.Play();
		dashboard.material = dashboardNonEmissive;
		needleFuel.GetComponent<MeshRenderer>().material = redNonEmissive;
		needleRpm.GetComponent<MeshRenderer>().material = redNonEmissive;
		needleSpeed.GetComponent<MeshRenderer>().material = redNonEmissive;
		yield return new WaitForSeconds(1f);
		dashboard.material = dashboardEmissive;
		needleFuel.GetComponent<MeshRenderer>().material = redEmissive;
		needleRpm.GetComponent<MeshRenderer>().material = redEmissive;
		needleSpeed.GetComponent<MeshRenderer>().material = redEmissive;
		justSatDown = false;
		isPlayingRev = false;
	}

	/// <summary>
	/// Switches off the head and brake light objects and puts the body back on its unlit material.
	/// </summary>
	public void TurnOffLights()
	{
		headLight1.SetActive(false);
		headLight2.SetActive(false);

		breakLight1.SetActive(false);
		breakLight2.SetActive(false);
		
		rvExternal.material = rvExternalNonEmissive;
	}
	public void TurnOnLights()
	{
		headLight1.SetActive(true);
		headLight2.SetActive(true);

		breakLight1.SetActive(true);
		breakLight2.SetActive(true);
		
		rvExternal.material = rvExternalEmissive;
	}

	/// <summary>
	/// Turns slowdown on unless a diner manager exists and reports the diner done; with no diner
	/// manager it always turns on.
	/// </summary>
	public void DecreaseMaxRPM()
	{
		if(GameManager.instance.dinerManager != null)
		{
			if(!GameManager.instance.dinerManager.dinerDone)
			{
				rvSlowDown = true;
			}
		}
		else
		{
			rvSlowDown = true;
		}
	}
	/// <summary>
	/// Returns HandleMotor to the normal regime.
	/// </summary>
	public void ResetMaxRPM()
	{
		rvSlowDown = false;
	}

	/// <summary>
	/// Nothing happens when there is no diner manager or the diner is done.
	/// </summary>
	public void MissedDiner()
	{
		if(GameManager.instance.dinerManager != null)
		{
			if(!GameManager.instance.dinerManager.dinerDone)
			{
				StartCoroutine(_MissedDiner());
			}
		}
	}
	/// <summary>
	/// After 20 seconds it shows a second line, but only if slowdown is still on.
	/// </summary>
	public IEnumerator _MissedDiner()
	{
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","MissedDiner"));
		yield return new WaitForSeconds(20);
		if(rvSlowDown)
		{
			GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","GrabFood"));
		}
	}
	public void MissedTrail()
	{
		StartCoroutine(_MissedTrail());
	}
	/// <summary>
	/// Same timing as _MissedDiner, run whatever the diner state.
	/// </summary>
	public IEnumerator _MissedTrail()
	{
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","MissedTrail"));
		yield return new WaitForSeconds(20);
		if(rvSlowDown)
		{
			GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","DriveBack"));
		}
	}

	/// <summary>
	/// Fades to "Trail Start" only when the diner is done.
	/// </summary>
	public void FadeOutIfDinerComplete()
	{
		if(GameManager.instance.dinerManager.dinerDone)
		{
			GameManager.instance.uIManager.FadeOut("Trail Start");
		}
	}
	public void LookAtDiner()
	{
		StartCoroutine(_LookAtDiner());
	}
	/// <summary>
	/// Disables drivingCam and fov so they do not fight the blend, then for 3 seconds eases the FOV
	/// toward 40 and the view toward lookAtDiner. Afterwards it re-enables them and returns the
	/// local rotation to (23.52, 0, 0) over 1 second.
	/// </summary>
	public IEnumerator _LookAtDiner()
	{
		drivingCam.enabled = false;
		fov.enabled = false;
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","GetFood"));
		float timer = 0;
		while(timer < 3)
		{
			timer += Time.deltaTime;
			GameManager.instance.driveCamera.fieldOfView = Mathf.Lerp(GameManager.instance.driveCamera.fieldOfView, 40, Time.deltaTime * lerpSpeed);
			Vector3 targetDirection = lookAtDiner.transform.position - GameManager.instance.driveCamera.transform.position;
			GameManager.instance.driveCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.driveCamera.transform.rotation, Quaternion.LookRotation(targetDirection), Time.deltaTime * lerpSpeed);
			yield return null;
		}
		
		drivingCam.enabled = true;
		fov.enabled = true;

		timer = 0;
		while(timer < 1)
		{
			timer += Time.deltaTime;
			// The lerp factor grows with timer, so the rotation reaches the rest angle by the end
			// of the second.
			GameManager.instance.driveCamera.transform.localRotation = Quaternion.Lerp(GameManager.instance.driveCamera.transform.localRotation, Quaternion.Euler(23.52f, 0, 0), timer/1);
			yield return null;
		}
		// Snaps exactly to the rest angle, because the last frame may stop short of it.
		GameManager.instance.driveCamera.transform.localRotation = Quaternion.Euler(23.52f, 0, 0);

		
		
	}

	/// <summary>
	/// Shows one subtitle line and nothing else.
	/// </summary>
	public void LooseJobSub()
	{
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","IWasGoingToLoose"));
	}
	public void LookAtTrailGate()
	{
		StartCoroutine(_LookAtTrailGate());
	}
	/// <summary>
	/// Same camera shot as _LookAtDiner aimed at lookAtTrailGate, without a subtitle.
	/// </summary>
	public IEnumerator _LookAtTrailGate()
	{
		drivingCam.enabled = false;
		fov.enabled = false;
		float timer = 0;
		while(timer < 3)
		{
			timer += Time.deltaTime;
			GameManager.instance.driveCamera.fieldOfView = Mathf.Lerp(GameManager.instance.driveCamera.fieldOfView, 40, Time.deltaTime * lerpSpeed);
			Vector3 targetDirection = lookAtTrailGate.transform.position - GameManager.instance.driveCamera.transform.position;
			GameManager.instance.driveCamera.transform.rotation = Quaternion.Lerp(GameManager.instance.driveCamera.transform.rotation, Quaternion.LookRotation(targetDirection), Time.deltaTime * lerpSpeed);
			yield return null;
		}

		drivingCam.enabled = true;
		fov.enabled = true;

		timer = 0;
		while(timer < 1)
		{
			timer += Time.deltaTime;
			GameManager.instance.driveCamera.transform.localRotation = Quaternion.Lerp(GameManager.instance.driveCamera.transform.localRotation, Quaternion.Euler(23.52f, 0, 0), timer/1);
			yield return null;
		}
		GameManager.instance.driveCamera.transform.localRotation = Quaternion.Euler(23.52f, 0, 0);
	}
	/// <summary>
	/// Shows a subtitle only and does not move the camera.
	/// </summary>
	public void LookAtParking()
	{
		GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","LookAtParking"));
	}

	/// <summary>
	/// Sets isCloseToDestination; ExitDestination clears it.
	/// </summary>
	public void EnterDestination()
	{
		isCloseToDestination = true;
	}
	public void ExitDestination()
	{
		isCloseToDestination = false;
	}


	/// <summary>
	/// A jammed door plays its sound and subtitle and stays closed, so isBathroomDoorOpen stays
	/// false. Otherwise it slides to the open Z over 0.5 seconds.
	/// </summary>
	public void OpenBathroomDoor()
	{
		if(bathroomDoorJammed)
		{
			GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs","DoorJammed"));
			bathroomDoorJammedAS.Play();
			return;
		}

		bathroomDoor.DOLocalMoveZ(bathroomDoorOpenZ, .5f);
		bathroomDoorAS.Play();
		isBathroomDoorOpen = true;
	}
	/// <summary>
	/// Closing ignores the jam flag.
	/// </summary>
	public void CloseBathroomDoor()
	{
		bathroomDoor.DOLocalMoveZ(bathroomDoorClosedZ, .5f);
		isBathroomDoorOpen = false;
		bathroomDoorAS.Play();
	}

	/// <summary>
	/// Update changes it on input; HandleMotor changes it from wheel rpm.
	/// </summary>
	public RVState rvState;
	public Transform fPTransform;
	/// <summary>
	/// When true, Update skips state handling, clicks and the bag check; FixedUpdate still runs.
	/// </summary>
	public bool ignoreControls = false;

	/// <summary>
	/// True while the GetUp prompt shows; the next throttle or reverse input clears the text once.
	/// </summary>
	public bool getUpTextOn = false;
}
