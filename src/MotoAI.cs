/*
 * Places every racer on one closed track, built once from the child transforms under the road's
 * waypoints node. Progress is measured as laps times the loop length plus the distance to the
 * nearest point on the nearest segment. The track, the list of bikes and the race flags are static
 * and shared, so StaticInit must run before a new race or the old track and bikes remain. Each
 * bike or missile keeps its own instance; only the five-argument Register adds it to the list.
 * Laps change only through TriggerStartingLine.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 比赛：玩家摩托车、电脑摩托车和导弹共享的赛道和进度，每个对象持有自己的MotoAI
/// </summary>
public class MotoAI
{
	public static bool GameStarted = false;
	public static bool IsGameOver = false;
	/// <summary>
	/// 玩家沿赛道行驶的距离，含已跑完的圈数，起跑线处为0
	/// </summary>
	public static float playerDrivedPosition = 0f;
	public static float startPosition = 0f;
	public static float endPosition = 0f;

	/// <summary>
	/// 赛道：道路下waypoints的子节点，第一个路标点在起跑线上
	/// </summary>
	static List<Vector3> waypoints = new List<Vector3>();
	/// <summary>
	/// Distance along the track from the first waypoint to each waypoint. For example, waypoints at
	/// (0,0,0), (10,0,0) and (10,0,10) give 0, 10 and 20, and a trackLength of 20 plus the closing
	/// 14.14, or 34.14.
	/// </summary>
	static List<float> waypointDistances = new List<float>();
	static float trackLength = 0f;
	/// <summary>
	/// Holds only bikes; a missile's Register never adds to it, so missiles are never ranked or
	/// targeted.
	/// </summary>
	static List<MotoAI> motos = new List<MotoAI>();

	Transform target;
	int motoIndex = -1;
	int laps = 0;
	/// <summary>
	/// Index of the segment nearest to the target, written as a side effect of each TrackPosition
	/// call.
	/// </summary>
	int segment = 0;
	bool isReady = false;
	float drivedPosition = 0f;

	public bool IsBombing = false;
	public bool IsMotoReversed = false;

	public bool IsReady
	{
		get { return isReady; }
	}

	public static void StaticInit()
	{
		GameStarted = false;
		IsGameOver = false;
		playerDrivedPosition = 0f;
		startPosition = 0f;
		endPosition = 0f;
		waypoints.Clear();
		waypointDistances.Clear();
		trackLength = 0f;
		motos.Clear();
	}

	static void LoadTrack()
	{
		Transform container = GameDeployment.objRoad.transform.FindChild("waypoints");
		// Includes the container and every active descendant in depth-first order, which becomes
		// the driving order of the track.
		foreach (Transform t in container.GetComponentsInChildren<Transform>())
		{
			if (t == container)
				continue;
			if (waypoints.Count > 0)
			{
				trackLength += Vector3.Distance(waypoints[waypoints.Count - 1], t.position);
			}
			waypointDistances.Add(trackLength);
			waypoints.Add(t.position);
		}
		// Adds the closing segment from the last waypoint back to the first, so the track is a
		// loop.
		trackLength += Vector3.Distance(waypoints[waypoints.Count - 1], waypoints[0]);
	}

	/// <summary>
	/// 摩托车加入比赛，motoIndex为-1表示玩家
	/// </summary>
	public void Register(Transform moto, int motoIndex, int motoType, WheelCollider wheelF, WheelCollider wheelR)
	{
		// Only the first bike loads the track; the lists stay filled until StaticInit clears them.
		if (waypoints.Count == 0)
		{
			LoadTrack();
		}
		target = moto;
		this.motoIndex = motoIndex;
		motos.Add(this);
		// 停在起跑线后面的摩托车，第一次过线才开始第一圈
		laps = TrackPosition(moto.position) > trackLength / 2 ? -1 : 0;
		UpdatePosition();
		if (motoIndex == -1)
		{
			// The race spans from the player's start to Laps loops, so 3 laps of 34.14 end at
			// 102.4.
			startPosition = drivedPosition;
			endPosition = StaticConfig.Road[Config.selectedRoad].Laps * trackLength;
			playerDrivedPosition = drivedPosition;
		}
	}

	/// <summary>
	/// 导弹加入比赛，返回发射它的摩托车的名次
	/// </summary>
	public int Register(Transform missile, int motoIndex)
	{
		target = missile;
		this.motoIndex = motoIndex;
		MotoAI shooter = Find(motoIndex);
		// Gives 0 when no bike with that index has registered.
		return shooter == null ? 0 : shooter.RacePosition();
	}

	/// <summary>
	/// 摩托车已落在路面上，玩家准备好后比赛开始
	/// </summary>
	public void Ready()
	{
		isReady = true;
		if (motoIndex == -1)
		{
			// The race starts only when the player's bike is ready, whatever the computer bikes'
			// state.
			GameStarted = true;
		}
	}

	/// <summary>
	/// 经过起跑线，正向经过多跑一圈；玩家跑完赛道的圈数后比赛结束
	/// </summary>
	public void TriggerStartingLine(bool isForward)
	{
		// A backward crossing takes a lap away, so crossing back and forth does not add laps.
		laps += isForward ? 1 : -1;
		// Ends the race when the player's lap count reaches the road's Laps; a bike that started
		// at -1 only reaches 0 on its first crossing.
		if (motoIndex == -1 && laps >= StaticConfig.Road[Config.selectedRoad].Laps)
		{
			IsGameOver = true;
		}
	}

	public void PlayerHandle()
	{
		UpdatePosition();
		playerDrivedPosition = drivedPosition;
		// The bike counts as reversed when it points more than 90 degrees away from the direction
		// of the segment that UpdatePosition just found.
		IsMotoReversed = GameStarted && Vector3.Angle(target.forward, waypoints[(segment + 1) % waypoints.Count] - waypoints[segment]) > 90f;
	}

	/// <summary>
	/// 玩家前方最近的电脑摩托车，没有时为-1
	/// </summary>
	public int GetMissileTarget()
	{
		MotoAI player = Find(-1);
		int result = -1;
		float nearest = float.MaxValue;
		foreach (MotoAI moto in motos)
		{
			// Skips the player, whose index is -1 or lower, and bikes whose transform Unity treats
			// as destroyed.
			if (moto.motoIndex < 0 || moto.target == null)
				continue;
			moto.UpdatePosition();
			float gap = moto.drivedPosition - player.drivedPosition;
			// Only bikes strictly ahead count, so with none ahead the result stays -1; the value
			// returned is a motoIndex, not a list position.
			if (gap > 0f && gap < nearest)
			{
				nearest = gap;
				result = moto.motoIndex;
			}
		}
		return result;
	}

	/// <summary>
	/// 导弹转向目标摩托车，没有目标时沿赛道飞行
	/// </summary>
	public void MissileHandle(ref Quaternion rotation, int targetIndex)
	{
		MotoAI moto = targetIndex >= 0 ? Find(targetIndex) : null;
		if (moto != null && moto.target != null)
		{
			rotation = Quaternion.LookRotation(moto.target.position - target.position);
		}
		else
		{
			rotation = Quaternion.LookRotation(NextWaypoint() - target.position);
		}
	}

	/// <summary>
	/// 当前路段终点的路标点
	/// </summary>
	public Vector3 NextWaypoint()
	{
		// Called for its side effect of updating segment; the result is the end of the nearest
		// segment, wrapping from the last waypoint back to the first.
		TrackPosition(target.position);
		return waypoints[(segment + 1) % waypoints.Count];
	}

	static MotoAI Find(int motoIndex)
	{
		foreach (MotoAI moto in motos)
		{
			if (moto.motoIndex == motoIndex)
				return moto;
		}
		return null;
	}

	int RacePosition()
	{
		// Rank is one plus the bikes strictly further along, so bikes level on position share a
		// place.
		int position = 1;
		UpdatePosition();
		foreach (MotoAI moto in motos)
		{
			if (moto != this && moto.target != null)
			{
				moto.UpdatePosition();
				if (moto.drivedPosition > drivedPosition)
					position++;
			}
		}
		return position;
	}

	void UpdatePosition()
	{
		drivedPosition = laps * trackLength + TrackPosition(target.position);
	}

	/// <summary>
	/// 离position最近的路段上，从第一个路标点量起的距离
	/// </summary>
	float TrackPosition(Vector3 position)
	{
		float nearest = float.MaxValue;
		float result = 0f;
		for (int i = 0; i < waypoints.Count; i++)
		{
			Vector3 a = waypoints[i];
			Vector3 ab = waypoints[(i + 1) % waypoints.Count] - a;
			// Projects the position onto segment i and clamps to its ends. For a = (0,0,0), b =
			// (10,0,0) and position (4,0,3): dot = 40, length squared = 100, t = 0.4. The closest
			// point is (4,0,0), so the result is waypointDistances[i] + 4.
			float t = Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude);
			// Squared distances are enough for choosing the nearest segment and avoid a square
			// root.
			float distance = (a + ab * t - position).sqrMagnitude;
			if (distance < nearest)
			{
				nearest = distance;
				segment = i;
				result = waypointDistances[i] + ab.magnitude * t;
			}
		}
		return result;
	}
}
