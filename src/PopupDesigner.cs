/*
 * Starts the shared AndroidButtonManager instance when this component's Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDesigner : MonoBehaviour
{
	private void Start()
	{
		AndroidButtonManager.it.Start();
	}
}
