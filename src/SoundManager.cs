/*
 * Plays the game's music, sound effects and voice lines through three AudioSource components on
 * one object that is created on first use. The static it property creates that object, adds the
 * music, effect and voice sources, and then calls LoadSounds. LoadSounds reads the saved mute
 * flags and fills the SFXS and VOICES lists from Resources. Callers then choose music with the
 * named BGM methods, each of which loads its clip by path, and play effects or voices by passing a
 * clip name to PlaySFX or PlayVoice. The sources and the clip lists are static, so every caller
 * shares one set of channels and one mute state.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : SYTARABehaviour
{
    public static List<AudioClip> BGM_INGAME = new List<AudioClip>();
    public static List<AudioClip> BGM_WORLDMAP = new List<AudioClip>();

    public static List<AudioClip> SFXS = new List<AudioClip>();

    public static List<AudioClip> VOICES = new List<AudioClip>();

    // SFX
    public static string SFX_SELECT = "sfx_block_select";
    /// <summary>
    /// These are clip names for PlaySFX. The lookup compares against AudioClip.name, which for an
    /// asset loaded from Resources is its file name without folder or extension. A constant
    /// therefore plays only if a clip with exactly that name was added to SFXS.
    /// </summary>
    public static string SFX_MATCH_NORMAL = "sfx_match_normal";
    public static string SFX_POPUP_OPEN = "sfx_popup_open";
    public static string SFX_POPUP_PAUSE = "sfx_popup_pause";
    public static string SFX_HINT = "sfx_hint";
    public static string SFX_LASTPANG = "sfx_lastpang";
    public static string SFX_COIN_BONUS = "sfx_coin_bonus";
    public static string SFX_BLOCK_IN = "sfx_block_in";
    public static string SFX_COUNT = "sfx_count";
    public static string SFX_HEART_USE = "sfx_heart_use";
    public static string BUTTON = "button";
    public static string SFX_BONUS_HAMMER_POPUP = "sfx_use_hammer";
    public static string SFX_ITEM_SHUFFLE = "sfx_item_shuffle";
    public static string SFX_ITEM_SWITCH = "sfx_item_switch";
    public static string SFX_HAMMER_FREE = "sfx_hammer_free";
    public static string SFX_HAMMER_NORMAL = "sfx_hammer_normal";
    public static string SFX_HAMMER_GOLD = "sfx_hammer_gold";
    public static string SFX_PASSIVE_PICK = "sfx_passive_pick";

    // VOICE
    public static string VOICE_ADDTURN = "voice_addturn";
    /// <summary>
    /// These are clip names for PlayVoice, looked up in VOICES the same way effect names are looked
    /// up in SFXS.
    /// </summary>
    public static string VOICE_BONUS_TIME = "voice_bonus_time";
    public static string VOICE_CLEAR = "voice_clear";
    public static string VOICE_EXCELLENT = "voice_excellent";
    public static string VOICE_FAIL = "voice_fail";
    public static string VOICE_GAME_START = "voice_game_start";
    public static string VOICE_GOOD = "voice_good";
    public static string VOICE_GREAT = "voice_great";
    public static string VOICE_PLUSTURN_GO = "voice_plusturn_go";
    public static string VOICE_WARNING_TURN = "voice_warning_turn";

    /// <summary>
    /// These are set only inside the it getter, before LoadSounds runs. Every other method uses
    /// them without a null check, so callers must reach this class through it.
    /// </summary>
    private static AudioSource _audioBGM;
    private static AudioSource _audioSFX;
    private static AudioSource _audioVoice;

    public static AudioClip SFX_BUTTON;

    private void LoadSounds()
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh install starts
        // with every channel at full volume. The voice source follows the MuteSFX flag, as it also
        // does in SetMuteState; there is no separate voice setting.
        _audioBGM.volume = (PlayerPrefs.GetInt("MuteBGM") == 1) ? 0 : 1;
        _audioSFX.volume = (PlayerPrefs.GetInt("MuteSFX") == 1) ? 0 : 1;
        _audioVoice.volume = (PlayerPrefs.GetInt("MuteSFX") == 1) ? 0 : 1;

        // Resources.Load returns null when no asset exists at the path, and that null is still
        // added to the list; PlaySFX skips null entries. List order matters only in that the first
        // clip with a matching name wins.
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_block_select"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_match"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_match_normal"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hammer"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hammer_explode"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_star1"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_star2"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_star3"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_popup_open"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_popup_pause"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hint"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_lastpang"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_coin_bonus"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_block_in"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_count"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_heart_use"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/button"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_alert"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_item_shuffle"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_item_switch"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_chicken_jump"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_rabbit_escape"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_sheep_match"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_sheep_touch"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_sheep_pang"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_chicken_move"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_cow_idle"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_cow_match"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_cow_touch"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_cow_pang"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_rabbit_idle"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hammer_free"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hammer_normal"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hammer_gold"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_remove_break_wall"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_passive_pick"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_chicken_goal"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_chicken_match"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_attend_stemp"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_bind_block"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_hide_wall_block"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_create_block"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_randombox_open"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_use_passive_item"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_use_passive_item2"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_move_belt"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_roulette_rolling_start"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_roulette_rolling_wheel"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_roulette_rolling"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_roulette_rolling_end"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_get_special_reward"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_combine"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_powerup"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_powerup_mix"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_gacha_spin"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_gacha_shake"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_gacha_out"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_gacha_shine"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_gacha_rise"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_skill_done"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_skill_ready"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_character_skill_use"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_explosion_ice"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_explosion_rock_card"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_use_skill"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_roulette_reward"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_friend_over"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_bonus_world_icon"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_bonus_time_result"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_shopcomplete"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_textbox"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_teleport"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_ready_item"));

        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_intro1"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_intro2"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_intro3"));
        SFXS.Add(Resources.Load<AudioClip>("Sounds/sfx_intro4"));

        // Voice clips are kept apart from effects, so PlayVoice searches only this list and plays
        // on its own source.
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_addturn"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_bonus_time"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_clear"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_excellent"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_fail"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_game_start"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_good"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_great"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_ingame_tutorial"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_plusturn_go"));
        VOICES.Add(Resources.Load<AudioClip>("Sounds/voice_warning_turn"));

    }

    /// <summary>
    /// This only sets source volumes and does not write PlayerPrefs, so the next LoadSounds reads
    /// whatever flags the caller has saved. isBGM true changes only the music; false mutes or
    /// unmutes effects and voice together.
    /// </summary>
    public void SetMuteState ( bool isBGM , bool isMute ) {
        if ( isBGM ) { _audioBGM.volume = ( isMute ) ? 0f : 1f; return; }
        _audioSFX.volume = ( isMute ) ? 0f : 1f;
        _audioVoice.volume = ( isMute ) ? 0f : 1f;
        return;
    }

    /// <summary>
    /// The check reads the saved MuteBGM flag rather than the current source volume, so a mute made
    /// through SetMuteState that was not saved does not block this call.
    /// </summary>
    public void SetVolumeBGM ( float volume ) {

        // 음소거가 되어있으면 리턴함.
        if ( PlayerPrefs.GetInt( "MuteBGM" ) == 1 ) { return; }

        // The volume is applied only while music is playing; on a stopped or paused source the
        // call has no effect. Any volume set here stays in place when a BGM method later changes
        // the clip.
        if ( _audioBGM.isPlaying ) {
            _audioBGM.volume = volume;
        }

    }

    /// <summary>
    /// Title, tree map and event tree map music all loop and always restart from the beginning,
    /// even if the same clip is already playing, unlike InGameBGM and IntroBGM.
    /// </summary>
    public void InTitleBGM () {
        string bgmFile = "Sounds/bgm_title";
        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( bgmFile );
        _audioBGM.loop = true;
        _audioBGM.Play();
    }

    public void InGameBGM ( bool hurry = false ) {

        string normalFile = "Sounds/bgm_ingame";
        if ( GameState.isEventStage ) { normalFile = "Sounds/bgm_ingame_event"; }

        // hurry takes precedence over the event-stage choice. With hurry true the result is always
        // bgm_ingame_low; with hurry false, GameState.isEventStage picks bgm_ingame_event instead
        // of bgm_ingame.
        string bgmFile = ( hurry ) ? "Sounds/bgm_ingame_low" : normalFile;
        AudioClip _clip = Resources.Load<AudioClip>( bgmFile );

        // 배경음이 같으면 리턴함.
        if ( _audioBGM.clip == _clip ) { return; }
        // Resources.Load returns the same AudioClip object for an asset that is already loaded, so
        // repeating a call with the same arguments leaves the music running instead of restarting
        // it. The early return also skips Play, so a matching clip that was left paused stays
        // silent.
        if ( _audioBGM.isPlaying ) _audioBGM.Stop();

        _audioBGM.clip = _clip;
        _audioBGM.loop = true;
        
        _audioBGM.Play();
    }

    public void IntroBGM () {

        string normalFile = "Sounds/bgm_ingame_event";

        AudioClip _clip = Resources.Load<AudioClip>( normalFile );

        // 배경음이 같으면 리턴함.
        if ( _audioBGM.clip == _clip ) { return; }
        // This uses the same clip as an event stage in InGameBGM, so moving from the intro into an
        // event stage does not restart the music.
        if ( _audioBGM.isPlaying ) _audioBGM.Stop();

        _audioBGM.clip = _clip;
        _audioBGM.loop = true;
        
        _audioBGM.Play();
    }

    public void TreeMapBGM () {
        string bgmFile = "Sounds/bgm_ui";
        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( bgmFile );
        _audioBGM.loop = true;
        _audioBGM.Play();
    }

    public void EventTreeMapBGM () {
        string bgmFile = "Sounds/bgm_event_world";
        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( bgmFile );
        _audioBGM.loop = true;
        _audioBGM.Play();
    }

    /// <summary>
    /// Clear, game over, win and bonus music play once, with loop false. When such a clip ends,
    /// isPlaying turns false, so StopBGM without forceStop leaves the clip assigned and ResumeBGM
    /// can play it again from the start.
    /// </summary>
    public void ResultBGM ( bool success ) {
        
        // 성공 여부에 따라 음악이 달라짐.
        string _bgmFile = "Sounds/bgm_clear";
        if (!success) { _bgmFile = "Sounds/bgm_gameover"; }

        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( _bgmFile );
        _audioBGM.loop = false;
        _audioBGM.Play();
    }

    public void WinBGM () {

        string _bgmFile = "Sounds/bgm_win";

        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( _bgmFile );
        _audioBGM.loop = false;
        _audioBGM.Play();
    }

    public void BonusBGM () {
        string _bgmFile = "Sounds/bgm_bonus_time";

        if ( _audioBGM.isPlaying ) _audioBGM.Stop();
        _audioBGM.clip = Resources.Load<AudioClip>( _bgmFile );
        _audioBGM.loop = false;
        _audioBGM.Play();
    }

    /// <summary>
    /// Without forceStop, a paused or finished source keeps its clip, so a later ResumeBGM can
    /// still play it. forceStop clears the clip in every case, which makes ResumeBGM do nothing
    /// until a BGM method assigns a new one. A cleared clip also makes the next InGameBGM or
    /// IntroBGM call see a different clip and start playback.
    /// </summary>
    public void StopBGM ( bool forceStop = false ) {
        if ( forceStop ) {
            _audioBGM.Stop();
            _audioBGM.clip = null;
        } else {
            if ( _audioBGM.isPlaying )
            {
                _audioBGM.Stop();
                _audioBGM.clip = null;
            }
        }
    }

     /// <summary>
     /// Pause keeps the clip and playback position, and afterwards isPlaying reads false, which is
     /// the condition ResumeBGM checks.
     /// </summary>
     public void PauseBGM () {
        if ( _audioBGM.isPlaying ) _audioBGM.Pause();
    }

    public void ResumeBGM () {
        // This plays only when a clip is still assigned, such as after PauseBGM or after a
        // non-forced StopBGM on a source that was not playing.
        if (!_audioBGM.isPlaying) {
            if ( _audioBGM.clip != null ) _audioBGM.Play();
        }
    }

    /// <summary>
    /// The effects source is stopped and cleared only while isPlaying is true, so a looped effect
    /// assigned by PlaySFX is cleared here only while it is sounding.
    /// </summary>
    public void StopSFX () { 
        if ( _audioSFX.isPlaying ) 
        {
            _audioSFX.Stop();
            _audioSFX.clip = null;
        }
    }

    /// <summary>
    /// Both sources use Stop rather than Pause, so one-shot sounds that are already playing are cut
    /// off rather than held.
    /// </summary>
    public void PauseAllSFX () {
        _audioSFX.Stop();
        _audioVoice.Stop();
    }

    /// <summary>
    /// Play restarts only the clip assigned to each source, and that clip is set only by the loop
    /// branch of PlaySFX or PlayVoice. One-shot sounds cut by PauseAllSFX are not replayed, and a
    /// looped clip starts again from its beginning.
    /// </summary>
    public void ResumeAllSFX () {
        _audioSFX.Play();
        _audioVoice.Play();
    }

    public void PlayVoice ( string name , bool loop = false ) {
        // This is a linear search by clip name that skips null entries left by missing assets. An
        // unknown name plays nothing and raises no error.
        foreach ( AudioClip clip in VOICES ) {
            if ( clip == null ) continue;
            if ( clip.name == name ) {
                // Looping replaces the source's assigned clip and any loop already running on it.
                // A one-shot plays over the source without changing its assigned clip, so several
                // can sound at once. Setting loop to false in the one-shot branch lets a running
                // loop finish its current pass and stop.
                if ( loop ) {
                    _audioVoice.loop = true;
                    _audioVoice.clip = clip;
                    _audioVoice.Play();
                } else {
                    _audioVoice.loop = false;
                    _audioVoice.PlayOneShot(clip);
                }

                break;
            }

        }
    }

    /// <summary>
    /// Lookup and loop rules match PlayVoice, but on the effects source; a loop started here is
    /// what StopSFX and ResumeAllSFX act on.
    /// </summary>
    public void PlaySFX ( string name , bool loop = false ) {

        foreach ( AudioClip clip in SFXS ) {
            if ( clip == null ) continue;
            
            if ( clip.name == name ) {
                
                if ( loop ) {
                    _audioSFX.loop = true;
                    _audioSFX.clip = clip;
                    _audioSFX.Play();
                } else {
                    _audioSFX.loop = false;
                    _audioSFX.PlayOneShot(clip);
                }

                break;
            }

        }

    }
    
    private static SoundManager _instance;

    public static SoundManager it {
        get {
            // The instance is created on first access. LoadSounds must run after the three sources
            // are added, because it writes their volumes.
            if ( _instance == null ) {

                _instance = SYTARACommon.CreateSingleton<SoundManager>("(Singleton)SoundManager");

                // Each AddComponent call adds a separate AudioSource to the same GameObject, so
                // music, effects and voice keep independent clip, loop and volume settings.
                _audioBGM = _instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
                _audioSFX = _instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
                _audioVoice = _instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

                _instance.LoadSounds();
                
            }

            return _instance;
        }
    }
}
