/*
 * Shows one floating event icon. Initialze stores the event, finds the shop package whose
 * line_item_id equals the event's sub, picks that package's shop sprite or a default package
 * sprite, starts the countdown coroutine and wires the button to open a package popup. The
 * countdown runs once a second, compares finish_at with server time shifted by a time-zone offset,
 * writes the localized remaining time, and destroys the icon once the formatted time comes back
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class EventIcon : UIBehaviour {
	public Button btnButton;

	public Image iconImage;

	public Text txtRemainTime;

	private ServerStatic.LineGameEvent eventData;

	private List<ServerStatic.ItemPackage> itemPackageAll = new List<ServerStatic.ItemPackage>();

	protected override void Awake() {
		base.Awake();
	}

	public void Initialze(ServerStatic.LineGameEvent data, string tag = "") {
		this.eventData = data;
		this.itemPackageAll.Clear();
		// The package list is replaced by the packages ShopItemInfo returns for the event's sub,
		// so GetPackage searches only those.
		this.itemPackageAll = ShopItemInfo.GetPackagesList(this.eventData.sub);
		ServerStatic.ItemPackage package = this.GetPackage(this.eventData.sub);
		if (package != null && !package.name.IsNullOrEmpty()) {
			Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_SHOP, package.name, true, 1f, true, string.Empty);
			// A sprite named "none" is treated as a missing asset, so the default package sprite
			// is shown instead.
			if (sprite.name != "none") {
				this.iconImage.sprite = sprite;
			} else {
				this.iconImage.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "package_item", true, 1f, true, string.Empty);
			}
		} else {
			this.iconImage.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "package_item", true, 1f, true, string.Empty);
		}
		base.StartCoroutine("Co_RemainEventTimer");
		this.btnButton.onClick.AddListener(delegate
		{
			// The popup gets the package found at setup, which is null when no package matched.
			Hashtable hash = SYTARACommon.Hash(new object[]
			{
				"itemPackage",
				package,
				"eventData",
				this.eventData
			});
			PopupManager.it.Show(typeof(PopupPackage), null, hash, PopupType.BasicPopup);
		});
	}

	/// <summary>
	/// Linear search that returns the first non-null package whose line_item_id equals name, or
	/// null when nothing matches or the list is empty.
	/// </summary>
	private ServerStatic.ItemPackage GetPackage(string name) {
		for (int i = 0; i < this.itemPackageAll.Count; i++) {
			ServerStatic.ItemPackage itemPackage = this.itemPackageAll[i];
			if (itemPackage != null && itemPackage.line_item_id == name) {
				return itemPackage;
			}
		}
		return null;
	}

	private IEnumerator Co_RemainEventTimer() {
		while (true)
		{
			double dtStp = TimeManager.GetUnixTimeStampServerNow() + SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.KO_JP);
			DateTime now = GameService.Misc.GetTimeFromUnixTimeStamp(dtStp);
			DateTime finishAt;
			DateTime.TryParse(this.eventData.finish_at, out finishAt);
			// The timestamp difference is divided by 1000 to give seconds; a difference of 90000
			// gives 90. If finish_at fails to parse, finishAt stays DateTime.MinValue and the
			// result is hugely negative.
			double remainSeconds = ((double)TimeManager.GetUnixTimeStamp(finishAt) - (double)TimeManager.GetUnixTimeStamp(now)) / 1000.0;
			string timeString = TimeManager.GetTimeString2((int)remainSeconds, 1);
			// An empty time string is taken as the end of the event.
			if (timeString == string.Empty) {
				base.StopCoroutine("Co_RemainEventTimer");
				Destroy(base.gameObject);
			} else {
				string userLanguage = PopupLanguage.GetUserLanguage();
				// For ja, th and zh-Hant the localized "left" word comes before the time; for
				// every other language it follows.
				switch (userLanguage) {
				case "ja":
				case "th":
				case "zh-Hant":
					this.txtRemainTime.text = string.Format("{1} {0}", timeString, ELocale.COMM_LEFT.ToString().Locale());
					break;
				default:
					this.txtRemainTime.text = string.Format("{0} {1}", timeString, ELocale.COMM_LEFT.ToString().Locale());
					break;
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
}
