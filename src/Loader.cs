/*
 * Empty Unity component base; the popup subclass adds nothing of its own.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	void Start() { }
	
	void Update() { }
}

public class PopupLoader : Loader
{
}
