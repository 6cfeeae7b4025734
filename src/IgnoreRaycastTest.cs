/*
 * Makes its UI object fail every canvas raycast, so pointer hits pass through it.
 */
using UnityEngine;

public class IgnoreRaycastTest : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) 
	{
		return false;
	}
}
