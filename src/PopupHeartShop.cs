/// <summary>
/// Popup heart shop.
/// 하트 상점 Popup
/// </summary>
/// 
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AldeLia;

[Popup(prefab_path= "Common_Asset/Prefab/Popup/PopupHeartShop")]
public class PopupHeartShop : BasePopup
{
    public Button btnClose;				            /// <summary> 종료 버튼 </summary>
    public Button btnExchange;			            /// <summary> 교한환 버튼 </summary>
    public Button btnRequest;			            /// <summary> 확인 버튼 </summary>
    public Button btnInvite;                        /// <summary> 초대 버튼 </summary>
    public Button btnMessage;                       /// <summary> 메세지 버튼 </summary>
    public Text txtHeartCount;			            /// <summary> 하트 갯수 강조 표시 텍스트 </summary>
    public Text txtExchange;			            /// <summary> 교환 텍스트 </summary>
    public Text txtExchangePrice;                   /// <summary> 교환 가격 </summary>
    public Text txtRequest;				            /// <summary> 응답 하트 텍스트 </summary>
    public Text txtInvite;                          /// <summary> 초대 텍스트 </summary>
    public Text txtNeedHeart;			            /// <summary> 필요한 하트 텍스트 </summary>
    public GameObject newMessage;                   /// <summary> 메세지 알림 </summary>

    ServerStatic.ItemPackage _heartFivePack = null; /// <summary> 하트 5개짜리 상품 </summary>
    Callback cancelCallback = null;                 /// <summary> 취소 콜백 </summary>

    //--------------------------------------------------------------------------------------------
    // 초기화
	protected override void Initialize()
    {
        // Refreshes the top resource bar so current hearts and currency are shown when the shop
        // opens.
        ResourceTopUI.Instance.Refresh();

        // This listener is removed in OnDestroy. The stat request below fires message_stat, which
        // sets the new-message badge.
        ServerModel.Instance.AddEventListener("message_stat", CheckMessageCount);
        CheckMessage();

        btnClose.onClick.AddListener(OnClose);
        btnExchange.onClick.AddListener(OnTouchExchange);
        btnRequest.onClick.AddListener(OnTouchRequest);

        if (!PopupSocial.IsShowInvite())
        {
            // With invite hidden, the request button moves 120 units right to fill the gap left by
            // the invite button.
            btnRequest.transform.localPosition = new Vector2(btnRequest.transform.localPosition.x + 120, btnRequest.transform.localPosition.y);
            btnInvite.gameObject.SetActive(false);
        }

        btnInvite.onClick.AddListener(OnTouchInvite);
        btnMessage.onClick.AddListener(OnTouchMessage);

        //버튼 텍스트 설정.
        txtExchange.text = ELocale.BTN_EXCHANGE.ToString().Locale();
        txtRequest.text = ELocale.BTN_REQUEST.ToString().Locale();
        txtInvite.text = ELocale.BTN_INVITE.ToString().Locale();

        //로컬라이징된 텍스트를 받고 컬러 코드 처리.
        string ap = ELocale.NAME_HEART.ToString().Locale().SetTextColor("E24B66FF");
        // The heart name is colored first and then put into the "need something" text, so only
        // that word is colored.
        txtNeedHeart.text = ELocale.DESC_NEED_SOMETHING.ToString().Locale(ap).ConvertPostPosition();

        //상품 정보 가져오기.
        GetProduct();
	}

    //--------------------------------------------------------------------------------------------
    // 상품 정보 읽어서 세팅
    private void GetProduct()
    {
        //하트 상점 상품 정보를 가져옴.(Normal 혹은 이벤트 상품이 존재함.)
        System.Collections.Generic.List<ServerStatic.ItemPackage> pkgList =
            ShopItemInfo.GetPackages(ShopItemInfo.PKGShopCategory.Heart, "n", ShopItemInfo.PKGType.Normal);

        // The key lookup gives the same result on every pass. If several packages match, the last
        // one wins. If none match, _heartFivePack stays null, the texts keep their prefab values
        // and Exchange does nothing.
        string heart5PkgID = null;
        for(int i=0;i<pkgList.Count;i++)
        {
            //서버 상수 데이터에 "heart_shop_item" 키가 있는지 확인.
            //없으면 'heart_5'를 기본 값으로 참조한다.
            if(Statics.Instance.systems.ContainsKey("heart_shop_item"))
            {
              heart5PkgID = Statics.Instance.systems["heart_shop_item"].value;
            }
            else
            {
              heart5PkgID = "heart_5";
            }

            //서버에 하트 상점 상품에서 하트5개 짜리 상품을 찾는다.
            if(pkgList[i].line_item_id == heart5PkgID)
            {
                _heartFivePack = pkgList[i];
            }
        }

        if (_heartFivePack != null)
        {
            txtHeartCount.text = _heartFivePack.GetItemCount().ToString();
            txtExchangePrice.text = _heartFivePack.cash.ToString();
        }
    }
    //--------------------------------------------------------------------------------------------
    // 교환 완료 콜백 처리
    private void OnCompleteExchange(bool isSuccess)
    {
        if (isSuccess)
        {
            // _heartFivePack is set here, because an exchange can only start when it is non-null.
            SYTARADebug.Log("[PAYMENT] Purchase Success");
            //아이템 연출
            MsgQueueManager.it.push(EMsgType.Purchase, string.Format("{0},{1}", 
                ELocale.NAME_HEART.ToString().Locale(), _heartFivePack.GetItemCount()));

            //상단 표시 갱신
            ResourceTopUI.Instance.Refresh();

            //교환에 성공 했다는 사운드 재생
            SoundManager.it.PlaySFX("sfx_shopcomplete", false);
            if(_heartFivePack != null)
            {
                // Logs the heart gain and the premium currency spent for this package.
                GameUserData.it.SendTotalMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.G_BUY_BY_1ST,
                    Growthy.MoneyLog.TAG.FC, Growthy.MoneyLog.EMrsn.U_BUY_AP, _heartFivePack.line_item_id, false);
            }
        }
        else
        {
            SYTARADebug.Log("[PAYMENT] Purchase Fail");
            PopupManager.it.Alert(ELocale.MSG_EXCHANGE_CANCEL.ToString().Locale(), PopupType.SystemPopup);
        }
    }
    //--------------------------------------------------------------------------------------------    
    // 교환 버튼 눌렀을대 처리
    private void OnTouchExchange()
    {
        if (_heartFivePack != null)
        {
            ShopManager.ConfirmPurchase(_heartFivePack, OnCompleteExchange);
        }
    }

    //--------------------------------------------------------------------------------------------    
    // 요청 버튼 눌렀을때 처리
    private void OnTouchRequest()
    {
        // Any open social popup is removed first, so only one instance exists and it opens with
        // the new parameters.
        BasePopup socialPopup = PopupManager.it.GetPopup(typeof(PopupSocial));
        if (socialPopup != null)
        {
            PopupManager.it.Remove(socialPopup);
        }

        Hashtable tableParameter = SYTARACommon.Hash("isRequest", true);

        PopupManager.it.Show(typeof(PopupSocial), null, tableParameter, PopupType.BasicPopup);
    }

    //--------------------------------------------------------------------------------------------    
    // 초대 버튼 눌렀을때 처리
    private void OnTouchInvite()
    {
        //초대 팝업을 추가해준다.
        BasePopup socialPopup = PopupManager.it.GetPopup(typeof(PopupSocial));
        if (socialPopup != null)
        {
            PopupManager.it.Remove(socialPopup);
        }

        // Same as request, with the extra flag that opens the invite view.
        Hashtable tableParameter = SYTARACommon.Hash("isRequest", true, "isInvite", true);

        PopupManager.it.Show(typeof(PopupSocial), null, tableParameter, PopupType.BasicPopup);
    }

    //--------------------------------------------------------------------------------------------    
    // 메세지 버튼 눌렀을때 처리
    private void OnTouchMessage()
    {
        BasePopup basePopup = PopupManager.it.GetPopup(typeof(PopupMessageBox));
        if(basePopup != null)
        {
            PopupManager.it.Remove(basePopup);
        }

        // The loading overlay is hidden on both results. On failure the message box simply does
        // not open.
        PopupManager.it.SetLoadingVisible(true);

        // Cleared before the fetch, so the box shows only what the server returns now.
        ServerModel.Instance.message_set.Clear();
        Server.Instance.lineMessage_list((bool isSuccess) => 
        {
            PopupManager.it.SetLoadingVisible(false);

            if(isSuccess)
            {
                PopupManager.it.Show(typeof(PopupMessageBox), null, null, PopupType.BasicPopup);
            }
        }, true);
    }

    //--------------------------------------------------------------------------------------------    
    // 종료 버튼 
    public void OnClose()
    {
        if(cancelCallback != null)
        {
            cancelCallback(null);
        }
        //게임 시작 팝업이 나온 상태에서 하트상점 나온 경우에 패시브 아이템 취소.
        if(PopupManager.it.ContainsPopup(typeof(PopupGameStart)))
        {
            PopupGameStart popup = (PopupGameStart)PopupManager.it.GetPopup(typeof(PopupGameStart));
            popup.SelectCancelPassiveItem();
        }

        Exit();
    }

    //--------------------------------------------------------------------------------------------    
    // 메세지 상태 응답
    void CheckMessage()
    {
        Server.Instance.lineMessage_stat(null);
    }

    //--------------------------------------------------------------------------------------------    
    // Destroy Event
    void OnDestroy()
    {
        ServerModel.Instance.RemoveEventListener("message_stat", CheckMessageCount);
    }

    //--------------------------------------------------------------------------------------------    
    /// <summary>
    /// Checks the message count.
    /// 메세지의 갯수를 체크
    /// </summary>
    void CheckMessageCount(object sender, AldeLia.EventParameters args)
    {
        int count = 0;
        // unread_cnt is a string. A null stat, a value that will not parse, or zero all hide the
        // badge.
        if(ServerModel.Instance.message_stat != null && int.TryParse(ServerModel.Instance.message_stat.unread_cnt, out count) && count > 0)
        {
            newMessage.SetActive(true);
        }
        else
        {
            newMessage.SetActive(false);
        }
    }
}
