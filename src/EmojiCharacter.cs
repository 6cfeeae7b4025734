/*
 * Drives the emoji character panel during play: its idle, cast and gauge animations, the skill
 * gauge, the remaining-use count and the lock that hides it on early stages. init must run first
 * with the GameController. It reads EmojiManager.it.selectEmoji to decide whether a fill gauge or
 * a use counter is shown. SetGaugeCurrent sets a fill target that Update moves toward each frame.
 * A tap goes through selectEmojiCharacter, which checks the lock, the tutorial state and any
 * active items before handing off to EmojiManager.UseSkill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AldeLia;
using DG.Tweening;

public class EmojiCharacter : UIBehaviour 
{
	// 스킬 발동시 재생되는 Animation
    public AnimationController cast;
	
	// 기본 상태의 스퀴드
    public AnimationController select;
	
	// 하단 UI UnitEffect에 재생되는 Animation
    public AnimationController gauge_effect;
	
	// 시전 효과
    public GameObject effect;
	
	
    public GameObject gauge_board;
	
	// 설명 말풍선
    public GameObject balloon;
	
	// 설명말풍선 오프 버튼
    public GameObject balloonOff;
	
	// 이모지 스킬 설명
    public Text skillText;
	
	// 발동 시, 남은 횟수
    public Text remain_count;

    // 스테이지 5 전까지 스퀴드 사용 못하게 시전 박스로 가림
    public GameObject imgLock;
    public Canvas canvas;
    public BoxCollider2D collider;
    
    public static readonly int GAUGE_WIDTH = 132;

    GameController controller;
    
	bool showGauge;
	int gaugeCurrent;
	int gaugeMax;
	
	// 변화 될 게이지 양
	float targetAmount;
	
	// 현재 게이지 양
	float currentAmount;

	
    protected override void Awake ()
	{
		base.Awake ();
	}

    public void init(GameController gameMain)
    {
        controller = gameMain;

		// 이모지 스킬의 설명 말풍선 
		balloon.SetActive (false);
		
		// 이모지 스킬의 설명 말풍선 오프 버튼
		balloonOff.SetActive (true);
		balloonOff.GetComponent<Button>().onClick.AddListener (ShowSkillInfo);


        
        //=============== 스테이지 레벨 5 전까지 사용차단
        imgLock.SetActive(false);

        // The lock applies on normal stages up to EmojiManager.CAN_USE_STAGE_MIN; event stages are
        // never locked.
        if (!GameState.isEventStage && GameState.selectStage <= EmojiManager.CAN_USE_STAGE_MIN)
        {
            imgLock.SetActive(true);
        }

        if(canvas != null)
        {
            canvas.GetComponent<Canvas>().sortingOrder = -1;
        }
        //================================================



        cast.animator.enabled = false;
        // Each of the three controllers has its animator disabled, its callbacks cleared and its
        // playback stopped before its visibility is set below.
        cast.InitCallBack();
        cast.Stop();
		
        select.animator.enabled = false;
        select.InitCallBack();
        select.Stop();
		
        gauge_effect.animator.enabled = false;
        gauge_effect.InitCallBack();
        gauge_effect.Stop();
		
		
        cast.gameObject.SetActive (false);



        //=============== 스테이지 레벨 5 전까지 사용차단
        if (!GameState.isEventStage && GameState.selectStage <= EmojiManager.CAN_USE_STAGE_MIN)
        {
            select.gameObject.SetActive (false);
        }
        else
        {
            select.gameObject.SetActive (true);
        }
        //================================================



        gauge_effect.gameObject.SetActive (false);
        effect.SetActive (false);


        select.Play ("Unit_Skill_Idle_1", null, null);
		
		
		// 이모지 스킬 정보
		EmojiData emojiData = EmojiManager.it.selectEmoji;
		// Clears any skill left active on the shared selectEmoji from earlier play.
		EmojiManager.it.selectEmoji.activeSkillIdx = EmojiManager.SkillIndex.None;
		
		// 이모지 레벨
		int level = emojiData.level;
		
		// 게이지바 쓰는가?
		showGauge = false;
		
		// 현재 게이지 양
		gaugeCurrent = 0;
		
		// 게이지 최대 양
		gaugeMax = 0;
		
        // The special skill is checked after the basic one, so when both run in GamePlay, the
        // special skill's settings for showGauge, gaugeMax and the static count win.
        if (EmojiManager.it.selectEmoji.basic_skill > 0)
        {
            EmojiManager.State state = emojiData.basic_skill_data.state;
            if(state == EmojiManager.State.GamePlay)
            {
                EmojiManager.Rule rule = emojiData.basic_skill_data.rule;
                // Rule이 None이 아닌 경우
                if(rule != EmojiManager.Rule.None)
                {
                    // 게이지를 사용함
                    showGauge = true;
                    
                    // 튜토리얼을 돌리는 스테이지의 경우
                    if(emojiData.tutorial)
                    {
                        // Tutorial emojis use a fixed gauge size instead of the per-level value.
                        gaugeMax = EmojiManager.TUTORIAL_RULE_VALUE;
                    }
                    else
                    {
                        // 최대 조건 값 = n
                        gaugeMax = emojiData.basic_skill_data.ruleValue[level];
                    }
                }
                
                // Rule이 StaticCount인 경우
                if(rule == EmojiManager.Rule.StaticCount)
                {
                    // StaticCount first passes the branch above, which sets gaugeMax. It then
                    // swaps the gauge for a balloon showing a fixed use count, taken from active
                    // at this level and kept in GameState.getEmojiStaticCount.
                    int value = emojiData.basic_skill_data.active[emojiData.level];
                    GameState.getEmojiStaticCount = value;
                    
                    showGauge = false;
                    balloon.SetActive(true);
                    ChangeRemainCount(GameState.getEmojiStaticCount);
                }
            }
        }
		
        if (EmojiManager.it.selectEmoji.special_skill > 0)
        {
            EmojiManager.State state = emojiData.special_skill_data.state;
            if(state == EmojiManager.State.GamePlay)
            {
                EmojiManager.Rule rule = emojiData.special_skill_data.rule;
                // Rule이 None이 아닌 경우
                if(rule != EmojiManager.Rule.None)
                {
                    // 게이지를 사용함
                    showGauge = true;
                    
                    // 튜토리얼을 돌리는 스테이지의 경우
                    if(emojiData.tutorial)
                    {
                        gaugeMax = EmojiManager.TUTORIAL_RULE_VALUE;
                    }
                    else
                    {
                        // 최대 조건 값 = n
                        gaugeMax = emojiData.special_skill_data.ruleValue[level];
                    }
                }
                
                // Rule이 StaticCount인 경우
                if(rule == EmojiManager.Rule.StaticCount)
                {
                    int value = emojiData.special_skill_data.active[emojiData.level];
                    GameState.getEmojiStaticCount = value;
                    
                    showGauge = false;
                    balloon.SetActive(true);
                    ChangeRemainCount(GameState.getEmojiStaticCount);
                }
            }
        }
		
		// 게이지 바를 사용
		if(showGauge)
		{
		    gauge_board.SetActive (true);
		    // Starts the shown gauge empty; a value of zero also hides the full-gauge effect.
		    SetGaugeCurrent (0);
		}
		
		// 바뀔 게이지 변화량
		targetAmount = 0;
		
		// 현재 게이지 변화량
		currentAmount = 0;
	}
	
	public void ChangeRemainCount(int cnt)
	{
		skillText.text = ELocale.DESC_CHARACTER_STORAGE_SKILL.ToString().Locale();
		// Shows the given count through the locale string for the in-game skill count.
		remain_count.text = ELocale.DESC_INGAME_SKILL_COUNT.ToString().Locale( cnt );
	}
	
	// 이모지 스킬 클릭시 설명 Popup
	void ShowSkillInfo ()
	{
		// Taps are ignored unless play is running and no tutorial stage is active, and they are
		// also ignored while the panel is locked.
		if(!controller.isPlay || controller.isPlayingTutoStage || controller.emojiTutorialStage)
		{
			return;
		}
		
        //=============== 스테이지 레벨 5 전까지 사용차단
        if(imgLock.activeSelf)
        {
            return;
        }
        //================================================



		EmojiData emojiData = EmojiManager.it.selectEmoji;
		
		// The popup receives the selected emoji and this controller in a hashtable.
		Hashtable popupData = SYTARACommon.Hash ("emojiData", emojiData, "controller", controller);

        PopupManager.it.Show(typeof(PopupSkillInfo), null, popupData, PopupType.BasicPopup);
    }

    // 스테이지 5 부터 스퀴드 사용 가능하도록 시전 박스
    public void TotorialActive()
    {
        // Unlocks the panel mid-game: clears the emoji block count, removes the lock and shows the
        // idle animation object if it was hidden.
        GameState.getEmojiBlockCount = 0;
        imgLock.SetActive(false);
        if (!select.gameObject.activeSelf)
        {
            select.gameObject.SetActive(true);
        }
    }
	
	// 이모지 게이지 변할 경우 게이지바 연출
	void Update()
	{
		// 점점 채워짐
		if(gaugeMax > 0)
		{
		   // Only rises are animated: at 16.666668 per second, a move from 0 to 0.6 takes about
		   // 0.036 seconds. A lower target leaves the fill unchanged until a later target exceeds
		   // it, except that zero is applied directly in SetGaugeCurrent.
		   if(currentAmount < targetAmount)
		   {
		       float speed = 16.666668f;
		       currentAmount += Time.deltaTime * speed;
		       if(currentAmount > targetAmount)
		       {
		           currentAmount = targetAmount;
		       }
		       
		       gauge_board.GetComponent<Image>().fillAmount = currentAmount;
		   }
		}
	}
	
	// 이모지 게이지 양 조정
	public void SetGaugeCurrent(int value)
	{
        //=============== 스테이지 레벨 5 전까지 사용차단
        if(imgLock.activeSelf)
        {
            // While the panel is locked, gauge values are dropped entirely, not stored.
            return;
        }
        //================================================



        gaugeCurrent = value;
        
	    // With gaugeMax at zero, no gauge applies, so only gaugeCurrent is recorded.
	    if(gaugeMax > 0)
	    {
	        // The target fill is the ratio clamped to 0..1; for example, 3 of 5 gives 0.6, and 7
	        // of 5 gives 1, which plays the full-gauge effect.
	        targetAmount = Mathf.Clamp((float)gaugeCurrent / (float)gaugeMax, 0f, 1f);
	        
	        if(targetAmount >= 1f)
	        {
	            gauge_effect.gameObject.SetActive (true);
	            gauge_effect.InitCallBack();
	            gauge_effect.Stop();
	            gauge_effect.Play("SkillGauge_start_1", null, null);
	        }
	        
	        if(value == 0)
	        {
	            // Zero resets the fill immediately because Update never moves it downward; it also
	            // hides the full-gauge effect.
	            currentAmount = 0;
	            gauge_board.GetComponent<Image>().fillAmount = 0;
	            
	            gauge_effect.gameObject.SetActive (false);
	            gauge_effect.InitCallBack();
	            gauge_effect.Stop();
	        }
	    }
	}
	
	// 선택 애니메이션
	public void SetSelectAnimation(string name, AnimationController.Func1 endFunc = null, Hashtable data = null)
	{
        // Restarts the idle controller with the named clip and an optional end callback.
        select.InitCallBack();
        select.Stop();
        select.Play(name, endFunc, data);
	}
	
	// 스킬 시전 애니메이션
	public void SetCastAnimation(string name, AnimationController.Func1 endFunc, Hashtable data)
	{
		// Hides the idle object and shows the cast object while the cast clip plays;
		// SetCastComplete swaps them back.
		select.gameObject.SetActive (false);
        cast.gameObject.SetActive (true);
        cast.InitCallBack();
        cast.Stop();
        cast.Play(name, endFunc, data);
	}
	
	// 스킬 발동완료
	public void SetCastComplete()
	{
		cast.gameObject.SetActive (false);
        select.gameObject.SetActive (true);
	}
	
	// 이모지 선택
	public void selectEmojiCharacter ()
	{
        //=============== 스테이지 레벨 5 전까지 사용차단
        if(imgLock.activeSelf)
        {
            return;
        }
        //================================================



        if (controller.isPlayingTutoStage)
		{
			// During tutorial stages, a tap proceeds only on the emoji tutorial stage with
			// tutorialCanUse set, and it then clears the touch blocker and the current tutorial
			// message.
			if(controller.emojiTutorialStage)
			{
				// 스쿼드를 강제로 눌러야 튜토리얼이 진행되는 경우에만 강제설정
				if(!EmojiManager.it.selectEmoji.tutorialCanUse)
				{
					return;
				}
			
				// 터치막 끔
				controller.HideTouch();
				
				// 튜토리얼 메세지 박스 끄기
				controller.tutorial.HideCurrentTutorial ();
			}
			else
			{
				return;
			}
		}
		
		// 인스텐트 아이템 사용중일때
	    if (GameState.IsEmptyActiveItem() == false)
	    {
			// 이모지 전용 아이템을 사용중이었으면 끔
            if( GameState.activeItemType == ActiveItemType.EMOJI_PANGHAMMER
            		|| GameState.activeItemType == ActiveItemType.EMOJI_GOLDHAMMER
            		|| GameState.activeItemType == ActiveItemType.EMOJI_CHANGE)
            {
            	// Any active instant item ends the tap here, without reaching UseSkill; if it is
            	// one of the three emoji item types, it is also switched off.
            	controller.OffEmojiActiveSkill();
            }
            return;	
		}
		else
		{
			SYTARADebug.Log("스킬사용 가능횟수 ================ " + GameState.getEmojiStaticCount);
			
			// With uses left, CheckSkill may set activeSkillIdx; if it does, the ready sound plays
			// and the controller's character switches to the select animation.
			if(GameState.getEmojiStaticCount > 0)
			{
				EmojiManager.it.CheckSkill(controller, EmojiManager.Position.All, EmojiManager.State.GamePlay);
				
				if(EmojiManager.it.selectEmoji.activeSkillIdx != EmojiManager.SkillIndex.None)
				{
	                SoundManager.it.PlaySFX ("sfx_character_skill_ready", false); 
					EmojiManager.it.selectEmoji.cur_animation = "Unit_Skill_Select_2";
					controller.character.SetSelectAnimation ("Unit_Skill_Select_2", null, null);
				}    
			}
		}
		
		// Reached whenever no instant item is active, including when no uses remain.
		EmojiManager.it.UseSkill(controller);
	}
}
