using Spine;

/// <summary>
/// Spine helpers; a clip plays on track 0.
/// </summary>
public class AnimationMethods
{
	public static void Play(SkeletonAnimation spine, string name, bool loop = false)
	{
		spine.state.SetAnimation(0, name, loop);
	}

	public static void Stop(SkeletonAnimation spine)
	{
		spine.state.ClearTrack(0);
	}

	/// <summary>
	/// index is the clip's position in skeleton.Data.Animations, e.g. the index Block.GetDuration finds
	/// by name.
	/// </summary>
	public static float GetDuration(SkeletonAnimation spine, int index)
	{
		return spine.skeleton.Data.Animations[index].Duration;
	}
}

namespace Cocos2dExtension
{
	/// <summary>
	/// The same helpers under the name GameEffectManager uses.
	/// </summary>
	public class AnimationMethods : global::AnimationMethods
	{
	}
}
