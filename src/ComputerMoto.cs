/*
 * Drives one computer bike by wheel forces each physics step. Until the race starts it holds both
 * wheels with a brake torque of 100. For one second after Bomb it centres the steering, cuts the
 * motor and brakes at 150. Otherwise it steers the front wheel toward the shared MotoAI's next
 * waypoint and drives the rear wheel until top speed is reached. Crossing the trigger named
 * StartingLine counts a lap forward through the same MotoAI.
 */
using UnityEngine;

/// <summary>
/// 电脑摩托车：比赛开始后沿路标点行驶
/// </summary>
public class ComputerMoto : MonoBehaviour
{
	public WheelCollider WheelF;
	public WheelCollider WheelR;
	/// <summary>
	/// StaticConfig.Moto中的摩托车
	/// </summary>
	public int motoStaticIndex;
	/// <summary>
	/// 在车队中的位置
	/// </summary>
	public int motoAlignmentIndex;

	float motorMax = 50;
	float steerMax = 10;
	float motoMaxSpeed;
	float motoAcceleration;
	MotoAI motoAI = new MotoAI();
	float bombTime = 0;
	bool isBombing = false;

	void Start()
	{
		motoAI.Register(transform, motoAlignmentIndex, motoStaticIndex, WheelF, WheelR);
		motoMaxSpeed = StaticConfig.Moto[motoStaticIndex].Performance[0];
		// Performance[1] is scaled by 0.01, so a value of 80 gives 0.8 and a rear torque of 0.8 *
		// 50 = 40 while under top speed.
		motoAcceleration = StaticConfig.Moto[motoStaticIndex].Performance[1] * 0.01f;
	}

	void FixedUpdate()
	{
		if (!MotoAI.GameStarted)
		{
			WheelF.brakeTorque = 100f;
			WheelR.brakeTorque = 100f;
			return;
		}

		if (isBombing)
		{
			WheelF.steerAngle = 0f;
			WheelR.motorTorque = 0f;
			WheelF.brakeTorque = 150f;
			WheelR.brakeTorque = 150f;
			// The bomb stop ends on the first physics step more than one second after Bomb set
			// bombTime, and the MotoAI flag is cleared with it.
			if (Time.time > bombTime + 1f)
			{
				isBombing = false;
				motoAI.IsBombing = false;
			}
			return;
		}

		// 转向下一个路标点
		Vector3 next = transform.InverseTransformPoint(motoAI.NextWaypoint());
		// Atan2(x, z) of the waypoint in local space is its angle off the bike's forward axis, so
		// a waypoint 45 degrees to the right gives 45, clamped to 10.
		WheelF.steerAngle = Mathf.Clamp(Mathf.Atan2(next.x, next.z) * Mathf.Rad2Deg, -steerMax, steerMax);

		// Velocity in m/s times 3.6 gives km/h, which is compared with Performance[0].
		float speed = 3.6f * rigidbody.velocity.magnitude;
		WheelR.motorTorque = speed < motoMaxSpeed ? motoAcceleration * motorMax : 0f;
		WheelF.brakeTorque = 0f;
		WheelR.brakeTorque = 0f;
	}

	void Bomb()
	{
		isBombing = true;
		motoAI.IsBombing = true;
		bombTime = Time.time;
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.name == "StartingLine")
		{
			motoAI.TriggerStartingLine(true);
		}
	}
}
