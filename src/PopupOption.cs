/*
 * Builds the options popup. It sets the toggles from saved preferences and the alert manager,
 * wires every button and toggle to a handler, marks the current language flag, and fills in labels
 * and version info. The sound and effect toggles write mute flags to PlayerPrefs and the sound
 * manager. The message and push toggles update the alert manager and sync with the server or the
 * SDK. The other buttons open further popups or SDK boards. Localize reads the systems table for
 * the market URL, the latest market version and the data version.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupOption")]
public class PopupOption : BasePopup
{
	[SerializeField]
	Button btnClose;

	[SerializeField]
	Button btnNotice;

	[SerializeField]
	Button btnEvent;

	[SerializeField]
	Button btnHelp;

	[SerializeField]
	Button btnHowto;

	[SerializeField]
	Button btnLanguage;

	[SerializeField]
	Button btnResource;

	[SerializeField]
	Button btnUpdate;

	[SerializeField]
	Toggle btnSound;

	[SerializeField]
	Toggle btnEffect;

	[SerializeField]
	Toggle btnMessage;

	[SerializeField]
	Toggle btnPush;

	[SerializeField]
	Text txtUpdate;

	[SerializeField]
	Text txtTitle;

	[SerializeField]
	Text txtSound;

	[SerializeField]
	Text txtEffect;

	[SerializeField]
	Text txtMessage;

	[SerializeField]
	Text txtPush;

	[SerializeField]
	Text txtNotice;

	[SerializeField]
	Text txtEvent;

	[SerializeField]
	Text txtHelp;

	[SerializeField]
	Text txtHowto;

	[SerializeField]
	Text txtLanguage;

	[SerializeField]
	Text txtResource;

	[SerializeField]
	Text txtLastVersion;

	[SerializeField]
	Text txtLastVersion_Input;

	[SerializeField]
	Text txtCurVersion;

	[SerializeField]
	Text txtCurVersion_Input;

	[SerializeField]
	Text txtUserID;

	[SerializeField]
	Text txtUserID_Input;
    	
	[SerializeField]
	Text txtDataVersion;

	[SerializeField]
	Text txtDataVersion_Input;

	[SerializeField] 
	GameObject imgKo;
	[SerializeField]
	GameObject imgJa;
	[SerializeField]
	GameObject imgEn;
	[SerializeField]
	GameObject imgTh;
	[SerializeField]
	GameObject imgZhTrad;

	/// <summary>
	/// Filled by Localize from the market_url_aos system entry.
	/// </summary>
	string marketURL;

	protected override void Initialize()
	{
		//Toggle
		btnSound.isOn = PlayerPrefs.GetInt("MuteBGM") == 0;
		// Toggles are set before their listeners are added below, so these starting values do not
		// trigger the handlers. A saved value of 0 means not muted.
		btnEffect.isOn = PlayerPrefs.GetInt("MuteSFX") == 0;
		bool pushEnabled = AlertManager.Instance.pushEnabled;
		btnPush.isOn = pushEnabled;
		bool statusMsg = AlertManager.Instance.messageEnabled;
		btnMessage.isOn = statusMsg;


		btnClose.onClick.AddListener(OnSelectClose);
		btnNotice.onClick.AddListener(OnSelectNotice);
		btnEvent.onClick.AddListener(OnSelectEvent);
		btnHelp.onClick.AddListener(OnSelectHelp);
		btnHowto.onClick.AddListener(OnSelectHowto);
		btnLanguage.onClick.AddListener(OnSelectLanguage);
		btnResource.onClick.AddListener(OnSelectPurchaseInfo);
		btnUpdate.onClick.AddListener(OnSelectUpdate);
		btnSound.onValueChanged.AddListener(OnSelectSound);
		btnEffect.onValueChanged.AddListener(OnSelectEffet);
		btnMessage.onValueChanged.AddListener(OnSelectMessage);
		btnPush.onValueChanged.AddListener(OnSelectPush);

		// All flags are hidden first so that only the matching one shows. Any code other than ko,
		// ja, th or zh-Hant falls back to the English flag.
		imgKo.SetActive(false);
		imgJa.SetActive(false);
		imgEn.SetActive(false);
		imgTh.SetActive(false);
		imgZhTrad.SetActive(false);
		string cLanguage = PopupLanguage.GetUserLanguage();

		if (cLanguage == "ko")
		{
			imgKo.SetActive(true);
		}
		else if (cLanguage == "ja")
		{
			imgJa.SetActive(true);
		}
		else if (cLanguage == "th")
		{
			imgTh.SetActive(true);
		}
		else if (cLanguage == "zh-Hant")
		{
			imgZhTrad.SetActive(true);
		}
		else
		{
			imgEn.SetActive(true);
		}


		// Unregistered users see the fixed text ME instead of a numeric ID.
		if (GameUserData.it.isRegisterUser)
		{
			txtUserID_Input.text = GameUserData.it.userID.ToString();
		}
		else
		{
			txtUserID_Input.text = "ME";

		}

		Localize();
	}

	void Localize()
	{
		string recentVersion = string.Empty;
		string currentVersion = Config.CLIENT_VERSION.ToString();

		// One pass over the systems table picks up the market URL and the latest market version.
		// If either key is absent, marketURL stays null or recentVersion stays empty.
		foreach (string key in Statics.Instance.systems.Keys)
		{
			switch (key)
			{
				case "market_url_aos":
					{
						marketURL = Statics.Instance.systems[key].value.ToString();
					}
					break;
				case "aos_market_version":
					{
						recentVersion = Statics.Instance.systems[key].value.ToString();
						txtLastVersion_Input.text = recentVersion;
					}
					break;
			}
		}

		// The update button is shown only when CompareVersionLessThan finds the client version
		// below the market version. If either version is empty, the button keeps its prefab state.
		if (recentVersion != string.Empty && currentVersion != string.Empty)
		{
			if (SYTARACommon.CompareVersionLessThan(currentVersion, recentVersion))
			{
				btnUpdate.gameObject.SetActive(true);
			}
			else
			{
				btnUpdate.gameObject.SetActive(false);
			}
		}

		txtCurVersion_Input.text = currentVersion;

		txtTitle.text = ELocale.TTL_OPTION.ToString().Locale();
		txtSound.text = ELocale.DESC_OPTION_MUSIC.ToString().Locale();
		txtEffect.text = ELocale.DESC_OPTION_FX.ToString().Locale();
		txtMessage.text = ELocale.DESC_OPTION_MESSAGE.ToString().Locale();
		txtPush.text = ELocale.NAME_PUSH.ToString().Locale();
		txtNotice.text = ELocale.DESC_OPTION_NOTICE.ToString().Locale();
		txtEvent.text = ELocale.DESC_OPTION_EVENT.ToString().Locale();
		txtHelp.text = ELocale.DESC_OPTION_HELP.ToString().Locale();
		txtHowto.text = ELocale.DESC_OPTION_GAMERULE.ToString().Locale();
		txtLanguage.text = ELocale.DESC_OPTION_LANGUAGE.ToString().Locale();
		txtResource.text = ELocale.TTL_RESOURCES.ToString().Locale();
		txtUpdate.text = ELocale.NAME_UPDATE.ToString().Locale();
		txtLastVersion.text = ELocale.NAME_LAST_VERSION.ToString().Locale();
		txtCurVersion.text = ELocale.NAME_CURRENT_VERSION.ToString().Locale();

		txtUserID.text = ELocale.DESC_USER_ID.ToString().Locale();
		txtDataVersion.text = ELocale.DESC_DATA_VERSION.ToString().Locale();

		txtDataVersion_Input.text = GetSystemDataVersion();
	}

	/// <summary>
	/// Returns the static_version entry, or the literal text none when the table lacks that key.
	/// </summary>
	string GetSystemDataVersion()
	{
		foreach (string key in Statics.Instance.systems.Keys)
		{
			if (key == "static_version")
			{
				return Statics.Instance.systems[key].value.ToString();
			}

		}
		return "none";
	}
	
	void OnSelectClose()
	{
		Exit();
	}

	void OnSelectNotice()
	{
		LineSDK.TridentSDKManager.Instance.ShowBoard(Trident.LCNoticeServiceBoardCategory.LCNoticeBoardNotice);
	}

	void OnSelectEvent() 
	{
		// Passes false for isCheckShowToday, unlike the default. It shows the event popup with the
		// list, or an alert when the result is null because nothing qualified.
		System.Collections.Generic.List<ServerStatic.LineGameNotice> list =
			PopupNotice.GetAvailableNotice(false);

		if (list != null)
		{
			Hashtable data = SYTARACommon.Hash(
				"noticeList", list
				);

			PopupManager.it.Show(typeof(PopupEventNotice), param: data);
		}
		else
		{
			PopupManager.it.Alert(ELocale.DESC_EVENT_NULL.ToString().Locale());
		}
	}

	void OnSelectHelp()
	{
		LineSDK.TridentSDKManager.Instance.ShowBoard(Trident.LCNoticeServiceBoardCategory.LCNoticeBoardHelp);
	}

	void OnSelectHowto()
	{
		PopupManager.it.Show(typeof(PopupHowToPlay));
	}
		
	void OnSelectLanguage()
	{		
		PopupManager.it.Show(typeof(PopupLanguage));
	}

	void OnSelectPurchaseInfo()
	{
		PopupManager.it.Show(typeof (PopupPurchaseInfo));
		return;
	}

	void OnSelectUpdate()
	{
	}

	void OnSelectSound(bool value)
	{
		// MuteBGM stores 0 when music is on and 1 when it is off, the same encoding Initialize
		// reads. OnSelectEffet makes the matching calls with false as the first SetMuteState
		// argument.
		if (value == true)
		{
			SoundManager.it.SetMuteState(true, true);
			btnSound.isOn = true;
			PlayerPrefs.SetInt("MuteBGM", 0);
			SoundManager.it.SetMuteState(true, false);
		}
		else
		{
			SoundManager.it.SetMuteState(true, false);
			btnSound.isOn = false;
			PlayerPrefs.SetInt("MuteBGM", 1);
			SoundManager.it.SetMuteState(true, true);
		}
	}


	void OnSelectEffet(bool value)
	{
		// MuteSFX uses the same encoding as MuteBGM: 0 for on, 1 for off.
		if (value == true)
		{
			SoundManager.it.SetMuteState(false, true);
			btnEffect.isOn = true;
			PlayerPrefs.SetInt("MuteSFX", 0);
			SoundManager.it.SetMuteState(false, false);
		}
		else
		{
			SoundManager.it.SetMuteState(false, false);
			btnEffect.isOn = false;
			PlayerPrefs.SetInt("MuteSFX", 1);
			SoundManager.it.SetMuteState(false, true);
		}
	}

	void OnSelectMessage(bool value)
	{
		

		// Turning messages off waits for a confirmation, while turning them on applies at once.
		if (value == false)
		{
			PopupManager.it.Confirm(
				ELocale.DESC_LINE_MSG_BLOCK.ToString().Locale(),
				(data) => {
					// On confirm, the flag changes and the block request is sent with true. The
					// callback stores msg_blocked as 1 when messages are disabled and 0 otherwise.
					AlertManager.Instance.messageEnabled = value;
					Server.Instance.register_msg_block((success) =>
					{
						ServerModel.Instance.user_data.msg_blocked = !AlertManager.Instance.messageEnabled ? "1" : "0";
					},
					!AlertManager.Instance.messageEnabled);	

				},
				(data) => {
					// On cancel, the toggle is set back to the alert manager's flag, which was
					// never changed.
					btnMessage.isOn = AlertManager.Instance.messageEnabled;
				},
				PopupType.SystemPopup);

		}
		else
		{
			// Enabling sends the same request with the block argument false, since messageEnabled
			// is now true.
			AlertManager.Instance.messageEnabled = value;
			Server.Instance.register_msg_block(
				(success) =>
				{
					ServerModel.Instance.user_data.msg_blocked = !AlertManager.Instance.messageEnabled ? "1" : "0";
				},
				!AlertManager.Instance.messageEnabled
				);

		}
	}

	void OnSelectPush(bool value)
	{
		// Push state is kept both in the alert manager, which Initialize reads for the toggle, and
		// in the SDK.
		AlertManager.Instance.pushEnabled = value;
		LineSDK.TridentSDKManager.Instance.SetPushNotificationStatus(value);
	}
}
