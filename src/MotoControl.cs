/*
 * Drives the player's motorcycle on each physics step, using tilt input on devices and keyboard
 * axes in the editor. Before the race starts, brakes hold the bike until a wheel touches ground
 * and MotoAI is marked ready. After the start, several inputs set motor torque, steering and
 * braking: speed, the static Nitrogen timers, missile hits via Bomb, and contact with "Hulanwang"
 * objects. Each step also levels the bike and clamps its pitch. Triggers handle the starting line
 * and prop pickups, and the static LaunchNitrogen starts or extends a boost on the stored player
 * moto.
 */
using UnityEngine;

public class MotoControl : MonoBehaviour
{
	public WheelCollider WheelF;
	public WheelCollider WheelR;

	public static bool IsAtLeft;
	/// <summary>
	/// Speed in km/h: the forward and right velocity components combined, times 3.6. Local vertical
	/// motion is ignored.
	/// </summary>
	public static float SpeedMS;
	
	public int setA
	{
		get;
		set;
	}
	
	/// <summary>
	/// Set in Awake, so it refers to the last MotoControl awakened; the static LaunchNitrogen
	/// depends on it.
	/// </summary>
	private static GameObject playerMoto;
	
	private Vector3 centerOfMass;
	float motorMax = 50;
	float steerMax = 10;
	float brakeMax = 50;
	float motoMaxSpeed;
	float motoAcceleration;
	float motoRateOfTurn;
	MotoAI motoAI = new MotoAI();
	bool initBrakeTorque = true;
	bool isSoundStoped = false;
	float reverseValue = 0f;
	float bombTime = 0;
	bool isBombing = false;

	bool isCollidingHulanwang = false;
	static readonly float speedIncrease = 12f;
	
	void Awake()
	{
		playerMoto = gameObject;
	}
	
	void Start()
	{
		motoAI.Register(transform, -1, Config.selectedMoto, WheelF, WheelR);
		centerOfMass = transform.FindChild("CenterMass").localPosition;
		rigidbody.centerOfMass = centerOfMass;
		// Performance holds top speed, acceleration and turn rate at indices 0–2. Acceleration is
		// scaled by 0.01 and turn rate by 0.02, so an acceleration of 80 becomes 0.8.
		motoMaxSpeed = StaticConfig.Moto[Config.selectedMoto].Performance[0];
		motoAcceleration = StaticConfig.Moto[Config.selectedMoto].Performance[1] * 0.01f;
		motoRateOfTurn = StaticConfig.Moto[Config.selectedMoto].Performance[2] * 0.02f;
	}
	
	void Update()
	{
		motoAI.PlayerHandle();
		// isSoundStoped makes the engine and music fade-out start only once.
		if (MotoAI.IsGameOver && !isSoundStoped)
		{
			isSoundStoped = true;
			GameSounds.SlowStopEngine();
			GameSounds.SlowStopGameMusic();
		}
	}
	
	void FixedUpdate()
	{
		// Before the start, brake torque 100 holds the bike, and MotoAI becomes ready only once a
		// wheel is grounded.
		if (!MotoAI.GameStarted)
		{
			WheelF.brakeTorque = 100f;
			WheelR.brakeTorque = 100f;
			if (!motoAI.IsReady)
			{
				if (WheelF.isGrounded || WheelR.isGrounded)
				{
					motoAI.Ready();
				}
			}
			return;
		}

		// Releases the pre-start brakes once, on the first step after the start.
		if (initBrakeTorque)
		{
			initBrakeTorque = false;
			WheelF.brakeTorque = 0f;
			WheelR.brakeTorque = 0f;
		}
		
		SpeedMS = 3.6f * new Vector2(Vector3.Dot(transform.rigidbody.velocity, transform.forward), Vector3.Dot(transform.rigidbody.velocity, transform.right)).magnitude;

		// Upward velocity is zeroed, so bumps cannot lift the bike; falling is unaffected.
		if (gameObject.rigidbody.velocity.y > 0)
		{
			gameObject.rigidbody.velocity = new Vector3(gameObject.rigidbody.velocity.x, 0, gameObject.rigidbody.velocity.z);
		}

		float steerInput;
		// Steering input is clamped to ±0.5, so the steer angle peaks at half of steerMax ×
		// motoRateOfTurn.
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			steerInput= Mathf.Clamp(Input.acceleration.x, -0.5f, 0.5f) ;
			reverseValue = 0f;
		}
		else
		{
			steerInput = Mathf.Clamp(Input.GetAxis("Horizontal"), -0.5f, 0.5f) ;
			reverseValue = -1f * Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 0);
		}

		// A missile hit removes steering and drive and brakes at 150 until one second after
		// bombTime.
		if (isBombing)
		{
			WheelF.steerAngle = 0f;
			WheelR.motorTorque = 0f;
			WheelF.brakeTorque = 150f;
			WheelR.brakeTorque = 150f;
			if (Time.time > bombTime + 1f)
			{
				isBombing = false;
				motoAI.IsBombing = false;
				WheelF.brakeTorque = 0f;
				WheelR.brakeTorque = 0f;
			}
		}
		else
		{
			int reverseBrakeTorque = 0;
			if (motoAI.IsMotoReversed)
			{
				WheelR.motorTorque = 0f;
				reverseBrakeTorque = 150;
				print("IsMotoReversed true");
			}
			else if (Nitrogen.leftTime > 0f)
			{
				// A boost has two phases. In its first second, steering drops to 80% and torque is
				// 8× the base until top speed + 22. After that, steering is 90% and torque is 5×
				// the base until top speed + 12.
				if (Nitrogen.aliveTime < 1f)
				{
					WheelF.steerAngle = steerInput * steerMax * motoRateOfTurn * 0.8f;
					if (SpeedMS < motoMaxSpeed + speedIncrease + 10f)
					{
						WheelR.motorTorque = motoAcceleration * motorMax * 8;
					}
					else
					{
						WheelR.motorTorque = 0f;
					}
				}
				else
				{
					WheelF.steerAngle = steerInput * steerMax * motoRateOfTurn * 0.9f;
					// In the last half second of a boost, brakes at 100 apply while speed is above
					// top speed + 5.
					if (Nitrogen.leftTime < 0.5f)
					{
						if (SpeedMS > motoMaxSpeed + 5f)
						{
							reverseBrakeTorque = 100;
						}
					}
					else if (SpeedMS < motoMaxSpeed + speedIncrease)
					{
						WheelR.motorTorque = motoAcceleration * motorMax * 5;
					}
					else
					{
						WheelR.motorTorque = 0f;
					}
				}
			}
			else
			{
                WheelF.steerAngle = steerInput * steerMax * motoRateOfTurn;
				
				if (SpeedMS < motoMaxSpeed)
				{
					// Without a boost, torque eases toward the base value via Lerp and is cut at
					// top speed.
					WheelR.motorTorque = Mathf.Lerp(WheelR.motorTorque, motoAcceleration * motorMax, Time.deltaTime * 5);
				}
				else
				{
					WheelR.motorTorque = 0f;
				}
			}

			// Brake priority is game over (30), then reversed or boost-end braking, then Hulanwang
			// contact. Hulanwang contact brakes at 50 only above the current speed cap minus 5.
			if (MotoAI.IsGameOver)
			{
				WheelF.brakeTorque = 30;
				WheelR.brakeTorque = 30;
			}
			else if (reverseBrakeTorque > 0)
			{
				WheelF.brakeTorque = reverseBrakeTorque;
				WheelR.brakeTorque = reverseBrakeTorque;
			}
			else if (isCollidingHulanwang)
			{
				if (Nitrogen.leftTime > 0f)
				{
					if (SpeedMS > motoMaxSpeed + speedIncrease - 5f)
					{
						WheelF.brakeTorque = 50;
						WheelR.brakeTorque = 50;
					}
					else
					{
						WheelF.brakeTorque = 0f;
						WheelR.brakeTorque = 0f;
					}
				}
				else if (SpeedMS > motoMaxSpeed - 5f)
				{
					WheelF.brakeTorque = 50;
					WheelR.brakeTorque = 50;
				}
				else
				{
					WheelF.brakeTorque = 0f;
					WheelR.brakeTorque = 0f;
				}
			}
			else
			{
				WheelF.brakeTorque = 0f;
				WheelR.brakeTorque = 0f;
			}
		}

		// Within 60° of upright, the bike is slerped back toward level pitch and roll.
		if (Vector3.Angle(Vector3.up, transform.up) < 60)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0), Time.deltaTime * 5);
		}

		Vector3 angleV = transform.rotation.eulerAngles;
		// Pitch is limited to ±30°. An Euler x between 30 and 100 snaps to 30, and one from 100 to
		// below 330 snaps to 330.
		if (angleV.x > 30 && angleV.x < 330)
		{
			if (angleV.x < 100)
			{
				transform.rotation = Quaternion.Euler(30, angleV.y, angleV.z);
			}
			else
			{
				transform.rotation = Quaternion.Euler(330, angleV.y, angleV.z);
			}
		}
	}

	void Bomb()
	{
		isBombing = true;
		motoAI.IsBombing = true;
		bombTime = Time.time;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Hulanwang")
		{
			isCollidingHulanwang = true;
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
	}
	
	/// <summary>
	/// Brakes are released on leaving contact only while a race is running.
	/// </summary>
	void OnCollisionExit(Collision collision)
	{
		if (collision.transform.tag == "Hulanwang")
		{
			isCollidingHulanwang = false;
			if (MotoAI.GameStarted && !MotoAI.IsGameOver)
			{
				WheelF.brakeTorque = 0f;
				WheelR.brakeTorque = 0f;
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.name == "StartingLine")
		{
			// True when the starting line's position lies on the bike's local right side (x > 0).
			IsAtLeft = transform.InverseTransformPoint(col.transform.position).x > 0f;
			motoAI.TriggerStartingLine(true);
		}
		else if (col.tag == "PropBox")
		{
			// The box's screen position is passed to GUIMainPage for the pickup before the box is
			// destroyed.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(col.transform.position);
			GUIMainPage.propPosition = new Vector2(screenPos.x, screenPos.y);
			GUIMainPage.pickedUpProp = true;
			Destroy(col.gameObject);
		}
	}
	
	public void LaunchNitrogen(float lifetime, Quaternion qSpeedRibbon)
	{
		// If the ribbon points more than 40° away from the bike's heading, the bike is snapped to
		// the ribbon's yaw.
		if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, qSpeedRibbon.eulerAngles.y)) > 40f)
		{
			transform.rotation = Quaternion.Euler(transform.eulerAngles.x, qSpeedRibbon.eulerAngles.y, transform.eulerAngles.z);
		}
        LaunchNitrogen(lifetime);
	}
	
	public static void LaunchNitrogen(float lifetime)
	{
		// Reactivates an existing boost child if one is found. Otherwise it instantiates one from
		// Resources, using the prefab's own position and rotation as local offsets.
		Transform nitrogen = playerMoto.transform.FindChild("nitrogen(Clone)");
		if (nitrogen != null)
		{
			Nitrogen.Add(lifetime);
			nitrogen.gameObject.SetActive(true);
		}
		else
		{
			Nitrogen.Add(lifetime);
			GameObject o = Resources.Load("Props/nitrogen") as GameObject;
			GameObject go = Instantiate(o) as GameObject;
			go.transform.parent = playerMoto.transform;
			go.transform.localPosition = o.transform.position;
			go.transform.localRotation = o.transform.rotation;
		}
	}
}
