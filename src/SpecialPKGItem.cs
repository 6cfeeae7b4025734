using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using static ShopItemInfo;

// 이제 아이템 구매는 구매 팝업에서 이루어 지는 것으로 이전한다.
// 다만 난이도별 시간제 상품만은 기존로직을 유지한다.
public class SpecialPKGItem : UIBehaviour 
{
	public 	Button 				btnShow			= null; // 아이템 상세화면 보여줌
	public 	Image				imgIcon			= null; // 아이템 아이콘 표시
	public 	Text				txtRemainTime	= null; // 기간제 아이템이면 남은시간 표시
	
	// 아이템 세팅
    public void SetItem(ServerStatic.Payment inPayment)
    {
    	// 아이템 아이콘 설정
    	if (!inPayment.icon_image.IsNullOrEmpty()) {
    		Sprite pngSprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_SHOP, inPayment.icon_image, true);
			if (pngSprite != null && !pngSprite.name.Equals( "none" )) {
				imgIcon.sprite = pngSprite;
			} else {
				imgIcon.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "package_item", true );
			}
    	} else {
            imgIcon.sprite = AssetManager.it.GetSprite( AssetManager.TYPE.DEFAULT, "package_item", true );
		}
        
		// 아이템별 남은시간은 아래처럼 API 로 가져와서 검사함.
		bool timeLimit = false;
		// A matching user flag marks the product as time-limited and starts its countdown; its
		// update time is the starting point.
		for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++)
        {
            if (ServerModel.Instance.line_user_flag_list[i].key == inPayment.product_id) {
				StartCoroutine(SetRemainTime(ServerModel.Instance.line_user_flag_list[i].updated));
				timeLimit = true;
            }
        }
		
		// 아이템 상세화면 버튼리스너
		btnShow.onClick.AddListener(()=>{
			Hashtable itemParam = (new object[] { "itemPayment", inPayment, "timeLimit", timeLimit }).Hash();
			PopupManager.it.Show(typeof(PopupPackage), (hash) => {
				FloatingIconManager.it.RefreshIcon();
			}, itemParam, PopupType.BasicPopup);
		});
	}
	
    // 아이템 남은시간 표시하는 코루틴
    IEnumerator SetRemainTime(string inUpdated)
    {
		// Counts down once a second and destroys this item when the time runs out.
		for (double remain = SpecialPKGInfo.GetRemainTime(inUpdated); remain > 0; remain--)
        {
			// In these languages the "left" word comes before the time.
			switch(PopupLanguage.GetUserLanguage()) {
				case "ja" :
				case "th" :
				case "zh-Hant" :
					txtRemainTime.text = string.Format("{1} {0}", 
						TimeManager.GetTimeString2( (int)remain, 1 ), 
						ELocale.COMM_LEFT.ToString().Locale());
					break;
				default:
					txtRemainTime.text = string.Format("{0} {1}",
						TimeManager.GetTimeString2( (int)remain, 1 ), 
						ELocale.COMM_LEFT.ToString().Locale());
					break;
			}
            yield return new WaitForSeconds(1);
        }
		Destroy(gameObject);
    }
}
