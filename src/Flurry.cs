using UnityEngine;

/// <summary>
/// Unity calls Start once before this component's first Update.
/// </summary>
public class Flurry : MonoBehaviour
{
	private string flurryKey;
	
	// Use this for initialization
	void Start ()
	{
		
	}
}
