/*
 * Ribbon pickup that boosts the player. For its first 3 seconds it acts as a physics body; after
 * that it becomes a kinematic, gravity-free trigger. Each time the player's moto collider enters
 * it, it launches a 2.5-second boost aligned to the ribbon's rotation and plays the boost sound.
 */
using UnityEngine;

/// <summary>
/// 速度条带
/// </summary>
public class SpeedRibbon : MonoBehaviour
{
	public static Object resSpeedRibbon = null;
	const float nitrogenTime = 2.5f;
	
	float creationTime;
	bool hasRigidbody = true;
	
	public static void StaticInit()
	{
		if (resSpeedRibbon == null)
		{
			resSpeedRibbon = Resources.Load("Props/SpeedRibbon");
		}
	}
	
	void Start()
	{
		hasRigidbody = true;
		creationTime = Time.time;
	}
	
	void Update()
	{
        if (hasRigidbody && Time.time > creationTime + 3)
        {
			hasRigidbody = false;
            gameObject.rigidbody.isKinematic = true;
            gameObject.rigidbody.useGravity = false;
            gameObject.collider.isTrigger = true;
            return;
        }
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "PlayerMotoCollider")
		{
			GameDeployment.playerMoto.GetComponent<MotoControl>().LaunchNitrogen(nitrogenTime, transform.rotation);
			GameSounds.PlayNitrogen();
		}
	}
}
