/*
 * A panel component that serves each of the three tutorial layouts and drives its buttons and
 * slide animations. Init ties it to its owning GameTutorial and the controller, attaches whichever
 * Yes/No/Skip buttons exist and localizes their labels. ShowButton turns the panel into a replay
 * question: Yes slides it down and ends the tutorial through the owner, and No reloads the "Game"
 * scene. Skip asks for confirmation, then resets the tutorial and restores normal play on the
 * controller. MoveUp and MoveDown tween the panel on and off screen and do nothing while it is
 * inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using AldeLia;

public class GameTutorialType : UIBehaviour
{
	#region GameTutorialType 내부 개체 구성 요소 Component members

	public Text txtNo;
	public Text txtYes;
	public Text txtDesc;
	public Button btnNo;
	public Button btnYes;
	public Button btnSkip;
	public Image imgCharacter;
	public Image imgTutorial;
	public GameObject checkNo;
	public GameObject checkYes;
	public GameObject body;
	public GameObject arrow;

	/// <summary>
	/// The two tables pair by index; AdjustPosition(2) puts the body at x 0 and the arrow at x 5.
	/// </summary>
	private float[] bodyPosX = new float[] { 90f, 0f, -90f, -140f };
	private float[] arrowPosX = new float[] { -17f, 5f, -17f, -17f };

	#endregion

	private GameTutorial tutorial;
	private GameController controller;

	public void Init(GameTutorial tutorial, GameController controller)
	{
		this.tutorial = tutorial;
		this.controller = controller;

		// The Yes/No buttons start hidden with their check marks off; ShowButton reveals them.
		if (btnNo != null)
		{
			checkNo.gameObject.SetActive(false);
			btnNo.onClick.AddListener(OnClickNo);
			btnNo.interactable = true;
			btnNo.gameObject.SetActive(false);
		}
		if (btnYes != null)
		{
			checkYes.gameObject.SetActive(false);
			btnYes.onClick.AddListener(OnClickYes);
			btnYes.interactable = true;
			btnYes.gameObject.SetActive(false);
		}
		if (btnSkip != null)
		{
			btnSkip.onClick.AddListener(OnClickSkip);
		}

		Localize();
	}

	/// <summary>
	/// Valid indexes are 1 to 4, matching the four offsets in each table; only the x coordinates
	/// change.
	/// </summary>
	public void AdjustPosition(int index)
	{
		if (this.body == null || this.arrow == null)
		{
			return;
		}

		body.transform.localPosition = new Vector2(bodyPosX[index - 1], body.transform.localPosition.y);
		arrow.transform.localPosition = new Vector2(arrowPosX[index - 1], arrow.transform.localPosition.y);
	}

	#region popup Callback function;
	private void OnClickSkip()
	{
		// Skip does nothing while the game is not in play.
		if (controller != null && controller.isPlay == false)
		{
			return;
		}

		PopupManager.it.Confirm(AppExtensionMethod.Locale(ELocale.TUTO_SKIP.ToString()),
		                        delegate (Hashtable data)
		                        {
		                        	PopupManager.it.RemoveAll();

									if (controller.emojiTutorialStage == true && this.controller.character != null)
									{
										this.controller.character.TotorialActive();
									}
									tutorial.gameObject.SetActive(false);
									tutorial.Reset();
									controller.EndTutorial(false);

									controller.play = false;

									controller.SettingGame();
									controller.topUI.Init(controller);

									// The ease button appears once the selected stage reaches the
									// integer in the "unlock_easebutton" setting; without that
									// setting it stays hidden.
									bool isUnlocked = false;
									if (Statics.Instance.systems.ContainsKey("unlock_easebutton") == true)
									{
										var settings			= Statics.Instance.systems["unlock_easebutton"];
										int unlock				= int.Parse(settings.value);
										isUnlocked				= GameState.selectStage >= unlock;
									}
									controller.ShowEaseButton(isUnlocked);
									controller.isVisibleBlock = true;

									/// 튜토리얼 진행 중 표시 비활성
									controller.isPlayingTutoStage = false;
								},
		                        null,
		                        PopupType.SystemPopup);
	}
	#endregion

	private void Localize()
	{
		if (txtNo != null)
		{
			txtNo.text = AppExtensionMethod.Locale(ELocale.TUTO_ANSWER_NO.ToString());
		}

		if (txtYes != null)
		{
			txtYes.text = AppExtensionMethod.Locale(ELocale.TUTO_ANSWER_YES.ToString());
		}
	}

	public void ShowButton()
	{
		if (txtDesc != null)
		{
			txtDesc.text = AppExtensionMethod.Locale(ELocale.TUTO_REPLAY_QUESTION.ToString());
			// Same text position a step with an image uses.
			txtDesc.transform.localPosition = new Vector3(106, -373, 0);
		}

		if (btnNo != null)
		{
			btnNo.gameObject.SetActive(true);
		}
		if (btnYes != null)
		{
			btnYes.gameObject.SetActive(true);
		}
	}

	private void OnClickYes()
	{
		// Buttons are disabled first so a second click cannot start another sequence.
		DisableAllButtons();
		if (checkYes != null)
		{
			checkYes.gameObject.SetActive(true);
		}
		StartCoroutine("Co_OnClickYes");
	}

	private IEnumerator Co_OnClickYes()
	{

		// The 0.5s lets the check mark show; the 0.6s matches the MoveDown tween.
		yield return new WaitForSeconds(0.5f);
		MoveDown();
		yield return new WaitForSeconds(0.6f);

		tutorial.EndTutorial();
	}

	private void OnClickNo()
	{
		DisableAllButtons();
		if (checkNo != null)
		{
			checkNo.gameObject.SetActive(true);
		}
		StartCoroutine("Co_OnClickNo");
	}

	private IEnumerator Co_OnClickNo()
	{
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("Game");
	}

	private void DisableAllButtons()
	{
		btnNo.interactable = false;
		btnYes.interactable = false;
		tutorial.DisableSkipButton();
	}

	public void MoveUp()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		SoundManager.it.PlayVoice("voice_ingame_tutorial", false);

		// Snaps to local y -356, then tweens the world position to (320, 568).
		this.transform.localPosition = new Vector3(0, -356, 0);
		this.transform.DOMove(new Vector3(320, 568, 0), 0.6f).SetEase(Ease.OutBack);
	}

	public void MoveDown()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		this.transform.DOMove(new Vector3(320, -356, 0), 0.6f).SetEase(Ease.InBack);
	}
}
