/*
 * Defines the numeric message types and the inbox popup with its Heart and Gift tabs. PrevOpen
 * localizes the texts, wires the buttons, shows the login prompt for guests, selects the Heart
 * tab, links the list controller back to the popup and loads the heart box. Tab clicks recolor the
 * labels, swap the selection indicators and reload the list for the chosen box.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using AldeLia;

/// <summary>
/// Values compared against the parsed m_type of server messages; 0 is treated elsewhere as no
/// message type.
/// </summary>
public static class EMessageType
{
	public const int REQUEST_HEART = 1;
	public const int RESPONSE_HEART = 2;

	public const int COLLECTION_REWARD = 51;
	public const int DIRECT_GIFT = 52;
	public const int CONNECTION_REWARD = 56;
	public const int INVITE_REWARD = 59;
	public const int GIANT_GIFT = 63;
	public const int COMMEBACK_USER = 64;
	public const int PRE_RESERVATION_REWARD = 65;
}

[Popup(prefab_path="Common_Asset/Prefab/Popup/PopupMessageBox/PopupMessageBox")]
public class PopupMessageBox : BasePopup {

	private enum BTN { Heart = 0, Gift };
	/// <summary>
	/// Eight-hex-digit color strings passed to SetTextColor for the unselected and selected tab
	/// labels.
	/// </summary>
	private const string NORMAL_COLOR = "A86F43FF";
	private const string HIGHLIGHT_COLOR = "FFF943FF";

	[SerializeField] private GameObject[] imgLines;

	public Text txtTitle;
	public Button btnClose;
	public Button btnHeart, btnGift;
	public Image heartSelected, giftSelected;

	// 하트/선물 분리 Ver
	public Text heartBtnLabel, giftBtnLabel;
	public Text txtNoMsg;
	public GameObject NoMsgObject;

	public Text txtMsgKeepTime;
	public Button btnGetAll_ON, btnGetAll_OFF;
	public Text txtGetAll_ON, txtGetAll_OFF;
    public MessageBoxList listController;

    public GameObject loginNeeded;
    public Text txtLoginNeeded;
    public Button btnLogin;

    /// <summary>
    /// Skipped while a re-login is already under way. Confirming creates a new GameObject hosting a
    /// MigrationHandler and starts its Login.
    /// </summary>
    public static void ReLineLogin()
    {
        if(AppManager.it.isReLogin)
        {
            return;
        }

        PopupManager.it.Confirm(
            ELocale.MSG_CONFIRM_LINE_LOGIN.ToString().Locale(), 
            (Hashtable) => {
                GameObject obj = new GameObject();
                MigrationHandler mh = obj.AddComponent<MigrationHandler>();
                mh.Login();
            }, 
            null, 
            PopupType.SystemPopup);
    }

	protected override void PrevOpen()
	{
		txtTitle.text = ELocale.TTL_MESSAGE.ToString().Locale();
		txtNoMsg.text = ELocale.DESC_EMPTY_MESSAGE.ToString().Locale();
		txtMsgKeepTime.text = ELocale.DESC_MSG_KEEP_TIME.ToString().Locale();

		//	모두 수령하기 	
		txtGetAll_ON.text = ELocale.BTN_ACCEPT_ALL.ToString().Locale();
		txtGetAll_OFF.text = ELocale.BTN_ACCEPT_ALL.ToString().Locale();
		btnClose.onClick.AddListener(OnClose);
		btnHeart.onClick.AddListener(OnClickHeartBox);
		btnGift.onClick.AddListener(OnClickGiftBox);
		btnGetAll_ON.onClick.AddListener(listController.AcceptAllMessage);

        if(Sns.Instance.isGuest)
        {
            txtLoginNeeded.text = ELocale.DESC_LINE_LOGIN_NEEDED_2.ToString().Locale();
            btnLogin.onClick.AddListener(ReLineLogin);
        }
        else
        {
            loginNeeded.SetActive(false);
        }

        ChangeTextColor(heartBtnLabel, HIGHLIGHT_COLOR, ELocale.NAME_HEART.ToString().Locale());
        ChangeTextColor(giftBtnLabel, NORMAL_COLOR, ELocale.TTL_GIFT_BOX.ToString().Locale());

        // The result is ignored here; the indicators are set directly on the next lines.
        BtnSelected(BTN.Heart);

        ((Image)heartSelected).gameObject.SetActive(true);
        ((Image)giftSelected).gameObject.SetActive(false);

			// msgBox must be assigned before UpdateList, because UpdateList writes to the popup's
			// buttons and notice objects.
			listController.msgBox = this;
			SetGetAllButtonState(false);

			listController.UpdateList(MessageManager.MessageBoxType.Heart);

		// imgLines needs at least three entries: index 0 for no language or any language not
		// listed, 1 for ja and 2 for zh-Hant.
		for(int i = 0 ; i < imgLines.Length ; i++)
			imgLines[i].gameObject.SetActive(false);

			if(PopupLanguage.GetUserLanguage().IsNullOrEmpty())
			{
				imgLines[0].gameObject.SetActive(true);
			}
			else
			{
				switch(PopupLanguage.GetUserLanguage())
				{
				case "ja" : 		
					imgLines[1].gameObject.SetActive(true);
					break;
				case "zh-Hant" : 	
					imgLines[2].gameObject.SetActive(true);
					break;
				default : 			
					imgLines[0].gameObject.SetActive(true);
					break;
				}
			}

		base.PrevOpen();
	}

	/// <summary>
	/// Exactly one of the two buttons is visible, and only the ON button has the accept-all
	/// listener.
	/// </summary>
	public void SetGetAllButtonState(bool isOn)
	{
		btnGetAll_ON.gameObject.SetActive(isOn);
		btnGetAll_OFF.gameObject.SetActive(!isOn);
	}

	private void ChangeTextColor(Text inText, string InColorCode, string inDesc)
	{
		inText.text = inDesc.SetTextColor(InColorCode);
	}

	/// <summary>
	/// Does nothing if the Heart tab is already selected, so repeated taps do not rebuild the list.
	/// </summary>
	private void OnClickHeartBox()
	{
		if(BtnSelected(BTN.Heart))
		{
			ChangeTextColor(heartBtnLabel, HIGHLIGHT_COLOR, ELocale.NAME_HEART.ToString().Locale());
			ChangeTextColor(giftBtnLabel, NORMAL_COLOR, ELocale.TTL_GIFT_BOX.ToString().Locale());
			SYTARADebug.Log(string.Format("[{0}] Show Heart Box", name));
			((Image)heartSelected).gameObject.SetActive(true);
			((Image)giftSelected).gameObject.SetActive(false);
			listController.UpdateList(MessageManager.MessageBoxType.Heart);
			listController.Reload();
		}
	}

	private void OnClickGiftBox()
	{
		if(BtnSelected(BTN.Gift))
		{
			ChangeTextColor(heartBtnLabel, NORMAL_COLOR, ELocale.NAME_HEART.ToString().Locale());
			ChangeTextColor(giftBtnLabel, HIGHLIGHT_COLOR, ELocale.TTL_GIFT_BOX.ToString().Locale());
			SYTARADebug.Log(string.Format("[{0}] Show Gift Box", name));
			((Image)heartSelected).gameObject.SetActive(false);
			((Image)giftSelected).gameObject.SetActive(true);
			listController.UpdateList(MessageManager.MessageBoxType.Gift);
			listController.Reload();
		}
	}

	/// <summary>
	/// Returns true only when the indicator for the requested tab is not active, that is, when the
	/// tab is switching.
	/// </summary>
	private bool BtnSelected(BTN inBtn)
	{
		if(inBtn == BTN.Heart && !((Image)heartSelected).IsActive())
			return true;
		else if(inBtn == BTN.Gift && !((Image)giftSelected).IsActive())
			return true;

		return false;
	}

	void OnClose()
	{
		Exit(true);
	}
}
