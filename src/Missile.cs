/*
 * Homing missile fired by the player or by a computer moto. LaunchFromMoto registers it with a
 * MotoAI instance. FixedUpdate then turns it toward the rotation from MotoAI.MissileHandle and
 * drives the rigidbody at a fixed speed. Static flags record whether a player or a computer
 * missile is alive; they are set on launch and cleared in OnDestroy. On a hit, Bomb spawns an
 * explosion, sends "Bomb" to the hit moto and to nearby motos, and destroys the missile.
 */
using UnityEngine;

/// <summary>
/// 导弹
/// </summary>
public class Missile : MonoBehaviour
{
	public const float computerMissileIntervalTime = 12f;
	private const int destroyDelayTime = 8;
	
	public GameObject explosion;
	public AudioClip missileLaunch;
	
	public static bool isPlayerMissileAlive;
	public static bool isComputerMissileAlive;
	public static bool isAfterPlayer;
	public static int computerMissilePosition;
	public static Object resMissile;
	
	Transform body;
	int currentMotoIndex = -1;
	bool isAlive = false;
	float maxSpeed = 50;
	Vector3 centerOfMass;
	float creationTime;
	Quaternion rotation = Quaternion.identity;
	MotoAI motoAI = new MotoAI();
	AudioSource audioSource;
	int targetIndex = -2;
	
    /// <summary>
    /// Shared lifetime in seconds. Update destroys a live missile once this much time has passed
    /// since launch, so while it stays 0 the missile dies on the first later frame.
    /// </summary>
    public static float lifeTime = 0;
	
	/// <summary>
	/// Resets the shared flags and loads the prefab only once; call it before any missile is
	/// spawned.
	/// </summary>
	public static void StaticInit()
	{
		isPlayerMissileAlive = false;
		isComputerMissileAlive = false;
		isAfterPlayer = false;
		if (resMissile == null)
		{
			resMissile = Resources.Load("Props/missile");
		}
	}
	
	void Awake()
	{
        body = transform.FindChild("body");
		if (Config.isPlaySound)
		{
            audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.volume = 0.9f;
            audioSource.PlayOneShot(missileLaunch);
		}
	}
	
	public void LaunchFromMoto()
	{
		LaunchFromMoto(-1, false);
	}
	
	public void LaunchFromMoto(int motoIndex, bool afterPlayer)
	{
		currentMotoIndex = motoIndex;
		// A non-negative index marks a computer moto's missile, and -1 marks the player's.
		if (currentMotoIndex >= 0)
		{
			isAfterPlayer = afterPlayer;
			isComputerMissileAlive = true;
		}
		else
		{
			isPlayerMissileAlive = true;
		}
		isAlive = true;
		creationTime = Time.time;
		// Only the player's missile picks a target from MotoAI. A computer missile keeps target -2
		// and stores its Register slot in computerMissilePosition.
		int idx = motoAI.Register(transform, currentMotoIndex);
		if (currentMotoIndex < 0)
		{
			targetIndex = motoAI.GetMissileTarget();
		}
		else
		{
			targetIndex = -2;
			computerMissilePosition = idx;
		}
	}
	
	void Update()
	{
        if (isAlive && Time.time > creationTime + lifeTime)
        {
            isAlive = false;
            Destroy(gameObject);
			return;
        }
		
		body.Rotate(0f, 0f, 800 * Time.deltaTime);
	}
	
	void FixedUpdate()
	{
		if (!isAlive)
		{
			return;
		}
		motoAI.MissileHandle(ref rotation, targetIndex);

		transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 3f * Time.deltaTime);
        rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, maxSpeed));
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (!isAlive)
		{
			return;
		}
		if (col.gameObject.tag == "ComputerAvoidCollider" || col.gameObject.tag == "ComputerMotoCollider")
		{
			// Skips any moto whose name, taken two parents above the collider, appears inside this
			// missile's name.
			if (gameObject.name.IndexOf(col.transform.parent.parent.name) < 0)
			{
                Bomb(col.gameObject, false);
			}
		}
		else if (col.gameObject.tag == "PlayerAvoidCollider" || col.gameObject.tag == "PlayerMotoCollider")
		{
			// Only computer missiles can hit the player.
			if (currentMotoIndex >= 0)
			{
                Bomb(col.gameObject, true);
			}
		}
	}
	
	void OnDestroy()
	{
		if (currentMotoIndex >= 0)
		{
			isAfterPlayer = false;
			isComputerMissileAlive = false;
		}
		else
		{
			isPlayerMissileAlive = false;
		}
	}
	
	void Bomb(GameObject obj, bool isTargetPlayer)
    {
		// isAlive is cleared first, so later trigger events are ignored.
		isAlive = false;
        GameObject go = Instantiate(explosion, obj.transform.position, Quaternion.identity) as GameObject; 
		go.transform.parent = obj.transform;
		Destroy(go, destroyDelayTime);
		if (isTargetPlayer)
		{
			obj.transform.parent.parent.GetComponent<MotoControl>().SendMessage("Bomb");
		}
		else
		{
			obj.transform.parent.parent.GetComponent<ComputerMoto>().SendMessage("Bomb");
		}
		// Splash check: every collider within 2.5 units is examined. The directly hit moto is
		// excluded by name, so it is not bombed twice.
		Collider[] arr = Physics.OverlapSphere(transform.position, 2.5f);
		foreach (Collider c in arr)
		{
			if (c.gameObject.tag == "PlayerAvoidCollider")
			{
				// The player is splashed only by a computer missile whose direct hit was not the
				// player.
				if (currentMotoIndex >= 0
					&& !isTargetPlayer)
				{
					c.transform.parent.parent.GetComponent<MotoControl>().SendMessage("Bomb");
				}
			}
			else if (c.gameObject.tag == "ComputerAvoidCollider")
			{
				if (gameObject.name.IndexOf(c.transform.parent.parent.name) < 0
					&& c.transform.parent.parent.name != obj.transform.parent.parent.name)
				{
					c.transform.parent.parent.GetComponent<ComputerMoto>().SendMessage("Bomb");
				}
			}
		}
		Destroy(gameObject);
	}
}
