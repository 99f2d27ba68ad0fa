/*
 * Tests race setup and riding: the placed road, computer riders, player bike, camera and minimap.
 * It also covers the start once the player's wheel is grounded, tilt steering, and the brakes
 * applied by bombs, guard rails and riding backwards. Lap counting with finish fire, prop boxes
 * and computer steering are tested too. Collisions and triggers are sent as messages by hand, and
 * wheel colliders are read for torques and angles after one or more frames.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	static GameObject Player { get { return GameDeployment.playerMoto; } }

	static Collider ColliderOf(string path)
	{
		return Scene.Find(path).GetComponent<Collider>();
	}

	static void Touch(string path, string otherPath)
	{
		// Sends a trigger by hand and runs one frame so that the handlers' results show.
		Scene.Find(path).SendMessage("OnTriggerEnter", ColliderOf(otherPath));
		Host.Frames(1);
	}

	/// <summary>A race whose bikes have not landed on the road yet.</summary>
	static void StartRaceInTheAir()
	{
		// The wheels are ungrounded on the prefab, so the bikes placed from it start in the air.
		Transform prefab = (Resources.Load("Moto/motuo_01") as GameObject).transform;
		foreach (WheelCollider wheel in prefab.GetComponentsInChildren<WheelCollider>()) wheel.isGrounded = false;
		Host.StartRace();
		// Grounding is put back on the shared prefab, so races in later tests land at once.
		foreach (WheelCollider wheel in prefab.GetComponentsInChildren<WheelCollider>()) wheel.isGrounded = true;
	}

	[Fact]
	public void RaceIsSetUpWithRoadComputerRidersPlayerCameraAndMinimap()
	{
		Host.Start();
		Host.StartRace();
		GameObject[] computers = GameObject.FindGameObjectsWithTag("ComputerMoto");
		// There are five computer riders on the first track.
		Assert.Equal(5, computers.Length);
		foreach (GameObject moto in computers)
		{
			ComputerMoto rider = moto.GetComponent<ComputerMoto>();
			Assert.Null(moto.GetComponent<MotoControl>());
			Assert.Null(moto.transform.FindChild("MotoShadow"));
			Assert.Same(moto.transform.FindChild("Collider/WheelF").GetComponent<WheelCollider>(), rider.WheelF);
			Assert.Equal("ComputerAvoidCollider", moto.transform.FindChild("Collider/Avoid").tag);
			Assert.StartsWith("ComputerDriverSkin/cheshou_01_", moto.transform.FindChild("ComputerDriver").renderer.material.mainTexture.name);
			// On the first track every rider uses bike index 0.
			Assert.Equal(0, rider.motoStaticIndex);
		}
		Assert.Equal("PlayerMoto", Player.tag);
		Assert.True(Player.GetComponent<MotoControl>().enabled);
		Assert.Equal(new Vector3(3.2f, 0.5f, -15f), Player.transform.position);
		Transform camera = Camera.main.transform;
		// The camera sits behind and above the player's start.
		Assert.True(camera.position.z < -15f && camera.position.y > 0.5f);
		Assert.Equal(90f, GameDeployment.objSmallMap.GetComponent<Camera>().orthographicSize);
		Assert.Equal(2f, SmallMapPosition.highestPointY);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ChampionTracksLeaveOutTheSlowestComputerBikes()
	{
		Host.Start();
		Config.selectedRoad = 8;
		// Deployment is run again for track 8.
		GameDeployment.Start();
		foreach (GameObject moto in GameObject.FindGameObjectsWithTag("ComputerMoto"))
		{
			// On this track only bike indexes 2 to 5 are used, so the lower ones are left out.
			Assert.InRange(moto.GetComponent<ComputerMoto>().motoStaticIndex, 2, 5);
		}
	}

	[Fact]
	public void TheRaceStartsOnceThePlayersBikeIsGrounded()
	{
		Host.Start();
		StartRaceInTheAir();
		Assert.False(MotoAI.GameStarted);
		// Until the start, the rear wheel is held with a brake of 100.
		Assert.Equal(100f, Player.GetComponent<MotoControl>().WheelR.brakeTorque);
		// Grounding the player's rear wheel starts the race on the next frame.
		Player.GetComponent<MotoControl>().WheelR.isGrounded = true;
		Host.Frames(1);
		Assert.True(MotoAI.GameStarted);
	}

	[Fact]
	public void TiltSteersAndTheBikeThrottlesBrakesWhenHitAndAtTheGuardRail()
	{
		Host.Start();
		Host.StartRace();
		Assert.True(MotoAI.GameStarted);
		MotoControl control = Player.GetComponent<MotoControl>();
		// A sideways tilt of 0.3 gives a steer angle of 3.6, twelve times the reading.
		Input.acceleration = new Vector3(0.3f, 0, 0);
		Host.Frames(2);
		Assert.Equal(3.6f, control.WheelF.steerAngle, 3);
		Assert.True(control.WheelR.motorTorque > 0f && control.WheelR.brakeTorque == 0f);

		// A bomb brakes the front wheel at 150 and cuts the motor, and after 60 frames the brake
		// is off.
		Player.SendMessage("Bomb");
		Host.Frames(1);
		Assert.Equal(150f, control.WheelF.brakeTorque);
		Assert.Equal(0f, control.WheelR.motorTorque);
		Host.Frames(60);
		Assert.Equal(0f, control.WheelF.brakeTorque);

		Collision rail = new Collision { collider = ColliderOf("saidao_01(Clone)/Hulanwang") };
		// The guard-rail brake is checked at a speed of 50, and it is released on exit.
		Player.rigidbody.velocity = new Vector3(0, 0, 50);
		Player.SendMessage("OnCollisionEnter", rail);
		Host.Frames(1);
		Assert.Equal(50f, control.WheelR.brakeTorque);
		Player.SendMessage("OnCollisionExit", rail);
		Host.Frames(1);
		Assert.Equal(0f, control.WheelR.brakeTorque);
	}

	[Fact]
	public void RidingAgainstTheTrackBrakes()
	{
		Host.Start();
		Host.StartRace();
		// Facing backwards brakes the rear wheel at 150.
		Player.transform.rotation = Quaternion.Euler(0, 180, 0);
		Host.Frames(2);
		Assert.Equal(150f, Player.GetComponent<MotoControl>().WheelR.brakeTorque);
	}

	[Fact]
	public void LapsAreCountedAtTheStartingLineAndTheRaceEndsWithFinishFire()
	{
		Host.Start();
		Host.StartRace();
		// Two crossings of the line do not end the race.
		Touch("PlayerMoto", "saidao_01(Clone)/StartingLine");
		Touch("PlayerMoto", "saidao_01(Clone)/StartingLine");
		Assert.False(MotoAI.IsGameOver);
		Assert.Empty(GameObject.FindGameObjectsWithTag("RoadFire"));
		// Moving near the line before the final crossing lights two finish fires.
		Player.transform.position = new Vector3(0, 0.5f, -5f);
		Host.Frames(2);
		Assert.Empty(Engine.errors);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("RoadFire").Length);

		// The third crossing ends the race: the game-over screen shows, the fires are removed, a
		// brake of 30 is applied and one play is counted.
		Touch("PlayerMoto", "saidao_01(Clone)/StartingLine");
		Assert.True(MotoAI.IsGameOver);
		Host.Frames(2);
		Assert.True(Host.Active("Screen/GUIGameOver"));
		Assert.False(Host.Active("Screen/GUIMainPage"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("RoadFire"));
		Assert.Equal(30f, Player.GetComponent<MotoControl>().WheelR.brakeTorque);
		Assert.Equal(1, GameDataSys.GetInt("playCount", 0));
	}

	[Fact]
	public void TouchingAPropBoxPicksItUp()
	{
		Host.Start();
		Host.StartRace();
		Touch("PlayerMoto", "saidao_01(Clone)/PropBox");
		// Pickup flags the prop, removes the box and sets the prop state to 2.
		Assert.True(GUIMainPage.pickedUpProp);
		Assert.Null(Scene.Find("saidao_01(Clone)/PropBox"));
		Assert.Empty(Engine.errors);
		Assert.Equal(2, PropBox.propStatus);
	}

	[Fact]
	public void ComputerRidersSteerForTheNextWaypointAndThrottleOnceStarted()
	{
		Host.Start();
		StartRaceInTheAir();
		ComputerMoto rider = GameObject.Find("ComputerMoto_01").GetComponent<ComputerMoto>();
		// Riders wait braked, with no motor, until the player is grounded.
		Assert.Equal(100f, rider.WheelR.brakeTorque);
		Assert.Equal(0f, rider.WheelR.motorTorque);

		// Placed at (10, 0.5, 50), the rider steers at -10 and throttles at 20 once the race
		// starts.
		rider.transform.position = new Vector3(10, 0.5f, 50);
		Player.GetComponent<MotoControl>().WheelR.isGrounded = true;
		Host.Frames(2);
		Assert.Equal(-10f, rider.WheelF.steerAngle);
		Assert.Equal(20f, rider.WheelR.motorTorque, 3);
		Assert.Equal(0f, rider.WheelR.brakeTorque);

		// A bomb brakes the rider's rear wheel at 150.
		rider.SendMessage("Bomb");
		Host.Frames(1);
		Assert.Equal(150f, rider.WheelR.brakeTorque);
	}
}
