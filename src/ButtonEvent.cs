using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonEvent : SYTARABehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField]
	public bool ignoreSound = false;

	public bool enable = true;


	[SerializeField]
    private string soundName = string.Empty;
	[SerializeField]
	public bool autoScale = true;
	[SerializeField]
	public float customScale = 1.1f;
	[SerializeField]
	public float defaultScale = 1f;

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    /// <summary>
    /// Does nothing without a Button on the same object or while it is not interactable, so
    /// disabled buttons neither scale nor play sound.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (button == null || !button.interactable)
            return;

		if(autoScale)
			transform.localScale = new Vector3(customScale, customScale, 1f);

		if(!ignoreSound)
        	SoundManager.it.PlaySFX((soundName != string.Empty) ? soundName : SoundManager.BUTTON);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (button == null || !button.interactable)
            return;

		// Restores defaultScale even when autoScale is off, so a custom defaultScale is applied on
		// the first release.
		transform.localScale = new Vector3(defaultScale, defaultScale, 1f);
    }
}
