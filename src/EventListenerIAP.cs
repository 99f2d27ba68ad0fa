using UnityEngine;

/// <summary>
/// Declares no members, so as a component it adds no behaviour.
/// </summary>
public class EventListenerIAP : MonoBehaviour
{
}
