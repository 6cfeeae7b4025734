using UnityEngine;
using AldeLia;

public class EmojiData
{
	// 이모지 ID
	public int id;					
	
	// 이모지 레벨
	public int level;
	
	// 추가된 선물의 갯수
	public int haveCount;
	
	// 이모지 이름
	public string name;				
	
	// 이모지 동물 이름
	public string name_animal;	
	
	// 이모지 png 파일 이름
	public string img_name;		
	
	// 이모지 등급
	public int grade;					
	
	// 기본 스킬 번호 (EmojiSkillData 의 인덱스)
	public int basic_skill; 			
	
	// 핵심 스킬 번호 (EmojiSkillData 의 인덱스)
	public int special_skill;
	
	// 이모지 등급업에 필요한 재료
	public string upgrade_req;			
	
	// 조건 별 수급확률
	public string basic_chance; 		
	
	// 조건 별 수급갯수 최소~최대
	public string basic_num;		
	
	public string special_chance;
	public string special_num;

    // 튜토리얼 여부
    public bool tutorial;               
    public bool tutorialCanUse;

    public string google_c_ver;         // 구글 버전
    public string ios_c_ver;            // IOS 버전

    public int event_list;              // 퍼리마을 오두막 이벤트 보상 리스트
    public string country;

	/// <summary>
	/// Both fields hold per-play state and are set while a stage runs, not loaded with the rest of
	/// the record.
	/// </summary>
	public string cur_animation = string.Empty;
	public EmojiManager.SkillIndex activeSkillIdx = EmojiManager.SkillIndex.None;
	public EmojiSkillData	basic_skill_data;
	public EmojiSkillData	special_skill_data;
}
