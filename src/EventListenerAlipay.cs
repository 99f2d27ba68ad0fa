/*
 * Empty component that gives a scene listener type with no handlers.
 */
using UnityEngine;

public class EventListenerAlipay : MonoBehaviour
{ 
}
