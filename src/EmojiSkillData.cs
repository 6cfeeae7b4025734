using UnityEngine;
using AldeLia;

public class EmojiSkillData 
{
	// 주는 밸류값
	public int[] ruleValue = new int[6];    
	
	// 스킬 활성 시 주는 값
	public int[] active = new int[6];    
	
	// 스킬 On
	public bool on;                         
	
	// 사용하는 UI위치 (상단, 하단, 상,하단 모두)
	public EmojiManager.Position pos;			
	
	// 주는 값이 어떤 상태인지 (분류)
	public EmojiManager.State state; 
	
	// 티코가 어떤 스킬을 사용할 때 말풍선을 띄울지에 대한 식별자
	public EmojiManager.SkillIndex skillIndex;
	
	// 날아가는 로직 룰
	public EmojiManager.Rule rule;          
	
	// 스킬 한줄 설명
	public string skill_desc;
	
	// 스킬 한줄 설명
	public string skill_desc_short;
	
	public int descIndex;
	
	// 스킬 이름
	public string skill_name;
	
	// 스킬 레벨업 변경 설명
	public string skill_new_desc;
	
	// 스킬 레벨업 변경 설명
	public string skill_new_desc_short;
}
