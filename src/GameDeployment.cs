/*
 * Builds a race scene for the selected road and tears down the previous one. Start clears
 * leftovers, reads the road's grid settings from StaticConfig, resets static state in the gameplay
 * classes, and then creates the road, the computer bikes, the player bike, the camera target and
 * the minimap in that order. Bikes line up in one column behind the headmost position, spaced
 * vDistance apart along its heading, and every odd slot is shifted sideways by hDistance. The
 * player takes the slot after the last computer bike. Opponent models are picked per difficulty
 * level relative to the player's bike, then remapped by the road's class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameDeployment
{
	/// <summary>
	/// 车列中间摩托车和玩家摩托车之间的距离
	/// </summary>
	private static float hDistance = 3.2f;
	/// <summary>
	/// 车列中相邻摩托车之间的距离
	/// </summary>
	private static float vDistance = 3f;
	/// <summary>
	/// Holds every spawned bike, computer and player alike, so Clear can destroy them before the
	/// next race.
	/// </summary>
	private static ArrayList objMotos = new ArrayList();
	private static int computerMotoCount;
	public static GameObject objRoad=null;
	public static GameObject playerMoto;
	public static GameObject objSmallMap=null;
	private static Vector3 headmostMotoPosition;
	private static Quaternion headmostMotoRotation;
	private static List<int> computerMotoType = new List<int>();
	
	public static void Start()
	{
		// Clearing first keeps bikes, missiles and the minimap from an earlier race out of the new
		// scene.
		Clear ();
		
		computerMotoCount = StaticConfig.Road [Config.selectedRoad].ComputerMotoCount;
		headmostMotoPosition = StaticConfig.Road [Config.selectedRoad].HeadmostMotoPosition;
		headmostMotoRotation = StaticConfig.Road [Config.selectedRoad].HeadmostMotoRotation;
		MotoControl.SpeedMS = 0;
		GUIMainPage.pickedUpProp = false;
		SpeedRibbon.StaticInit();
		Nitrogen.StaticInit();
		PropBox.StaticInit();
		Missile.StaticInit();
		MotoAI.StaticInit();
		GUIGameOver.StaticInit ();
		CreateRoad ();
		CreateComputerMotos ();
		CreatePlayerMoto ();
		// ChangeCamera must run after CreatePlayerMoto, because it reads playerMoto.
		ChangeCamera ();
		CreatSmallMap();
		
	}
	
	/// <summary>
	/// 清理资源
	/// </summary>
	public static void Clear ()
	{
		GameObject[] missiles= GameObject.FindGameObjectsWithTag("Missile");
		foreach (GameObject missile in missiles) {
			UnityEngine.Object.Destroy(missile);
		}
		GameObject[] positionPoints= GameObject.FindGameObjectsWithTag("PositionPoint");
		foreach (GameObject point in positionPoints) {
			UnityEngine.Object.Destroy(point);
		}
		
		if(objSmallMap!=null)
		{
			objSmallMap.SetActive(false);
			UnityEngine.Object.Destroy (objSmallMap);
		}

		for (int i=0; i<objMotos.Count; i++)
		{
			GameObject obj = objMotos[i] as GameObject;
			obj.SetActive (false);
			UnityEngine.Object.Destroy (obj);
		}
		objMotos.Clear ();
		
		if (objRoad != null)
		{
			objRoad.SetActive(false);
			UnityEngine.Object.Destroy (objRoad);
		}
	}
	
	/// <summary>
	/// 创建道路
	/// </summary>
	private static void CreateRoad ()
	{
		// The road index is one-based and padded to two digits, so road 0 loads "Roads/saidao_01".
		string road_path=string.Format ("Roads/saidao_{0:00}", (Config.selectedRoad + 1));
		objRoad = UnityEngine.Object.Instantiate (Resources.Load (road_path)) as GameObject;
		// A missing or inactive StartingLine is only logged, and the road is still used.
		if(objRoad.transform.FindChild("StartingLine")==null || !objRoad.transform.FindChild("StartingLine").gameObject.activeSelf)
		{
			Debug.LogError("Cannot find GameObject StartingLine on road");
		}

		//获取每一个路标点，并且进行赋值
		Transform m_WaypointsContainer = objRoad.transform.FindChild ("waypoints");
		// GetComponentsInChildren also returns the container itself and all nested children; the
		// container is skipped in the loop below.
		Transform[] m_Waypoints = m_WaypointsContainer.GetComponentsInChildren<Transform> ();
		
		// The highest waypoint height becomes the reference for SmallMapPosition; if every
		// waypoint sits below -1000, the value stays -1000.
		float highestY = -1000;
		foreach(Transform t in m_Waypoints)
		{
			if(m_WaypointsContainer==t)
				continue;
			if(t.position.y > highestY)
			{ 
				highestY = t.position.y;
			}
		}
		SmallMapPosition.highestPointY = highestY;
	}
	
	/// <summary>
	/// 创建计算机摩托车
	/// </summary>
	private static void CreateComputerMotos ()
	{
		// Step from one grid slot to the next along the headmost heading; a yaw of 0 gives (0,0,3)
		// and a yaw of 90 gives (3,0,0), and the step is subtracted so later slots sit behind.
		float xMove = vDistance * Mathf.Sin (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y);
		float zMove = vDistance * Mathf.Cos (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y);
		Vector3 position = Vector3.zero;
		computerMotoType.Clear();
		GetComputerMotoType();
		for (int i = 0; i < computerMotoType.Count; i++)
		{
			int index= computerMotoType[i];
			//重新设置computer摩托车种类
			if (StaticConfig.Road[Config.selectedRoad].ClassIndex == 0)
			{
				if (index >= 3)
				{
					index = UnityEngine.Random.Range(1, 4);
				}
			}
			else if (StaticConfig.Road[Config.selectedRoad].ClassIndex == 1)
			{
				if (index == 0)
				{ 
					index = UnityEngine.Random.Range(1, 4);
				}
				else if (index >= StaticConfig.motoCount - 1)
				{
					//竞速赛排除最后一辆车
					index = UnityEngine.Random.Range(1, StaticConfig.motoCount - 1);
				}
			}
			else if (StaticConfig.Road[Config.selectedRoad].ClassIndex == 2)
			{
				if (index == 0)
				{
					//王者之战以上
					index = UnityEngine.Random.Range(2, StaticConfig.motoCount - 1);
				}
				
				// An index remapped in the branch above is already at least 2, so this second test
				// only catches an original 1.
				if (index == 1)
				{
					index = UnityEngine.Random.Range(2, StaticConfig.motoCount);
				}
			}
			
			UnityEngine.Object thisMoto = Resources.Load (string.Format ("Moto/motuo_{0:00}", index + 1));
			// For slot 3 at yaw 0 this gives headmost minus (0,0,9), and because 3 is odd it then
			// adds (3.2,0,0).
			position = headmostMotoPosition - new Vector3 (xMove, 0f, zMove) * i;
			if (i % 2 == 1)
			{
				// This offset is perpendicular to the heading: (3.2,0,0) at yaw 0 and (0,0,-3.2)
				// at yaw 90.
				position += new Vector3 (hDistance * Mathf.Cos (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y), 0, -hDistance * Mathf.Sin (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y));
			}
			
			GameObject objMoto = UnityEngine.Object.Instantiate (thisMoto, position, headmostMotoRotation) as GameObject;
			objMotos.Add (objMoto);
			
			// Computer bikes lose the player's MotoControl and the shadow child, and get a
			// ComputerMoto driven by the same wheel colliders.
			UnityEngine.Object.Destroy (objMoto.GetComponent<MotoControl> ());
			UnityEngine.Object.Destroy (objMoto.transform.FindChild ("MotoShadow").gameObject);
			
			objMoto.name = string.Format ("ComputerMoto_{0:00}", i + 1);
			objMoto.tag = "ComputerMoto";
			
			//计算机碰撞体 
			Transform thisMotoCollider = objMoto.transform.FindChild ("Collider");
			thisMotoCollider.FindChild ("MainBody").gameObject.tag = "ComputerMotoCollider";
			thisMotoCollider.FindChild ("Avoid").gameObject.tag = "ComputerAvoidCollider";
			
			objMoto.AddComponent<ComputerMoto>();
			objMoto.GetComponent<ComputerMoto> ().WheelF = thisMotoCollider.FindChild ("WheelF").GetComponent<WheelCollider> ();
			objMoto.GetComponent<ComputerMoto> ().WheelR = thisMotoCollider.FindChild ("WheelR").GetComponent<WheelCollider> ();
			// Stores the index after remapping, which is the model that was actually loaded.
			objMoto.GetComponent<ComputerMoto>().motoStaticIndex = index;
			//记录电脑摩托在车队中的位置
			objMoto.GetComponent<ComputerMoto>().motoAlignmentIndex = i;
			
			SetMotoDriverSkin(objMoto,index,true);
		}
	}
	
	/// <summary>
	/// 创建玩家摩托车
	/// </summary>
	private static void CreatePlayerMoto ()
	{
		float xMove = vDistance * Mathf.Sin (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y);
		float zMove = vDistance * Mathf.Cos (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y);
		// The player slot index equals computerMotoCount; with 5 computer bikes it lies 15 units
		// back and is shifted sideways because 5 is odd.
		Vector3 position = headmostMotoPosition - new Vector3 (xMove, 0f, zMove) * computerMotoCount;
		if (computerMotoCount % 2 == 1)
		{
			position += new Vector3 (hDistance * Mathf.Cos (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y), 0, -hDistance * Mathf.Sin (Mathf.Deg2Rad * headmostMotoRotation.eulerAngles.y));
		}
		
		UnityEngine.Object thisMoto = Resources.Load (string.Format ("Moto/motuo_{0:00}", Config.selectedMoto + 1));
		playerMoto = UnityEngine.Object.Instantiate (thisMoto, position, headmostMotoRotation) as GameObject;
		objMotos.Add (playerMoto);
		
		playerMoto.name = "PlayerMoto";
		playerMoto.tag = "PlayerMoto";
		
		//玩家碰撞体
		Transform thisMotoCollider = playerMoto.transform.FindChild ("Collider");
		thisMotoCollider.FindChild ("MainBody").gameObject.tag = "PlayerMotoCollider";
		thisMotoCollider.FindChild ("Avoid").gameObject.tag = "PlayerAvoidCollider";
		
		SetMotoDriverSkin(playerMoto, Config.selectedMoto, false);
		playerMoto.GetComponent<MotoControl>().enabled=true;
	}
	
	private static void ChangeCamera ()
	{
		Camera.main.GetComponent<SmoothFollow> ().UpdateTarget (playerMoto.transform);
	}
	
	private static void CreatSmallMap()
	{
		UnityEngine.Object smallMap = Resources.Load ("GamePlay/CameraSmallMap");
		objSmallMap=UnityEngine.Object.Instantiate(smallMap) as GameObject;
		objSmallMap.transform.position=StaticConfig.Road[Config.selectedRoad].SmallMapPosition;
		Vector2 mapSize=StaticConfig.Road[Config.selectedRoad].SmallMapSize;
		// Adds 30 units of margin around the map; a map of (100,60) gives an orthographic size of
		// 45.
		float orthographicSize=mapSize.y+30;
		Rect mapSmallRect;
		if(mapSize.x>mapSize.y)
		{
			// The viewport width keeps the padded map's aspect in pixels; for (100,60) on 1280x720
			// it is 130/90 × 720/1280 × 0.2 ≈ 0.16.
			mapSmallRect=new Rect(0,0.73f,
			                      ((mapSize.x+30)/(mapSize.y+30))*Screen.height/Screen.width*0.20f,0.20f);
		}
		else
		{
			mapSmallRect=new Rect(0,0.63f,
			                      ((mapSize.x+30)/(mapSize.y+30))*Screen.height/Screen.width*0.3f,0.3f);
		}
		objSmallMap.GetComponent<Camera>().orthographicSize=orthographicSize/2;
		objSmallMap.GetComponent<Camera>().rect=mapSmallRect;
	}
	
	/// <summary>
	/// Computer bikes hide PlayerDriver and show ComputerDriver with a random skin; the player bike
	/// only hides ComputerDriver.
	/// </summary>
	private static void SetMotoDriverSkin(GameObject motoObject,int motoIndex,bool isComputer)
	{
		int skinCount=6;
		Transform playerDriver=motoObject.transform.FindChild("PlayerDriver");
		if(playerDriver!=null && isComputer)
		{
			playerDriver.gameObject.SetActive(false);
		}
		Transform computerDriver=motoObject.transform.FindChild("ComputerDriver");
		if(computerDriver!=null)
		{
			if(isComputer)
			{
				// Random.Range(0,6) yields 0 to 5, so skins 1 to 6 are loaded.
				int skinIndex=UnityEngine.Random.Range(0,skinCount)+1;
				computerDriver.renderer.material.mainTexture=Resources.Load("ComputerDriverSkin/cheshou_01_"+skinIndex) as Texture2D;
				computerDriver.gameObject.SetActive(true);
			}
			else
			{
				if(computerDriver.gameObject.activeSelf)
				{
					computerDriver.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Handles levels 0, 1 and 2 once each, in random order, so the order in which each level's
	/// bikes fill the grid changes every race. Each level adds Difficulty[level] entries, and their
	/// total is expected to equal computerMotoCount.
	/// </summary>
	private static void GetComputerMotoType()
	{
		int index;
		List<int> remindDiff = new List<int>();
		remindDiff.Add(0);
		remindDiff.Add(1);
		remindDiff.Add(2);
		for (int i = 0; i < 3; i++)
		{
			
			index = UnityEngine.Random.Range(0, remindDiff.Count);
			GenerateMotoType(remindDiff[index], StaticConfig.Road[Config.selectedRoad].Difficulty[remindDiff[index]]);
			// The levels are distinct values, so removing by value removes exactly the picked
			// entry.
			remindDiff.Remove(remindDiff[index]);
		}
		
		if(computerMotoType.Count!=computerMotoCount)
		{
			Debug.LogError(string.Format("computerMotoType.Count:{0} != computerMotoCount:{1}",computerMotoType.Count,computerMotoCount));
		}
	}
	
	/// <summary>
	/// Level 0 adds models below the player's, level 1 copies the player's, and level 2 adds models
	/// above it, falling back to the player's own model when it is already the last one.
	/// </summary>
	private static void GenerateMotoType(int diffLevel, int count)
	{
		if (diffLevel == 0)
		{
			for (int j = 0; j < count; j++)
			{
				computerMotoType.Add(UnityEngine.Random.Range(0, Config.selectedMoto));
			}
		}
		else if (diffLevel == 1)
		{
			for (int j = 0; j < count; j++)
			{
				computerMotoType.Add(Config.selectedMoto);
			}
		}
		else if (diffLevel == 2)
		{
			for (int j = 0; j < count; j++)
			{
				if (Config.selectedMoto + 1 >= StaticConfig.motoCount)
				{
					computerMotoType.Add(Config.selectedMoto);
				}
				else
				{
					computerMotoType.Add(UnityEngine.Random.Range(Config.selectedMoto + 1, StaticConfig.motoCount));
				}
			}
		}
	}
}
