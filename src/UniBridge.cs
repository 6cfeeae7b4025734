/*
 * Web view orientation and transition edge enums; for the edge, None is 0.
 */
using UnityEngine;
public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}
public enum UniWebViewTransitionEdge
{
	None,
	Top,
	Left,
	Bottom,
	Right
}
