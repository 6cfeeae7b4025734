/*
 * Loads the Intro scene on a tap, after setting GameState.nextSceneName to TreeMap. A tap is
 * ignored if the pointer left the item before release. init stores only the manager; stage, star
 * and idx are not used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IntroItem : SYTARABehaviour, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler {

		private TreeMapManager _manager;
		public Button button;
		public bool bExit;
		private Vector3 _position;

		public Vector3 position
		{
			get
			{
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}

		void Awake()
		{
		}


		public void init(TreeMapManager manager, int stage, int star, int idx = 0)
		{
			this._manager = manager;
		}

					
		
		public void OnPointerExit (PointerEventData eventData)
		{
			this.bExit = true;
		}
		
		public void OnPointerDown (PointerEventData eventData)
		{
			this.bExit = false;
		}
		
		public void OnPointerClick (PointerEventData eventData)
		{		
			if(this.bExit == true) {
				return;
			}
			
			this.selectIntro ();
		}

		public void selectIntro()
		{	
			// Assigned before LoadLevel so the value is already in place when the Intro scene
			// starts.
			GameState.nextSceneName = "TreeMap";
			Application.LoadLevel ("Intro");
		}		

}
