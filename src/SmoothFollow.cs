/*
 * After other scripts move objects each frame, puts the camera 6 units behind and 3 above the
 * target along its forward axis and points it at the target; nothing happens while there is no
 * target.
 */
using UnityEngine;

/// <summary>
/// 主摄像机跟随玩家摩托车，位于其后上方
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 6f;
	public float height = 3f;

	public void UpdateTarget(Transform newTarget)
	{
		target = newTarget;
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
