/*
 * Opens the starter event popup as a basic popup when its button is clicked.
 */
using UnityEngine.UI;

public class StarterRewardIcon : SYTARABehaviour {
	
	public Button btnButton = null;
	
	void Start()
	{
		btnButton.onClick.AddListener(() => {
			PopupManager.it.Show(typeof(PopupStarterEvent), null, null, PopupType.BasicPopup);
		});
	}  
}
