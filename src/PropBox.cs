/*
 * Animated pickup box that moves 0.3 units up and down at 0.5 units per second while spinning its
 * chest and aperture parts. Statics hold the loaded prefab and shared timing state. When a box is
 * destroyed and no PropBox-tagged object is found, propStatus becomes 2.
 */
using UnityEngine;

public class PropBox : MonoBehaviour
{
	public const int propIntervalSeconds = 60;
	public static Object resPropBox = null;
	
	public static int propStatus = 0;
	public static float lastPropTime = 0f;
	/// <summary>
	/// Set once when the class loads to an integer from 0 to 14, because the integer Random.Range
	/// excludes its upper bound.
	/// </summary>
	public static float propRemanentSeconds = Random.Range(0, 15);
	
	public Transform chest;
	public Transform aperture;

	
	Vector3 initPosition;
	float minHeight;
	float currHeight;
	float maxHeight = 0.3f;
	bool riseOrDrop = true;
	
	public static void StaticInit()
	{
		if (resPropBox == null)
		{
			resPropBox = Resources.Load("Props/PropBox");
		}
	}
	
	void Awake()
	{
		initPosition = transform.position;
		minHeight = initPosition.y;
		currHeight = minHeight;
		maxHeight = initPosition.y + 0.3f;
	}
	
	void OnDestroy()
	{
		GameObject[] arrProp = GameObject.FindGameObjectsWithTag("PropBox");
		if (arrProp == null || arrProp.Length == 0)
		{
			PropBox.propStatus = 2;
		}
	}
	
	void Update()
	{
		if (riseOrDrop)
		{
			currHeight += 0.5f * Time.deltaTime;
			if (currHeight > maxHeight)
			{
				riseOrDrop = false;
			}
		}
		else
		{
			currHeight -= 0.5f * Time.deltaTime;
			if (currHeight < minHeight)
			{
				riseOrDrop = true;
			}
		}
		transform.position = new Vector3(initPosition.x, currHeight, initPosition.z);
		chest.Rotate(0f, 60 * Time.deltaTime, 0f);
		aperture.Rotate(60 * Time.deltaTime, 0f, 0f);
	}
}
