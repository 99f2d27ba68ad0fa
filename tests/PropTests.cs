/*
 * Tests the race props: the speed ribbon's nitrogen boost, the player's missile homing and
 * hitting, the missile following the track with no target, and the shield's countdown and
 * explosion. Each test starts a race through Host.StartRace and fires trigger messages by hand
 * with SendMessage. It then runs frames and reads the components of the player and the riders,
 * along with the props' static timers.
 */
using UnityEngine;
using Xunit;

public class PropTests
{
	/// <summary>
	/// The player's bike, as placed by GameDeployment for the current race.
	/// </summary>
	static GameObject Player { get { return GameDeployment.playerMoto; } }

	[Fact]
	public void ASpeedRibbonLaunchesABoostThatRunsOut()
	{
		Host.Start();
		Host.StartRace();
		// The ribbon's trigger is sent the player's body collider, as physics would send it.
		Scene.Find("saidao_01(Clone)/SpeedRibbon").SendMessage("OnTriggerEnter", Scene.Find("PlayerMoto/Collider/MainBody").GetComponent<Collider>());
		Host.Frames(1);
		Transform nitrogen = Player.transform.FindChild("nitrogen(Clone)");
		Assert.True(nitrogen.gameObject.activeSelf);
		Assert.True(Nitrogen.leftTime > 2f);
		Assert.True(Scene.Find("GameSounds").transform.GetComponentsInChildren<AudioSource>()[1].isPlaying);
		// The boost raises the rear motor torque to 160.
		Assert.Equal(160f, Player.GetComponent<MotoControl>().WheelR.motorTorque, 3);

		// After 130 frames the boost has run out: the effect is off, the timer is at -1 and the
		// sound has stopped.
		Host.Frames(130);
		Assert.False(nitrogen.gameObject.activeSelf);
		Assert.Equal(-1f, Nitrogen.aliveTime);
		Assert.False(Scene.Find("GameSounds").transform.GetComponentsInChildren<AudioSource>()[1].isPlaying);
	}

	[Fact]
	public void APlayersMissileHomesOnTheBikeAheadAndBombsIt()
	{
		Host.Start();
		Host.StartRace();
		// The race screen that launches missiles is not in this part; it sets their lifetime.
		Missile.lifeTime = 8f;
		GameObject missile = (GameObject)Object.Instantiate(Missile.resMissile, Player.transform.position, Player.transform.rotation);
		// Launching sets the player-missile flag, which the hit later clears.
		missile.GetComponent<Missile>().LaunchFromMoto();
		Assert.True(Missile.isPlayerMissileAlive);
		Host.Frames(5);
		Vector3 toTarget = GameObject.Find("ComputerMoto_05").transform.position - missile.transform.position;
		// After five frames the missile points closer to ComputerMoto_05 than straight ahead does,
		// so it has turned toward that bike.
		Assert.True(Vector3.Angle(missile.transform.forward, toTarget) < Vector3.Angle(Vector3.forward, toTarget));

		Collider body = Scene.Find("ComputerMoto_05/Collider/MainBody").GetComponent<Collider>();
		missile.SendMessage("OnTriggerEnter", body);
		Host.Frames(1);
		Assert.NotNull(body.transform.FindChild("explosion(Clone)"));
		Assert.Equal(150f, GameObject.Find("ComputerMoto_05").GetComponent<ComputerMoto>().WheelR.brakeTorque);
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True(missile == null);
		Assert.False(Missile.isPlayerMissileAlive);
	}

	[Fact]
	public void AMissileWithNoBikeAheadFliesAlongTheTrack()
	{
		Host.Start();
		Host.StartRace();
		Missile.lifeTime = 8f;
		GameObject missile = (GameObject)Object.Instantiate(Missile.resMissile, new Vector3(58, 0.5f, 0), Quaternion.identity);
		// Before launch, the player crosses the starting line and is moved past the missile's
		// spawn point.
		Scene.Find("PlayerMoto").SendMessage("OnTriggerEnter", Scene.Find("saidao_01(Clone)/StartingLine").GetComponent<Collider>());
		Player.transform.position = new Vector3(60, 0.5f, 0);
		missile.GetComponent<Missile>().LaunchFromMoto();
		Host.Frames(60);
		// After 60 frames the missile flies within ten degrees of -z.
		Assert.True(Vector3.Angle(missile.transform.forward, new Vector3(0, 0, -1)) < 10f);
	}

	[Fact]
	public void TheShieldExplodesWhenItRunsLowAndGoesOut()
	{
		Host.Start();
		Host.StartRace();
		GameObject shield = Player.transform.FindChild("Overshield").gameObject;
		Overshield.StaticInit();
		Overshield.Add(5f);
		shield.SetActive(true);
		Host.Frames(40);
		Assert.True(shield.activeSelf);
		// The shield is still on after 40 frames, with the plane at a scale of 0.1.
		Assert.Equal(0.1f, shield.transform.FindChild("Plane").localScale.x, 3);
		Host.Frames(20);
		// Twenty frames later the plane grows, because the shield is exploding as it runs low.
		Assert.True(shield.transform.FindChild("Plane").localScale.x > 0.1f);
		Host.Frames(40);
		// After that it goes out and the timer reads -1.
		Assert.False(shield.activeSelf);
		Assert.Equal(-1f, Overshield.aliveTime);

		// A second shield picked up while the first one explodes lasts its own time.
		Overshield.Add(5f);
		shield.SetActive(true);
		Host.Frames(60);
		// Added 60 frames in, during the explosion, this shield is still on at frame 100, when the
		// first one went out in the run above.
		Overshield.Add(5f);
		Host.Frames(40);
		Assert.True(shield.activeSelf);
	}
}
