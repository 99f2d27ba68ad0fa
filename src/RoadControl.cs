/*
 * Spawns two RoadFire effects beside the StartingLine once the player's driven position meets the
 * distance test, parenting them to the road. Later, when the game-over screen is enabled, it
 * destroys every object tagged RoadFire exactly once.
 */
using UnityEngine;

public class RoadControl : MonoBehaviour {
	
	private GameObject roadFire;
	private bool showRoadFire=false;
	private bool hasDestroied=false;
	private Vector3 roadFirePos1=Vector3.zero;
	private Vector3 roadFirePos2=Vector3.zero;
	
	// Use this for initialization
	void Awake () {
		roadFire=Resources.Load("Misc/RoadFire") as GameObject;
		Transform t=transform.FindChild("StartingLine");
		// The offsets are local to StartingLine, 4.5 units to each side and 4 down.
		roadFirePos1=t.TransformPoint (-4.5f,-4,0);
		roadFirePos2=t.TransformPoint (4.5f,-4,0);
	}
	
	void Start () {
		
	}
	
	void Update () {
		if(!showRoadFire)
		{
			// Both conditions must hold: the player is more than 15 past startPosition and more
			// than endPosition minus 15.
			if(MotoAI.playerDrivedPosition>MotoAI.startPosition+15 && MotoAI.playerDrivedPosition>MotoAI.endPosition-15)
			{
				showRoadFire=true;
				GameObject objFire1=(GameObject)Instantiate(roadFire,roadFirePos1,roadFire.transform.rotation);
				objFire1.transform.parent=transform;
				GameObject objFire2=(GameObject)Instantiate(roadFire,roadFirePos2,roadFire.transform.rotation);
				objFire2.transform.parent=transform;
			}
		}
		else
		{
			if(!hasDestroied && GUIGameOver.isEnabled)
			{
				hasDestroied=true;
				GameObject[] fires=GameObject.FindGameObjectsWithTag("RoadFire");
				foreach(GameObject fire in fires)
				{
					Destroy (fire);
				}
			}
		}
	}
}
