// Stand-in for the spine-unity components (old global-namespace layout): SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation, SkeletonUtilityBone.
using System;
using Spine;
using UnityEngine;

public partial class SkeletonDataAsset : ScriptableObject
{
	[NonSerialized] private SkeletonData skeletonData;

	// Every asset is a placeholder skeleton (see Spine.SkeletonData).
	public SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData == null) skeletonData = new SkeletonData { Name = name };
		return skeletonData;
	}
}

public partial class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;

	// Made on first use (a copy made by Instantiate makes its own).
	[NonSerialized] private Skeleton _skeleton;

	public Skeleton skeleton
	{
		get { if (_skeleton == null) Initialize(true); return _skeleton; }
		set { _skeleton = value; }
	}

	public virtual void Initialize(bool overwrite)
	{
		if (!overwrite && _skeleton != null) return;
		SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData();
		_skeleton = new Skeleton(data);
		if (!string.IsNullOrEmpty(initialSkinName)) _skeleton.SetSkin(initialSkinName);
	}

	// Draws the skeleton in Unity; the stand-in draws nothing.
	public virtual void LateUpdate() { }
}

public partial class SkeletonAnimation : SkeletonRenderer
{
	public bool loop = true;
	public float timeScale = 1;

	[NonSerialized] private Spine.AnimationState _state;

	public Spine.AnimationState state
	{
		get
		{
			if (_state == null || _state.Data != skeleton.Data) _state = new Spine.AnimationState(skeleton.Data);
			return _state;
		}
	}

	// The animation on track 0; setting a name plays it on track 0 (looping unless loop is false), setting null or "" clears the track.
	public string AnimationName
	{
		get { TrackEntry e = state.GetCurrent(0); return e == null ? null : e.Animation.Name; }
		set
		{
			if (value == AnimationName) return;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	public virtual void Update()
	{
		state.Update(Time.deltaTime * timeScale);
	}
}

public partial class SkeletonUtilityBone : MonoBehaviour
{
	public string boneName;
}
