/*
 * Drives the on-screen tutorial layer: a full-screen button, a speech balloon with optional tails
 * and character art, and an animated arrow. Each tap, unless ignoreTouch is set, counts a step and
 * asks the linked PopupTutorial to run the state that matches its current tutorialKind.
 * ShowBalloon and ShowMonkey place and fill the balloon, and ShowArrow and HideArrow toggle the
 * pointer.
 */
#pragma warning disable 0414
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


    /// <summary>
    /// 튜토리얼 오브젝트
    /// </summary>
    public class TutorialObject : UIBehaviour 
    {
        /// <summary>
        /// Set in the inspector; when it is null, taps do nothing beyond the ignoreTouch check.
        /// </summary>
        [SerializeField] private PopupTutorial popupTutorial;

        public Button btnTutorial; 
        public GameObject balloonObject;
        public Image balloon;
        public Image balloonTopTail;
        public Image balloonBottomTail;
        public Text descText;
        public Image[] characterImgs;
        public AnimationController arrow;
        /// <summary>
        /// While true, taps on btnTutorial are ignored.
        /// </summary>
        public bool ignoreTouch;
        /// <summary>
        /// Counts taps that reached a known tutorialKind; Awake sets it to 0.
        /// </summary>
        public int step;
       

        protected override void Awake()
        {
            base.Awake();

            step = 0;

            btnTutorial.onClick.AddListener(OnNext);
            // The balloon and the arrow stay hidden until a Show method is called.
            balloonObject.SetActive(false);
			arrow.gameObject.SetActive(false);
        }

        private void OnNext()
        {
            if (ignoreTouch)
            {
                return;
            }
          
            if (popupTutorial != null)
            {
                // Each known kind increments step before calling its state method; any other kind
                // changes nothing.
                switch (popupTutorial.tutorialKind)
                {
                    case PopupTutorial.TutorialKind.Gacha:
                        step++;
                        popupTutorial.SetGachaState();
                        break;
                    case PopupTutorial.TutorialKind.GachaIng:
                        step++;
                        popupTutorial.SetGachaIngState();
                        break;
                    case PopupTutorial.TutorialKind.Equip:
                        step++;
                        popupTutorial.SetEquipState();
                        break;
                    case PopupTutorial.TutorialKind.EquipIng:
                        step++;
                        popupTutorial.SetEquipIngState();
                        break;
                    case PopupTutorial.TutorialKind.Mix:
                        step++;
                        popupTutorial.SetMixState();
                        break;
                    case PopupTutorial.TutorialKind.Upgrade:
                        step++;
                        popupTutorial.SetUpGradeState();
                        break;
                    case PopupTutorial.TutorialKind.UpgradeIng:
                        step++;
                        popupTutorial.SetUpGradeIngState();
                        break;
                    case PopupTutorial.TutorialKind.End:
                        step++;
                        popupTutorial.SetEndState();
                        break;
                }
            }
        }

        public void ShowBalloon(string desc, PopupTutorial.BalloonDir dir, Vector2 pos)
        {
            // All character art is hidden, because a plain balloon shows no character.
            for (int i = 0; i < characterImgs.Length; i++)
            {
                characterImgs[i].enabled = false;
            }
            
            balloonObject.SetActive(true);
            balloonTopTail.gameObject.SetActive(false);
            balloonBottomTail.gameObject.SetActive(false);
            // Up shows the top tail and Down the bottom tail; any other direction shows no tail.
            switch (dir)
            {
                case PopupTutorial.BalloonDir.Up:
                    balloonTopTail.gameObject.SetActive(true);
                    break;
                case PopupTutorial.BalloonDir.Down:
                    balloonBottomTail.gameObject.SetActive(true);
                    break;
            }
            descText.text = desc;
            // pos is a local position relative to the balloon's parent.
            balloonObject.transform.localPosition = pos;
        }

        public void ShowMonkey(string desc, PopupTutorial.CharacterKind characterKind = PopupTutorial.CharacterKind.Normal)
        {
            balloonObject.SetActive(true);
            
            balloonBottomTail.gameObject.SetActive(true);

            for (int i = 0; i < characterImgs.Length; i++)
            {
                characterImgs[i].enabled = false;
            }

            // The enum value indexes characterImgs, so the array order must match the enum's
            // values.
            characterImgs[(int)characterKind].enabled = true;
            balloonTopTail.gameObject.SetActive(false);

            // The arrow is hidden for character dialogue.
            arrow.gameObject.SetActive(false);
            descText.text = desc;

            // Unlike ShowBalloon, the position is fixed at 200 units above the parent's origin.
            balloonObject.transform.localPosition = new Vector2(0, 200);
        }

        public void HideBalloon()
        {
            balloonObject.SetActive(false);
        }

        public void ShowArrow(Vector2 pos)
        {
            arrow.gameObject.SetActive(true);
            arrow.transform.localPosition = pos;
            // A large sibling index moves the arrow to the last place among its siblings, so it
            // draws on top of them.
            arrow.transform.SetSiblingIndex(10000);
            arrow.Play("ani_arrow_clip"); 
        }

        public void HideArrow()
        {
            arrow.gameObject.SetActive(false);
        }
    }
