// Stand-in for the UniWebView plugin: a web view that shows nothing and logs what it is asked to do.
using System;
using UnityEngine;

public struct UniWebViewEdgeInsets
{
	public int top, left, bottom, right;

	public UniWebViewEdgeInsets(int top, int left, int bottom, int right)
	{
		this.top = top;
		this.left = left;
		this.bottom = bottom;
		this.right = right;
	}
}

public static class UniWebViewHelper
{
	public static int screenHeight { get { return Screen.height; } }
}

public class UniWebView : MonoBehaviour
{
	public UniWebViewEdgeInsets insets;

	public void Load(string url)
	{
		Debug.Log("[UniWebView] Load " + url);
	}

	// direction is a UniWebViewTransitionEdge (declared in the game's own code, which this assembly cannot see).
	public void Hide(bool fade, Enum direction, float duration, Action finishAction)
	{
		Debug.Log("[UniWebView] Hide");
		if (finishAction != null) finishAction();
	}
}
