/*
 * Partial interface letting callers fetch a Unity Component of type T through GetComponent.
 */
using UnityEngine;
public partial interface ISTZBehaviour
{
	T GetComponent<T>() where T : Component;
}
