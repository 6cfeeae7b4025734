/*
 * Drives one hurdle marker on the tree map. The ObjectInfo overload of init copies the hurdle
 * type, number, position and image index from a shared ObjectInfo, enables one of several images
 * and, for hurdles at or beyond the current episode, starts a bobbing balloon. A tap goes through
 * the pointer handlers to selectHurdle, which ignores input during events, while popups are open
 * or while the character moves. Otherwise it opens either an episode-unlock popup or a daily
 * reward popup. reset marks the ObjectInfo hidden, drops the manager references and parks the item
 * at GameState.HIDE_POS.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HurdleItem : SYTARABehaviour, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler {

		public enum HurdleType
		{
			Chapter,
			Episode,
			Update,
			Reward,
		}

		[SerializeField]
		private Image[] imgs;
		public Button button;
		public GameObject balloon;
		private TreeMapManager treeMapManager;
		private EventTreeMapManager eventTreeMapManager;
		private int _hurdleNum;
		private Vector3 _position;
		/// <summary>
		/// Set on pointer exit and cleared on pointer down, so a press that leaves the item before
		/// release is not treated as a tap.
		/// </summary>
		public bool bExit;
		private bool show = false;
		public ObjectInfo objectInfo;
		public HurdleType hurdleType;
		public AnimationController balloonEffect;
		/// <summary>
		/// Copied from ObjectInfo.index by the ObjectInfo overload of init. selectHurdle maps 1 and
		/// 3 to an episode reward and every other value to a chapter reward.
		/// </summary>
		private int index;
		private Vector3 balloonBasePos;

		public int hurdleNum
		{
			get
			{
				return this._hurdleNum;
			}
			set
			{
				this._hurdleNum = value;
			}
		}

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
			if(balloon != null) {
				// Captured once so that init can return the balloon to this rest position before
				// it starts a new bob tween.
				balloonBasePos = balloon.transform.localPosition;
			}
		}


		public void init(TreeMapManager manager, EventTreeMapManager eventManager, ObjectInfo info)
		{
			treeMapManager = manager;
			eventTreeMapManager = eventManager;
			this.hurdleType = info.hurdleType;
			this.hurdleNum = info.hurdleNum;
			if(balloon != null) {
				// Stops any bob tween left from an earlier init, so tweens don't stack and each
				// bob starts from the base position.
				balloon.transform.DOKill();
				balloon.transform.localPosition = balloonBasePos;
				balloonEffect.gameObject.SetActive(false);
				balloon.SetActive (true);
				// Example: with currentEpisode 3, hurdles 3 and above bob 5 units up and back
				// every 0.5 s without end. Hurdle 2, or any last-episode hurdle, hides the balloon
				// instead.
				if(this.hurdleNum >= GameState.currentEpisode && info.lastEpisodeHurdle == false) {
					Vector2 pos = balloon.transform.localPosition;
					pos.y += 5f;
					balloon.transform.DOLocalMoveY (pos.y, 0.5f).SetLoops (-1, LoopType.Yoyo);
				}
				else
				{
					balloon.SetActive (false);
				}
			}
			this.objectInfo = info;
			this.objectInfo.show = true;
			this.position = info.position;
			this.transform.localPosition = this.position;

			index = info.index;
			if(imgs != null)
			{
				for(int i = 0; i < imgs.Length; i++) {
					imgs[i].enabled = false;
				}
				// info.index must be a valid index into imgs; only that image stays enabled.
				imgs[info.index].enabled = true;
			}

		}

		public void changeSprite(int index)
		{
			if(imgs != null)
			{
				for(int i = 0; i < imgs.Length; i++) {
					imgs[i].enabled = false;
				}
				imgs[index].enabled = true;
			}
		}

		public void reset()
		{
			this.objectInfo.show = false;

			treeMapManager = null;
			eventTreeMapManager = null;

			for(int i = 0; i < imgs.Length; i++)
			{
				imgs[i].enabled = false;
			}

			this.hurdleType = HurdleType.Chapter;
			this.hurdleNum  = 0;

			name = "hurdle_item_not_use";
			this.transform.localPosition = GameState.HIDE_POS;
		}

		/// <summary>
		/// Sets the type, number and managers without touching position or images, and wires the
		/// button click to selectHurdle.
		/// </summary>
		public void init(HurdleType type, int hurdle, TreeMapManager manager, EventTreeMapManager eventManager) 
		{
			this.hurdleType = type;
			this.hurdleNum = hurdle;
			this.treeMapManager = manager;
			this.eventTreeMapManager = eventManager;
			button.onClick.AddListener(selectHurdle);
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

			this.selectHurdle ();
		}

		public void selectHurdle()
		{
			//イベント中は
			if (GameState.isEventStage)
			{
				return;
			}
			if(PopupManager.it.displayedPopUpCount > 0)
			{
				return;		
			}

			//移動中は入力不可
			if(treeMapManager != null && (this.treeMapManager.pinkyMove == true || this.treeMapManager.pinkyManager._targetStageNumList.Count > 0 ))
			{
				return;
			}

			if(eventTreeMapManager != null && (this.eventTreeMapManager.pinkyMove == true || this.eventTreeMapManager.pinkyManager._targetStageNumList.Count > 0 ))
			{
				return;
			}

			GameUserData gameUserData = GameUserData.it;
			
			int numOfStage = DataManager.it.NumOfStage();
			
			int lastStage = Mathf.Clamp(gameUserData.lastStage, 1, numOfStage);
			
			bool bHurdle = gameUserData.InHurdle(lastStage);


			if(gameUserData.lastStage >= DataManager.it.NumOfStage())
			{
				this.hurdleType = HurdleType.Update;
			}

			if (this.objectInfo.lastEpisodeHurdle)
			{
				// targetStage is the stage after lastStage, and the popup type is Update here
				// whatever hurdleType holds.
				Hashtable h = SYTARACommon.Hash("targetStage", gameUserData.lastStage + 1, "manager", this.treeMapManager, "eventManager", this.eventTreeMapManager, "hurdleNum", this.hurdleNum, "type",HurdleType.Update);
				PopupManager.it.Show (typeof(PopupEpisodeUnlock), null, h, PopupType.BasicPopup);
			}
			else
			{
				// Example: hurdle 2 responds only while lastStage is at most twice
				// HURDLE_STAGE_GAP; past that point a tap does nothing.
				if(gameUserData.lastStage > this.hurdleNum * TreeMapManager.HURDLE_STAGE_GAP) //非点灯
				{
					return;
				}


				PopupDailyReward.RewardType rType = PopupDailyReward.RewardType.CHAPTER_CLEAR;
				switch (this.index)
				{
				case 1:
				case 3:
					rType = PopupDailyReward.RewardType.EPISODE_CLEAR;
					break;
				}

				Hashtable h = SYTARACommon.Hash("type", (int)rType, "enableBackKey",true, "play", false);
				PopupManager.it.Show (typeof(PopupDailyReward), null, h, PopupType.BasicPopup);
			}
		}

}
