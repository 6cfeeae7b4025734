// Stand-in for the Spine runtime (spine-csharp): placeholder skeletons whose animations are found by any name and last 0.1 s.
using System.Collections.Generic;

namespace Spine
{
	public partial class Animation
	{
		// How long a placeholder animation lasts.
		public const float PlaceholderDuration = 0.1f;

		public Animation(string name, float duration) { Name = name; Duration = duration; }
		public string Name { get; private set; }
		public float Duration { get; set; }
	}

	public partial class SkeletonData
	{
		public string Name { get; set; }
		public List<Animation> Animations { get; private set; }

		// A placeholder starts with one animation ("animation"); any other name is added when first looked up.
		public SkeletonData()
		{
			Animations = new List<Animation>();
			Animations.Add(new Animation("animation", Animation.PlaceholderDuration));
		}

		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) return null;
			foreach (var a in Animations)
				if (a.Name == animationName) return a;
			var created = new Animation(animationName, Animation.PlaceholderDuration);
			Animations.Add(created);
			return created;
		}
	}

	public partial class Skeleton
	{
		public Skeleton(SkeletonData data) { Data = data; }
		public SkeletonData Data { get; private set; }
		public Skin Skin { get; private set; }
		public float r = 1, g = 1, b = 1, a = 1;

		public void SetToSetupPose() { }
		public void SetBonesToSetupPose() { }
		public void SetSlotsToSetupPose() { }
		public void SetSkin(string skinName) { Skin = skinName == null ? null : new Skin(skinName); }
		public void SetSkin(Skin newSkin) { Skin = newSkin; }
	}

	public partial class Skin
	{
		public Skin(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public partial class TrackEntry
	{
		internal int trackIndex;
		internal int loopCount;
		public Animation Animation { get; internal set; }
		public bool Loop { get; set; }
		public float Time { get; set; }
		public float EndTime { get; set; }
		public float TimeScale { get; set; }
		public float Delay { get; set; }

		public event AnimationState.StartEndDelegate Start;
		public event AnimationState.StartEndDelegate End;
		public event AnimationState.CompleteDelegate Complete;

		internal void OnStart(AnimationState state) { if (Start != null) Start(state, trackIndex); }
		internal void OnEnd(AnimationState state) { if (End != null) End(state, trackIndex); }
		internal void OnComplete(AnimationState state, int count) { if (Complete != null) Complete(state, trackIndex, count); }
	}

	// Tracks hold the animation set on them; Update moves their time and raises Complete (each loop) and,
	// for a track that does not loop, End when it is over.
	public partial class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event CompleteDelegate Complete;

		private readonly List<TrackEntry> tracks = new List<TrackEntry>();
		private readonly List<TrackEntry> queued = new List<TrackEntry>();

		public AnimationState(SkeletonData data) { Data = data; TimeScale = 1; }
		public SkeletonData Data { get; private set; }
		public float TimeScale { get; set; }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return SetAnimation(trackIndex, Data.FindAnimation(animationName), loop);
		}

		public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
		{
			queued.RemoveAll(e => e.trackIndex == trackIndex);
			var entry = NewEntry(trackIndex, animation, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var entry = NewEntry(trackIndex, Data.FindAnimation(animationName), loop);
			if (GetCurrent(trackIndex) == null && !queued.Exists(e => e.trackIndex == trackIndex)) { SetCurrent(trackIndex, entry); return entry; }
			entry.Delay = delay;
			queued.Add(entry);
			return entry;
		}

		public void ClearTracks()
		{
			queued.Clear();
			for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null) return;
			tracks[trackIndex] = null;
			current.OnEnd(this);
			if (End != null) End(this, trackIndex);
		}

		public void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry e = tracks[i];
				if (e == null) continue;
				e.Time += delta * TimeScale * e.TimeScale;
				float d = e.EndTime;
				int count = d > 0 ? (int)(e.Time / d) : 1;
				if (count > e.loopCount && (e.Loop || e.loopCount == 0))
				{
					e.loopCount = e.Loop ? count : 1;
					e.OnComplete(this, e.loopCount);
					if (Complete != null) Complete(this, i, e.loopCount);
				}
				if (GetCurrent(i) != e) continue;
				TrackEntry next = queued.Find(q => q.trackIndex == i);
				if (next != null && e.Time >= (next.Delay > 0 ? next.Delay : d))
				{
					queued.Remove(next);
					SetCurrent(i, next);
				}
				else if (next == null && !e.Loop && e.Time >= d) ClearTrack(i);
			}
		}

		private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
		{
			return new TrackEntry { trackIndex = trackIndex, Animation = animation, Loop = loop, EndTime = animation.Duration, TimeScale = 1 };
		}

		private void SetCurrent(int trackIndex, TrackEntry entry)
		{
			while (tracks.Count <= trackIndex) tracks.Add(null);
			ClearTrack(trackIndex);
			tracks[trackIndex] = entry;
			entry.OnStart(this);
			if (Start != null) Start(this, trackIndex);
		}
	}

	public partial class Event
	{
		public Event(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public partial class AtlasPage { public string name; public object rendererObject; }
	public partial class RegionAttachment { }
	public partial class MeshAttachment { }
	public partial class SkinnedMeshAttachment { }
	public partial class BoundingBoxAttachment { }
}

namespace Spine.Unity
{
	// The namespace that newer spine-unity components live in; only imported by the game.
	public static class SpineUnityNamespace { }
}
