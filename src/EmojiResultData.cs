using UnityEngine;

public class EmojiResultData
{
    // 이모지 정보
	public EmojiData 		data;
	
	// 남은 등급을 채워주는 갯수
	public int              grade;
	
	// 보유한 선물 갯수
	public int              haveCount;
}
