/*
 * Shows one currency in the top resource bar and opens the matching shop when its button is
 * pressed. Start picks the currency from the GameObject name, draws the count, and starts a
 * one-second heart timer. Counts over a cap are shown at the cap with a plus marker, a smaller
 * font and a shifted text position. For coins, Update steps the shown number by 500 per frame
 * toward goalCount, and SyncCount, RefreshCount or Reset end that by setting both values to the
 * stored total.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using static ShopItemInfo;

public class ResourceItem : SYTARABehaviour
{
    private const int MIN_FONT_SIZE = 23;
    private const int MAX_FONT_SIZE = 25;
    
    /// <summary>
    /// The coin animation step per frame; the caps are the largest numbers drawn before the plus
    /// marker appears.
    /// </summary>
    private const        int DIFF_COUNT       = 500;  // [121]
    private const        int MAX_CASH_COUNT   = 9999; // [121]
    private const        int MAX_COIN_COUNT   = 99999999;
    private const        int MAX_HEART_COUNT  = 99;
    
	[SerializeField] private Text        txtCount      = null;
    [SerializeField] private Button      btnShop       = null;
    [SerializeField] private ButtonEvent btnEvent      = null;
    [SerializeField] private Text        txtRemainTime = null; // [300]
    [SerializeField] private GameObject  displayPlus   = null; // [121]
    
    private int  diff         = 0;  // [121] 클래스 멤버로 전환하여 바로 초기화 걸어준다.
    private bool isDecrease   = false;
    /// <summary>
    /// _originalCount is the number currently drawn during the coin animation and _goalCount is its
    /// target; equal values mean no animation.
    /// </summary>
    private long _originalCount = 0;
    private long _goalCount     = 0;

    public long goalCount {
        get { return _goalCount; }
        set { _goalCount = value; }
    }

    private PKGShopCategory _itemType = PKGShopCategory.Cash;

    void Start()
    {
        btnShop.onClick.AddListener(GotoShop);
        var name = transform.name;
        // Names other than these three keep the Cash default.
        switch (name)
        {
            case "Peri" : _itemType = PKGShopCategory.Cash;  break;
            case "Coin" : _itemType = PKGShopCategory.Coin;  break;
            case "Heart": _itemType = PKGShopCategory.Heart; break; 
        }
        RefreshCount();
        
        SyncCount();
        
        // Stopping first keeps at most one timer started under this name.
        StopCoroutine("Co_HeartTimer");
        StartCoroutine("Co_HeartTimer");
    }

    void SyncCount()
    {
        _originalCount = GetTotalItemCount();
        // Both values are read from the stored total, so Update sees no difference and draws
        // nothing until goalCount changes.
        _goalCount     = GetTotalItemCount();
    }

    /// <summary>
    /// 개수 새로고침
    /// </summary>
    public void RefreshCount()
    {
    	// [121] RefreshCount 가 외부에서 불릴수 있으니 하이락키에 붙을때 하던것을 함수로 옮긴다.
        SyncCount();
    
        // The count is synced first so that a running coin animation stops at the refreshed total.
        switch (_itemType)
        {
            case PKGShopCategory.Cash : UpdateCash(); break;
            case PKGShopCategory.Coin : UpdateCoin(); break;
            case PKGShopCategory.Heart: UpdateHeart(); break;
        }
    }

    void UpdateCash()
    {
        long currentCount = GetTotalItemCount();
        // Example: 12000 cash is drawn as 9999 with the plus marker.
        if (currentCount > MAX_CASH_COUNT) {
            currentCount = MAX_CASH_COUNT;
            displayPlus.gameObject.SetActive(true);
            AdjustPosition();
        } else {
            displayPlus.gameObject.SetActive(false);
            ResetPosition();
        }        
        txtCount.text = currentCount.ToString();
    }
	void UpdateCoin()
	{
        long currentCount = GetTotalItemCount();
        if (currentCount > MAX_COIN_COUNT) {
            currentCount = MAX_COIN_COUNT;
            displayPlus.gameObject.SetActive(true);
            AdjustPosition();
        } else {
            displayPlus.gameObject.SetActive(false);
            ResetPosition();
        }
        txtCount.text = currentCount.ToString();
	}
    // [300] w.friends. 요구사항에 표시방법 변경됨
    void UpdateHeart()
    {
        // OpenType 참조해서 Renewal:충전주기로부터의 시간, Fixed:고정주기 이므로 알아서 처리해야 할 일들이다.
        string remainTime = HeartManager.GetRemaindTime();
        // When HeartManager reports FULL, the left text is cleared and the heart count moves to
        // the right text, capped at 99 with the plus marker. Otherwise the right text shows the
        // remaining time and the left text shows the uncapped count.
        if(remainTime.Equals("FULL")) {
            // 왼쪽위에는 개수 카운트만 표시하지만, 지금 받은 시간 남은게 없어 충전햇다는것은 부활 퐁팡 사용하는 사람 외에는
            // 적용되지 않아야 할것 같아서 만땅일 경우에는 오른쪽에만 표시한다.
            txtCount.text = string.Empty;
            long currentHearts = GameUserData.it.GetHeart();
            if(currentHearts > MAX_HEART_COUNT) { // 하트숫자는 최대치가 있음
                txtRemainTime.text = MAX_HEART_COUNT.ToString();
                displayPlus.gameObject.SetActive(true);
                AdjustPosition();
            } else {
                txtRemainTime.text = GameUserData.it.GetHeart().ToString();
                displayPlus.gameObject.SetActive(false);
                ResetPosition();
            }
        } else {
            txtRemainTime.text = remainTime;
            txtCount.text      = GameUserData.it.GetHeart().ToString();
            displayPlus.gameObject.SetActive(false);
            ResetPosition();
        }
    }
    private IEnumerator Co_HeartTimer(){
        // Redraws the hearts once a second for as long as txtRemainTime is assigned.
        while(txtRemainTime != null) {
            UpdateHeart();
            yield return new WaitForSeconds(1);
        }
    }
    
    /// <summary>
    /// 상점 창 열기
    /// </summary>
    public void GotoShop()
    {
    	// [300] 상점창에는 뒤로 돌아갈수 있는 버튼이 추가되어 duplicated 체크할 필요없이 무조건 팝업 갱신시켜 준다.
		if(ResourceTopUI.Instance.IsHide()) {
            return;
        }
    	
    	// 상점 타입 2가지이면서 다시 처리해줌(뒤로가기 채우기
		BasePopup front = PopupManager.it.frontPopUp;
       	// A shop already in front for this currency is kept as is, while a shop of another kind is
       	// removed so the new one opens with the right product list.
       	if (front != null)
       	{
       		if(front.GetType() == typeof(PopupCashShop)) {
	       		PopupCashShop cashShop = (PopupCashShop)front;
	   		 	if(_itemType == cashShop.category) {
	            	return;
	        	}
	        	PopupManager.it.Remove(cashShop); // [121] Refresh() 이렇게 하면 카테고리 바꿧을때 상품 목록이 바뀌지 않는다. 창을 닫앗다가 다시 열어준다.
       		} else if (front.GetType() == typeof(PopupHeartShop)) {
   		 		PopupHeartShop heartShop = (PopupHeartShop)front;
	   		 	if(_itemType == PKGShopCategory.Heart) {
	            	return;
	        	}
	        	PopupManager.it.Remove(heartShop);
       		}
       	} 

       	// The heart shop is brought forward if it already exists rather than being opened twice.
       	if (_itemType == PKGShopCategory.Heart) {
       		// 일케 해주지 않으면 돈 상점 뒤에 하트상점보여준다.
       		BasePopup popup = PopupManager.it.GetPopup(typeof(PopupHeartShop));
       		if(popup != null) {	
       			PopupManager.it.BringToFront(typeof(PopupHeartShop));
       		} else {
   				PopupManager.it.Show(typeof(PopupHeartShop), null, null, PopupType.BasicPopup);
   			}
       	} else {
   			// Other currencies refresh the bar and open the cash shop with this currency under the
   			// key type. The callback cancels a passive item selection on PopupGameStart when that
   			// popup is open.
   			ResourceTopUI.Instance.Refresh();
   			Hashtable shopParam = (new object[] { "type", _itemType, }).Hash();
			PopupManager.it.Show(typeof(PopupCashShop), (hash)=>{
				// 상점 팝업에서 바로 패키지 팝업을 띄워주는 화면은 트라이지엄 이후 테스트 중이고 때문에 배너가 나올수 있음.
				// 일단 하드코딩 형태임
				if(PopupManager.it.ContainsPopup(typeof(PopupGameStart))) {
					PopupGameStart popup = (PopupGameStart)PopupManager.it.GetPopup(typeof(PopupGameStart));
    				popup.SelectCancelPassiveItem();
				}
			}, shopParam, PopupType.BasicPopup);
		}
    }
    
    /// <summary>
    /// 최대 보여지는 개수 반환
    /// </summary>
    int GetDisplayMaxCount()
    {
        // Returns 0 for a type outside the three cases.
        int maxCount = 0;
        switch (_itemType)
        {
            case PKGShopCategory.Cash : maxCount = MAX_CASH_COUNT;  break;
            case PKGShopCategory.Coin : maxCount = MAX_COIN_COUNT;  break;
            case PKGShopCategory.Heart: maxCount = MAX_HEART_COUNT; break;
        }
        return maxCount;
    }
    
    
    // [121] 숫자가 직접변경될경우가 아니면, 반드시 같이 초기화 하는게 좋을것 같습니다. GameStart 씬에서 사용하면서 문제가 발생한다면 이러한 방식의 처리를 고려합니다.
    public void Reset()
    {
    	diff = 0; //DOTween 등을 사용할 생각이라면 그래도 diff는 초기화 해줬으면 합니다. 
		_originalCount = GetTotalItemCount();
		_goalCount = GetTotalItemCount();
    }

    void Update()
    {
		// Only the coin item animates; other types return at once.
		if (_itemType != PKGShopCategory.Coin) return;
        if (goalCount == _originalCount) return;
        
		// At or above the cap the animation ends at once: the cap is drawn with the plus marker
		// and the drawn value snaps to the goal.
		if (goalCount >= GetDisplayMaxCount())
		{
            displayPlus.gameObject.SetActive(true);
            AdjustPosition();

			switch (_itemType)
			{
				case PKGShopCategory.Cash: txtCount.text = MAX_CASH_COUNT.ToString(); break;
				case PKGShopCategory.Coin: txtCount.text = MAX_COIN_COUNT.ToString(); break;
				case PKGShopCategory.Heart: txtCount.text = MAX_HEART_COUNT.ToString(); break;
			}

			_originalCount = goalCount;
			return;
		}

		// A negative goal draws 0 and leaves the drawn value unchanged, so this branch runs again
		// on the next frame.
		if (goalCount < 0)
		{
			txtCount.text = "0";
			return;
		}
		
	    displayPlus.gameObject.SetActive(false);
        ResetPosition();
        
        if (_originalCount > goalCount)
		{
			isDecrease = true;
			diff = -DIFF_COUNT;
		}
		else
		{
			isDecrease = false;
			diff = DIFF_COUNT;
		}

		// Example: drawn 1200 with goal 2000 shows 1700, then 2200 overshoots and is clamped to
		// 2000. Going down from 2000 to 1800, 1500 is clamped to 1800.
		_originalCount += diff;
		
		if (isDecrease)
		{
			if (goalCount > _originalCount)
			{
				diff = 0;
				_originalCount = goalCount;
			}
		}
		else
		{
			if (goalCount < _originalCount)
			{
				diff = 0;
				_originalCount = goalCount;
			}
		}

		txtCount.text = _originalCount.ToString();
    }

    /// <summary>
    /// 계산된 총량
    /// </summary>
    long GetTotalItemCount()
    {
        long currentCount = 0;
        
        var gameUserData = GameUserData.it;
        // Without user data the count is 0.
        if (gameUserData == null) return currentCount; 
        
		switch (_itemType)
		{
			case ShopItemInfo.PKGShopCategory.Cash :
				currentCount = gameUserData.GetCash();
				break;

			case ShopItemInfo.PKGShopCategory.Coin :
				currentCount = gameUserData.GetCoin();
				break;

			case ShopItemInfo.PKGShopCategory.Heart :
				currentCount = gameUserData.GetHeart();
				break;
		}
        
        return currentCount;
    }

    void AdjustPosition()
    {
        // Pairs with ResetPosition: capped values move left and use font 23, while normal values
        // use font 25 and the default x. Hearts shift txtRemainTime because a full count is drawn
        // there.
        switch (_itemType) {
            case ShopItemInfo.PKGShopCategory.Cash : {
                Vector3 pos = txtCount.transform.localPosition;
                pos.x                               = -73; // 숫자 화면상의 -60 위치
                txtCount.transform.localPosition    = pos;
                txtCount.fontSize                   = MIN_FONT_SIZE;
            } break;
            case ShopItemInfo.PKGShopCategory.Coin : {
                Vector3 pos = txtCount.transform.localPosition;
                pos.x                               = -103; // 숫자 화면상의 -93 위치
                txtCount.transform.localPosition    = pos;
                txtCount.fontSize                   = MIN_FONT_SIZE;
            } break;
			case ShopItemInfo.PKGShopCategory.Heart : {
			    Vector3 pos = txtRemainTime.transform.localPosition;
                pos.x                               = -67; // 숫자 화면상의 -62 위치
                txtRemainTime.transform.localPosition = pos;
                txtRemainTime.fontSize                = MIN_FONT_SIZE;
            } break;
        }
    } 
    void ResetPosition()
    {
        switch (_itemType) {
            case ShopItemInfo.PKGShopCategory.Cash : {
                Vector3 pos = txtCount.transform.localPosition;
                pos.x                               = -60;
                txtCount.transform.localPosition    = pos;
                txtCount.fontSize                   = MAX_FONT_SIZE;
            } break;
            case ShopItemInfo.PKGShopCategory.Coin : {
                Vector3 pos = txtCount.transform.localPosition;
                pos.x                               = -93;
                txtCount.transform.localPosition    = pos;
                txtCount.fontSize                   = MAX_FONT_SIZE;
            } break;
			case ShopItemInfo.PKGShopCategory.Heart : {
			    Vector3 pos = txtRemainTime.transform.localPosition;
                pos.x                               = -62;
                txtRemainTime.transform.localPosition = pos;
                txtRemainTime.fontSize                = MAX_FONT_SIZE;
            } break;
        }
    }

    public void SoundOn()
    {
        // ResourceTopUI turns sounds off on Hide and back on on Show.
        btnEvent.ignoreSound = false;
    }
    public void SoundOff()
    {
        btnEvent.ignoreSound = true;
    }
}
