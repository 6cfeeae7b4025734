/*
 * Displays one shop package in a popup and records its purchase in money and item logs. PrevOpen
 * reads the open parameters: an "itemPayment" whose package resolves takes the paid path and
 * returns early; otherwise an "itemPackage" takes the free path with the buy button. SetPackage
 * builds bonus rows and grows containerHeight, which SetPayment then applies to the container, so
 * SetPackage must run first. A confirmed purchase goes OnBuyPackage, then OnFinishPurchase, then
 * OnBuyPackageGrowthy, which closes the popup. Throughout, whether _itemPayment is null chooses
 * between the free and the paid branch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using AldeLia;
using LineSDK;
using ServerStatic;
using Growthy;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPackage")]
public class PopupPackage : BasePopup
{
	[SerializeField] private GameObject mainItemPosObject;
	[SerializeField] private GameObject itemObject;
	[SerializeField] private GameObject bonusItemObject;
	[SerializeField] private Text txtTitle;
	[SerializeField] private Text bottomText1;
	[SerializeField] private Text bottomText2;
	[SerializeField] private Button btnBuy;
	[SerializeField] private Text txtBtn;
	[SerializeField] private Text txtCost;
	[SerializeField] private Button btnPayment;
	[SerializeField] private Text txtPaymentCost;
	[SerializeField] private Text txtDisCountCost;
	[SerializeField] private Button btnQuit;
	[SerializeField] private GameObject Container;
	[SerializeField] private GameObject page;
	[SerializeField] private GameObject remainTimeObject;
	[SerializeField] private Text remainTimeText;
	
	private GameObject itemsObj;
	private ServerStatic.ItemPackage _itemPackage = null;
	private ServerStatic.Payment _itemPayment = null;

	private string _userFlagKey = null;

	private BasePopup.Callback _okCallback = null;
	private BasePopup.Callback _cancelCallback = null;

	private ServerStatic.LineGameEvent eventData = null;
	
	/// <summary>
	/// Adds one bonus row height per SetPackage row and is never reset, so it only grows for the
	/// life of the popup.
	/// </summary>
	private float containerHeight;
	
	
	private System.Collections.Generic.List<ServerStatic.ItemPackage> aList = new System.Collections.Generic.List<ServerStatic.ItemPackage>();

	/// <summary>
	/// Only one of the two purchase buttons is activated in PrevOpen, so only one of these
	/// listeners can fire.
	/// </summary>
	protected override void Initialize()
	{
		btnQuit.onClick.AddListener(OnQuit);
		btnPayment.onClick.AddListener( ConfirmPurchase );
		btnBuy.onClick.AddListener( ConfirmPackage );
	}

	/// <summary>
	/// Both cancel texts are hidden first, so they stay hidden unless payment is true and the
	/// "agreement" system value is exactly 1. A missing key counts as no agreement.
	/// </summary>
	private void Localize( bool payment = false ) 
	{
		txtTitle.text = ELocale.TTL_SPECIAL_SHOP.Locale();
		txtBtn.text   = ELocale.BTN_BUY_FREE_HAMMER.Locale();
		bool isAgreement = false;
		if( Statics.Instance.systems.ContainsKey( "agreement" ) )
		{
			isAgreement = Statics.Instance.systems["agreement"].intValue == 1 ? true : false;
		}
		bottomText1.gameObject.SetActive( false );
		bottomText2.gameObject.SetActive( false );
		bottomText1.text =ELocale.DESC_RIGHT_TO_CANCEL_1.Locale();
		bottomText2.text =ELocale.DESC_RIGHT_TO_CANCEL_2.Locale();
		if( payment )
		{
			if( isAgreement )
			{
				bottomText1.gameObject.SetActive( true );
				bottomText2.gameObject.SetActive( true );
			}
		}
		// The paid path writes the price from _itemPayment into the discount label; the free path
		// writes the package price into txtCost.
		if( payment )
		{
			txtDisCountCost.text = ShopItemInfo.GetDisplayPrice(_itemPayment);
		}
		else
		{
			txtCost.text = ShopItemInfo.GetDisplayPrice(_itemPackage, false);
		}
	}
	
	protected override void PrevOpen()
	{
		base.PrevOpen();
		remainTimeObject.SetActive(false);
		bool timeLimit = false;
		// timeLimit stays false when the parameter is absent.
		if (_param.ContainsKey("timeLimit"))
		{
			timeLimit = (bool)_param["timeLimit"];	
		}
		if (_param.ContainsKey("itemPayment"))
		{
			_itemPayment = (ServerStatic.Payment)_param["itemPayment"];
			// If the payment's package id does not resolve, this falls through to the
			// "itemPackage" branch below.
			if (_itemPayment != null)
			{
				ServerStatic.ItemPackage package = ShopItemInfo.GetItemPackageWithId( _itemPayment.item_package_id );
				if( package != null )
				{
					btnPayment.gameObject.SetActive(true);
					_itemPackage = package;
					SetPackage( _itemPackage );
					SetPayment(null, _itemPackage );
                    Localize( true );
					CheckRemainTime(timeLimit);
					return;
				}
			}
		}
		if (_param.ContainsKey("itemPackage"))
		{
			_itemPackage = (ServerStatic.ItemPackage)_param["itemPackage"];
			if (_itemPackage != null)
			{
				btnBuy.gameObject.SetActive(true);
				SetPackage( _itemPackage, false );
				SetPayment(null, _itemPackage );
				
				// Event data takes precedence: when present, its finish time drives the countdown
				// and timeLimit is ignored.
				if (_param.ContainsKey("eventData"))
				{
					eventData = (ServerStatic.LineGameEvent)_param["eventData"];
				}
				if (eventData != null)
				{
					remainTimeObject.SetActive(true);
					StartCoroutine( "Co_RemainEventTimer" );
				}
				else
				{
					CheckRemainTime(timeLimit);
				}
				Localize();
			}
		}
	}
	
	/// <summary>
	/// Recomputes the remaining time every second from server time shifted by the KO_JP offset, so
	/// the display does not drift. The timestamp difference is divided by 1000 before formatting;
	/// for example, a difference of 90000 gives 90, which is passed to GetTimeString2(90, 2).
	/// </summary>
	private IEnumerator Co_RemainEventTimer()
	{
		while (true)
		{
			double nowStp = TimeManager.GetUnixTimeStampServerNow() + SyncTimeUtil.GetTimeZoneOffSet( SyncTimeUtil.TimeZoneFactor.KO_JP );
			System.DateTime nowTime = GameService.Misc.GetTimeFromUnixTimeStamp(nowStp);
			System.DateTime targetDateTime;
			// If finish_at fails to parse, targetDateTime stays DateTime.MinValue.
			System.DateTime.TryParse( eventData.finish_at, out targetDateTime );
			double remainTime = (((double)TimeManager.GetUnixTimeStamp(targetDateTime) - (double)TimeManager.GetUnixTimeStamp(nowTime)) / 1000d);
			string timeStr = TimeManager.GetTimeString2((int)remainTime, 2);
			// An empty formatted string ends the timer. The label keeps its last text.
			if (timeStr == string.Empty)
			{
				StopCoroutine("Co_RemainEventTimer");
			}
			else
			{
				// For these languages the localized "left" word comes before the time; every other
				// language puts it after the time.
				switch (PopupLanguage.GetUserLanguage())
				{
					case Constants.JA:
					case Constants.Zh_Hant:
					case Constants.TH:
						remainTimeText.text = string.Format("{1} {0}", timeStr, ELocale.COMM_LEFT.Locale());
						break;
					default:
						remainTimeText.text = string.Format("{0} {1}", timeStr, ELocale.COMM_LEFT.Locale());
						break;
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Each flag whose key equals the payment's product_id starts its own countdown coroutine from
	/// that flag's updated value.
	/// </summary>
	private void CheckRemainTime(bool timeLimit = false)
	{
		//비밀의 금화 사용가능 시간 표시
		if (timeLimit)
		{
			for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++)
			{
				if (ServerModel.Instance.line_user_flag_list[i].key == _itemPayment.product_id)
				{
					remainTimeObject.SetActive(true);
					StartCoroutine(SetRemainTime( ServerModel.Instance.line_user_flag_list[i].updated));
				}
			}
		}
	}
	
	/// <summary>
	/// Reads the remaining time once, then counts down locally by one each second without checking
	/// the server again. For example, 2.5 shows 2, then 1, then 0 (from 0.5 truncated), and stops
	/// at -0.5, leaving the last text on screen.
	/// </summary>
	private IEnumerator SetRemainTime( string inUpdated )
	{
		double remain = SpecialPKGInfo.GetRemainTime( inUpdated );

		while( remain > 0.0 )
		{
			switch (PopupLanguage.GetUserLanguage())
			{
				case Constants.JA:
				case Constants.Zh_Hant:
				case Constants.TH:
					remainTimeText.text = string.Format("{1} {0}", TimeManager.GetTimeString2( (int)remain, 2 ), ELocale.COMM_LEFT.Locale());
					break;
				default:
					remainTimeText.text = string.Format("{0} {1}", TimeManager.GetTimeString2( (int)remain, 2 ), ELocale.COMM_LEFT.Locale());
					break;
			}
			yield return new WaitForSeconds(1.0f);
			--remain;
		}
	}

	/// <summary>
	/// Clones itemObject as the main item at the origin of mainItemPosObject and hands it the
	/// payment and package. The container is then sized to a fixed width of 397 and the height
	/// accumulated by SetPackage.
	/// </summary>
	private void SetPayment(ServerStatic.Payment item, ServerStatic.ItemPackage package  )
    {
		Vector2 dummy = itemObject.GetComponent<RectTransform>().sizeDelta;
		Vector2 itemSize = bonusItemObject.GetComponent<RectTransform>().sizeDelta;
		int itemStartPos = -(int)(dummy.y/2);	
		
		GameObject mainItem;
		mainItem = (GameObject)GameObject.Instantiate(itemObject);
		mainItem.name = "mainItem";
		mainItem.SetActive(true);
		mainItem.transform.SetParent( mainItemPosObject.transform );
		mainItem.transform.localScale		= Vector3.one;
		mainItem.transform.localPosition	= Vector2.zero;
		mainItem.GetComponent<PaymentItem>().init(item, package);
		Container.GetComponent<RectTransform>().sizeDelta = new Vector2(397, containerHeight);
	}	
	
	/// <summary>
	/// Joins exchange_items and item_ids with a comma, splits the result, and skips entry 0. Each
	/// later entry gets a bonus row stacked downward by one row height. For example, with a row
	/// height of 60, rows sit at -30, -90 and -150. When both strings are empty, the split yields
	/// one empty entry, so no rows are made.
	/// </summary>
	private void SetPackage(ServerStatic.ItemPackage item, bool payment = true)
    {
		Vector2 dummy = itemObject.GetComponent<RectTransform>().sizeDelta;
		Vector2 itemSize = bonusItemObject.GetComponent<RectTransform>().sizeDelta;
		
		itemsObj = new GameObject();
		itemsObj.name = "bonusItems";
		itemsObj.transform.SetParent( Container.transform );
		itemsObj.transform.localPosition = Vector2.zero;
		itemsObj.transform.localScale = Vector3.one;
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		if (!string.IsNullOrEmpty(item.exchange_items))
		{
			if( !string.IsNullOrEmpty( item.item_ids ) )
				sb.AppendFormat("{0},{1}", item.exchange_items, item.item_ids);
			else
				sb.AppendFormat("{0}", item.exchange_items);
		}
		else
		{
			sb.AppendFormat("{0}", item.item_ids);
		}
		
		string[] itemsStr = sb.ToString().Split(',');
		
		
		int itemStartPos = -(int)(itemSize.y/2);
		int itemGap = (int)itemSize.y;
		
		int length = itemsStr.Length;
        if (length > 1) 
		{
			for (int i = 1; i < length; i++)
            {
				

				containerHeight += itemSize.y;
				
				GameObject bonusItem;
				bonusItem = (GameObject)GameObject.Instantiate( bonusItemObject );
				bonusItem.name = "bonusItem_" + (i-1);
				bonusItem.SetActive(true);
				bonusItem.transform.SetParent( itemsObj.transform );
				bonusItem.transform.localScale		= Vector3.one;
				bonusItem.transform.localPosition = new Vector2(0 , itemStartPos - ((i-1) * itemGap));
				// The whole comma-separated entry is passed to PackageItem unparsed.
				bonusItem.GetComponent<PackageItem>().init( itemsStr[i] );
				
            }
        }
	}

	// 유로 결제 진행 전 확인
	void ConfirmPurchase()
	{
		// The package title is passed along for the confirmation, and OnBuyPackage receives the
		// result.
		ShopManager.ConfirmPayment( _itemPayment, OnBuyPackage, true, _itemPackage.title_text);
	}

	// 무료 결제 진행 전 확인
	void ConfirmPackage()
	{
		ShopManager.ConfirmPurchase(_itemPackage, OnBuyPackage);
	}

	/// <summary>
	/// Does nothing on failure. On success, the paid path logs the money gain under product_id and
	/// continues through ConfirmPurchaseNoAlert. The free path writes its own logs and calls
	/// OnFinishPurchase(true) directly.
	/// </summary>
	void OnBuyPackage( bool isSuccess )
	{
		if (isSuccess)
		{
			if (_itemPayment != null) {
				GameUserData.it.SendGetMoneyLog( Growthy.MoneyLog.TAG.FC, Growthy.MoneyLog.EMrsn.G_BUY_AT_SHOP, _itemPayment.product_id);
			}
			SoundManager.it.PlayVoice( SoundManager.VOICE_PLUSTURN_GO );
			if (_itemPayment != null) {
				MsgQueueManager.it.push(EMsgType.Purchase, _itemPackage.title_text.Locale());
			} else {
				MsgQueueManager.it.push(EMsgType.Purchase, _itemPackage.title_text.Locale());
			}
			ResourceTopUI.Instance.Refresh();

			if (_itemPayment != null) {
				//비밀의 금화 결제시 Confirm 통신 알림을 없앤다
				ShopManager.ConfirmPurchaseNoAlert(_itemPackage, OnFinishPurchase);
			} else {
				//재화 사용 로그는 User_purchase 처럼 이전값+증감값으로 남지 않아,
				//보통, 유료에서 구매하는 것과 같이 구매가능한 상품에 대한 결제 로그를 구매시점에 남기게 된다.
				//따라서, 서버 지급액은 복잡하기 때문에, Ui 자원 표시값을 기준으로 총 지급을 로그를 남기고
				//개별 구매항목별 분할 자원이 얼마에 구매되었는지 표시해줄 방법이 필요하다
				MoneyLog.TAG SCG_tag = MoneyLog.TAG.None;
				MoneyLog.EMrsn SCG_rsn = MoneyLog.EMrsn.None;
				
				MoneyLog.TAG CA_tag = MoneyLog.TAG.None;
				MoneyLog.EMrsn CA_rsn = MoneyLog.EMrsn.None;

				// For COIN and HEART, a cash value of 0 or below picks SC with G_BUY_AT_SHOP; a
				// positive cash picks FC with G_FREE_CHARGE. For example, cash 100 on a COIN
				// package logs SCG_tag FC, and CA_rsn G_FREE_CHARGE.
				ShopItemInfo.PKGItemType mainItemType = this._itemPackage.MoneyItemTypeForPackageMainItem();
				if(mainItemType != ShopItemInfo.PKGItemType.NONE){
					switch(mainItemType){
					case ShopItemInfo.PKGItemType.CASH:
						//CRM 결제로그 쪽에서 잡히는 거 같다.
						break;
					case ShopItemInfo.PKGItemType.COIN:
						SCG_tag = this._itemPackage.cash <= 0 ? (MoneyLog.TAG.SC) : (MoneyLog.TAG.FC);
						SCG_rsn = MoneyLog.EMrsn.U_BUY_GOLD;
						
						CA_tag	= MoneyLog.TAG.SC;
						CA_rsn 	= this._itemPackage.cash <= 0 ? (MoneyLog.EMrsn.G_BUY_AT_SHOP) : (MoneyLog.EMrsn.G_FREE_CHARGE);
						break;
					case ShopItemInfo.PKGItemType.HEART:
						SCG_tag = this._itemPackage.cash <= 0 ? (MoneyLog.TAG.SC) : (MoneyLog.TAG.FC);
						SCG_rsn = MoneyLog.EMrsn.U_BUY_AP;
						
						CA_tag	= MoneyLog.TAG.AP;
						CA_rsn 	= this._itemPackage.cash <= 0 ? (MoneyLog.EMrsn.G_BUY_AT_SHOP) : (MoneyLog.EMrsn.G_FREE_CHARGE);
						break;
					default:
						break;
					}

					// A CASH main item leaves SCG_tag at None, so no total log is sent for it.
					if(SCG_tag != MoneyLog.TAG.None){
						GameUserData.it.SendTotalMoneyLog(CA_tag, CA_rsn, SCG_tag, SCG_rsn, this._itemPackage.line_item_id, this._itemPackage.HasMoneyItemIn_Sub_PackageItem());
					}
				}else{
					// Packages with no money main item log a use-money entry instead; its last
					// argument is the negation of whether a sub item holds money.
					SCG_tag = _itemPackage.cash <= 0 ? (MoneyLog.TAG.SC) : (MoneyLog.TAG.FC);
					SCG_rsn = MoneyLog.EMrsn.U_BUY_ITEM;
					GameUserData.it.SendUseMoneyLog( SCG_tag, SCG_rsn, _itemPackage.line_item_id, !_itemPackage.HasMoneyItemIn_Sub_PackageItem());

					List<string> purchasingItemList = this._itemPackage.GetPurchasingItemInPackage();
					if(purchasingItemList.Count > 0){
						string item = purchasingItemList[0];
						// Only the first purchasing item is examined, read as colon-separated
						// fields. For example, "3:12:5" calls BuyItemLog(12, 5). Any other first
						// field logs nothing here.
						string[] itemElems = item.Split(':');
						if(ExtensionMethod.IntValue(itemElems[0]) == 3)
						{
							ItemLogHelper.BuyItemLog(ExtensionMethod.IntValue(itemElems[1]), ExtensionMethod.IntValue(itemElems[2]));
						}
					}
				}

				OnFinishPurchase(true);
			}
		}
	}

	/// <summary>
	/// On failure, only a warning and a Nelo log with the latest server error are sent, and the
	/// popup stays open.
	/// </summary>
	void OnFinishPurchase(bool isSuccess = true)
	{
		if( isSuccess )
		{
			if (_itemPayment != null) {
				// Sets the user flag keyed by product_id to "True" (from true.ToString()). Growthy
				// logging and closing follow whether or not the update succeeded; the icon refresh
				// happens only on success.
				Server.Instance.lineUserflag_update((bool isUpdate) => 
				{
				    if (isUpdate){
						FloatingIconManager.it.RefreshIcon();
                    }
					OnBuyPackageGrowthy();
				}, _itemPayment.product_id, true.ToString(), false);
			} else {
				OnBuyPackageGrowthy();
			}
		}
		else
		{
			SYTARADebug.LogWarning("[Payment Process Failed] Failr To Give Additional Package Item!");
			TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogWarn,ENelo.ENeloPlace.SHOP.ToString(),ServerModel.Instance.latestErrorCode.ToString(),ServerModel.Instance.latestErrorMessage,"PopupPackage_OnFinishPurchase");
		}
	}

	/// <summary>
	/// Reads item_ids only, not exchange_items, and drops empty entries. Each entry is parsed as
	/// type:sub:count. Coin, cash and heart entries are queued as money logs, item entries are
	/// logged immediately, and other types are ignored. The popup then closes even when there are
	/// no entries.
	/// </summary>
	void OnBuyPackageGrowthy() {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat ("{0}", _itemPackage.item_ids);
		string[] itemsStr = sb.ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		int length = itemsStr.Length;
		if (length > 0) 
		{
			List<GrowthyListItem> growthyList = new List<GrowthyListItem>();
			
			for (int i = 0; i < length; i++) // 구매 패키지 안의 아이템 각각을 로그 기록
			{
				
				RewardData reward = new RewardData();
				string[] rewardStr = itemsStr [i].Split (':');
				reward.reward_type = (int)rewardStr [0].IntValue();
				reward.reward_sub = (int)rewardStr [1].IntValue();
				reward.reward_count = (int)rewardStr [2].IntValue();

				// The paid path prefers the resolved package's line_item_id and falls back to
				// product_id when the package is missing or that id is empty.
				string itempackageId = null;
				ServerStatic.ItemPackage itempack;
				if (_itemPayment != null)
				{
					itempack = ShopItemInfo.GetItemPackageWithId( _itemPayment.item_package_id );
					if (itempack == null || itempack.line_item_id.IsNullOrEmpty () == true)
					{
						itempackageId = _itemPayment.product_id;
					}
					else 
					{
						itempackageId = itempack.line_item_id;
					}
				} else {
					itempackageId = _itemPackage.line_item_id;
				}

				GrowthyListItem growthyListItem = new GrowthyListItem ();
				switch (reward.reward_type) {
				case Constants.RWD_TYPE_COIN:
					growthyListItem.tag = MoneyLog.TAG.FC;
					growthyListItem.rsn = MoneyLog.EMrsn.G_FREE_CHARGE;
					growthyListItem.productId = itempackageId;
					growthyList.Add(growthyListItem);
					break;
				case Constants.RWD_TYPE_ITEM:
					ItemLogHelper.BuyPackageItemLog (reward.reward_sub, reward.reward_count, ItemLog.ERsnDtl.PACKAGE_PRODUCT);
					break;
				case Constants.RWD_TYPE_CASH:
					growthyListItem.tag = MoneyLog.TAG.SC;
					growthyListItem.rsn = MoneyLog.EMrsn.G_FREE_CHARGE;
					growthyListItem.productId = itempackageId;
					growthyList.Add(growthyListItem);
					break;
				case Constants.RWD_TYPE_HEART:
					growthyListItem.tag = MoneyLog.TAG.AP;
					growthyListItem.rsn = MoneyLog.EMrsn.G_FREE_CHARGE;
					growthyListItem.productId = itempackageId;
					growthyList.Add(growthyListItem);
					break;
				default:
					break;
				}
			}

			for (int i = 0; i < growthyList.Count; i ++)
			{
				GrowthyListItem growthyListItem = growthyList[i];
				if (growthyListItem == null)
					continue;

				// Only the last queued log gets true; for three entries the flags are false,
				// false, true.
				GameUserData.it.SendGetMoneyLog( growthyListItem.tag, growthyListItem.rsn, growthyListItem.productId, ((i + 1) == growthyList.Count ? true : false));
			}
		}

		OnQuit();
	}
	
	void OnQuit()
	{
		Exit(true);
	}
}

/// <summary>
/// Holds one queued money log: its tag, reason and product id, sent after all package entries are
/// parsed.
/// </summary>
public class GrowthyListItem {

	public MoneyLog.TAG tag;
	public MoneyLog.EMrsn rsn;
	public string productId;
}
