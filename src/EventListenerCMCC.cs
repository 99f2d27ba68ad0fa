/*
 * Empty component type; it receives no messages and holds no state.
 */
using UnityEngine;

public class EventListenerCMCC : MonoBehaviour
{
}
