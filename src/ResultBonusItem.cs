/*
 * Shows one of three reward icons with its count and spreads the visible icons horizontally
 * according to how many there are. Callers call SetItemType once per item, with index starting at
 * 1, because that first call hides every icon.
 */
using UnityEngine;
using AldeLia;
using UnityEngine.UI;

public class ResultBonusItem : UIBehaviour
{
	// 아이템 x 위치
	public const int POS_1 = -190;
	public const int POS_2 = -122;
	public const int POS_3 = -33;
	public const int POS_4 = 67;
	public const int POS_5 = 117;
	
	// GameObject - 각 아이템들
	public GameObject iconHeart;
	public GameObject iconPeri;
	public GameObject iconCoin;
	
	// Text - 개수
	public Text txtPeri;
	public Text txtHeart;
	public Text txtCoin;
	
	public enum ITEM_TYPE
	{
		Peri,
		Coin,
		Heart,
	}
	
	private void OffAll()
	{
		iconHeart.SetActive(false);
		iconPeri.SetActive(false);
		iconCoin.SetActive(false);
	}
	
	
	public void SetItemType(ITEM_TYPE type, int index, int totalItem, int inNum = 1)
	{
		// 맨 처음 
		if(index == 1)
		{
			OffAll();
		}
		
		// type에 따른 item의 GameObject와 개수의 Text를 찾습니다.
		GameObject obj = null;
		Text txt = null;
		switch(type)
		{
		case ITEM_TYPE.Peri:		obj = iconPeri;						txt = txtPeri;			break;
		case ITEM_TYPE.Heart:		obj = iconHeart;					txt = txtHeart;		break;
		case ITEM_TYPE.Coin:		obj = iconCoin;						txt = txtCoin;			break;
		}
		
		// An unlisted type returns without showing anything.
		if(obj == null || txt == null) return;
		
		// gameobject를 켜고 Vector3 변수 선언
		obj.SetActive(true);
		Vector3 pos = obj.transform.localPosition;
		// Keeps x and y but forces z to 0.
		pos = new Vector3(pos.x, obj.transform.localPosition.y, 0);
		
		// 갯수에 따라 위치 좌표를 바꿈
		switch(totalItem)
		{
		// The x slots are fixed: one item sits at -33; two sit at -122 and 67; three sit at -190,
		// -33 and 117. Any other total or index keeps the icon's current x.
		case 1:
			{
				pos.x = POS_3;
			}
			break;
		case 2:
			{
				switch(index)
				{
				case 1: {	pos.x = POS_2;	}	break;
				case 2: {	pos.x = POS_4;	}	break;
				}
			}
			break;
		case 3:
			{
				switch(index)
				{
				case 1: {	pos.x = POS_1;	}	break;
				case 2: {	pos.x = POS_3;	}	break;
				case 3: {	pos.x = POS_5;	}	break;
				}
			}
			break;
		}
		
		obj.transform.localPosition = pos;
		
		// 개수 텍스트
		txt.text = inNum.ToString();
	}
}
