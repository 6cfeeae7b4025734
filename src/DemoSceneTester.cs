using UnityEngine;

/// <summary>
/// Scene test hook whose only work is the call made in Start.
/// </summary>
public class DemoSceneTester : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		TestUrlImage ();
	}
	
	private void TestUrlImage ()
	{
	}
}
