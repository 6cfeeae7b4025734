/*
 * Gives a Toggle on the same object press feedback. On pointer down it enlarges the object to
 * customScale and plays a sound; on pointer up it restores unit scale. Both handlers do nothing
 * when the Toggle is missing or not interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleEvent : SYTARABehaviour, IPointerDownHandler, IPointerUpHandler {

	#region Event Handling



	[SerializeField] public bool autoScale = true;
  [SerializeField] public float customScale = 1.1f;
  [SerializeField] private string soundName = string.Empty;

	Toggle button = null;

  [SerializeField] private bool ignoreSound = false;
  public bool enable = true;

  private void Awake() {
		button = this.GetComponent<Toggle>();
	}

	#endregion



	#region Delegate



	#region IPointerDownHandler member



	public void OnPointerDown( PointerEventData eventData ) {
		if( button == null || button.interactable == false ) {
			return;
		}

		if( autoScale ) {
      this.transform.localScale = new Vector3(customScale, customScale, 1);
		}

    if(!ignoreSound)
    {
      // An empty soundName falls back to SoundManager.BUTTON.
      SoundManager.it.PlaySFX((soundName != string.Empty) ? soundName : SoundManager.BUTTON, false);
    }
	}



	#endregion

	#region IPointerUpHandler member



	public void OnPointerUp( PointerEventData eventData ) {
		if( button == null || button.interactable == false ) {
			return;
		}

		// Restored even when autoScale is off.
		this.transform.localScale = Vector3.one;

	}

	#endregion



	#endregion

}
