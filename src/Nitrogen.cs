/*
 * Keeps one shared boost timer in statics. Add sets the deadline to the later of the current
 * deadline and now plus lifeTime, and restarts aliveTime from zero. Update on the boost object
 * recomputes leftTime and deactivates the object once time runs out.
 */
using UnityEngine;

/// <summary>
/// 氮气
/// </summary>
public class Nitrogen : MonoBehaviour
{
	
	/// <summary>
	/// 大于等于0,表示还活着
	/// </summary>
	public static float aliveTime = -1f;
	
	public static float leftTime = -1f;
	
	static float deadline;
	
	static float startTime;
	
	public static void StaticInit()
	{
		aliveTime = -1f;
		leftTime = -1f;
		deadline = 0f;
		startTime = 0f;
	}
	
	public static void Add(float lifeTime)
	{
		float newDeadline = Time.time + lifeTime;
		if (newDeadline > deadline)
		{
			deadline = newDeadline;
		}
		startTime = Time.time;
		leftTime = deadline - Time.time;
		aliveTime = 0f;
	}
	
	void Update()
	{
		leftTime = deadline - Time.time;
		if (leftTime < 0f)
		{
			aliveTime = -1f;
			GameSounds.StopNitrogen();
			gameObject.SetActive(false);
            return;
		}
		aliveTime = Time.time - startTime;
	}
}
