/// <summary>
/// Enums naming how an effect is rendered, which specific effect asset is meant, and which popup
/// category is used. EffectType pairs each render kind with a Pool variant, except BitmapText and
/// Font. EffectTypeDetail uses prefixes to group animations, images, particles, spine, text and
/// font entries.
/// </summary>
public enum EffectType
{
	Sprite,
	SpritePool,
	Spine,
	SpinePool,
	Animation,
	AnimationPool,
	Particle,
	ParticlePool,
	TextMesh,
	TextMeshPool,
	BitmapText,
	Font
}
public enum EffectTypeDetail
{
	/// <summary>
	/// Starts at 1, so a default 0 EffectTypeDetail matches no named member.
	/// </summary>
	ANI_ADDTURN = 1,
	ANI_EASYMODE,
	ANI_ITEMHAMMER,
	ANI_PASSIVEITEM,
	ANI_SIDEEFFECT,
	ANI_STAGECLEAR,
	ANI_ARROW,
	IMG_ALERTBOTTOM,
	IMG_ALERTTOP,
	IMG_WRONGMATCH,
	IMG_BLIND,
	IMG_CATTLEDOT,
	IMG_CLOUD1,
	IMG_CLOUD2,
	IMG_DOT,
	IMG_NUMBER1,
	IMG_NUMBER2,
	IMG_NUMBER3,
	PARTICLE_BONUSEXPLODE,
	PARTICLE_BREAKWALLEXPLODE,
	PARTICLE_CATTLEEXPLODE1,
	PARTICLE_CATTLEEXPLODE2,
	PARTICLE_ICEEXPLODE,
	PARTICLE_SHEEPEXPLODE,
	PARTICLE_WALLEXPLODE,
	SPINE_CHANGEITEM,
	SPINE_SHUFFLE,
	SPINE_STAGECLEAR,
	SPINE_STAGEFAIL,
	SPINE_WARNINGTURN,
	SPINE_WAVE,
	SPINE_TEXTEFFECT,
	TEXT_COIN,
	TEXT_SCORE,
	FONT_SCORE1,
	FONT_SCORE2,
	FONT_SCORE3,
	FONT_SCORE4,
	FONT_SCORE5,
	FONT_SCORE6,
	FONT_SCORE7,
	FONT_SCORE8
}
public enum PopupType
{
	BasicPopup,
	LoadingPopup,
	SystemPopup
}
