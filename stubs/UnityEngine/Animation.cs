// Stands in for the Unity engine: Animator and clips. Placeholder clips end at once: the frame after Play the Animator calls OnCompleteAnimation() on the MonoBehaviours of its GameObject, the end event the project's clips carry.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Motion : Object
	{
	}

	public sealed class AnimationClip : Motion
	{
		public AnimationClip() { }

		public float length { get; set; }
		public float averageDuration { get { return length; } }
		public float frameRate { get; set; } = 60f;
		public bool legacy { get; set; }
		public bool isLooping { get { return false; } }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorClipInfo
	{
		private AnimationClip m_Clip;
		private float m_Weight;

		internal AnimatorClipInfo(AnimationClip clip, float weight) { m_Clip = clip; m_Weight = weight; }

		public AnimationClip clip { get { return m_Clip; } }
		public float weight { get { return m_Weight; } }
	}

	public struct AnimatorStateInfo
	{
		private string m_Name;
		private float m_Length;
		private float m_NormalizedTime;
		private float m_Speed;

		internal AnimatorStateInfo(string name, float length, float normalizedTime, float speed)
		{
			m_Name = name; m_Length = length; m_NormalizedTime = normalizedTime; m_Speed = speed;
		}

		public bool IsName(string name) { return name != null && (name == m_Name || name.EndsWith("." + m_Name)); }
		public bool IsTag(string tag) { return false; }
		public int fullPathHash { get { return Animator.StringToHash(m_Name); } }
		public int shortNameHash { get { return Animator.StringToHash(m_Name); } }
		public int nameHash { get { return Animator.StringToHash(m_Name); } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		public int tagHash { get { return 0; } }
		public bool loop { get { return false; } }
	}

	public sealed class Animator : Behaviour
	{
		private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		private string m_State;
		private AnimationClip m_Clip;
		private float m_NormalizedTime;
		private bool m_Pending;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public bool isInitialized { get { return true; } }
		public int layerCount { get { return 1; } }

		/// <summary>
		/// Unity gives the same hash in every run, but .NET Core's string.GetHashCode differs
		/// between processes, so these hashes must not be stored or compared across runs.
		/// </summary>
		public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (m_State != stateName || m_Clip == null)
			{
				m_Clip = new AnimationClip();
				m_Clip.name = stateName;
			}
			m_State = stateName;
			m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			m_Pending = true;
		}

		public void StartPlayback() { }
		public void StopPlayback() { }
		public void Rebind() { m_State = null; m_Clip = null; m_Pending = false; m_NormalizedTime = 0f; }

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			return m_Clip != null ? new AnimatorClipInfo[] { new AnimatorClipInfo(m_Clip, 1f) } : new AnimatorClipInfo[0];
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// length is always 0 here, where Unity gives the state's duration in seconds, so code
			// that divides by it gets infinity or NaN.
			return new AnimatorStateInfo(m_State ?? "", 0f, m_NormalizedTime, speed);
		}

		public void SetTrigger(string name) { m_Parameters[name] = true; }
		public void ResetTrigger(string name) { m_Parameters.Remove(name); }
		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public int GetInteger(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { object v; return m_Parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }

		// Called each frame by the player while enabled: a pending state ends now and raises its end event once, on the
		// MonoBehaviours of this GameObject (as Unity) and on those of the parent that hold this Animator in a field (the
		// stand-in puts a blank Animator that a prefab would have carried on a child named like the field).
		private void Update()
		{
			if (!m_Pending || !enabled || !gameObject.activeInHierarchy)
				return;
			m_Pending = false;
			m_NormalizedTime = 1f;
			List<MonoBehaviour> targets = new List<MonoBehaviour>(gameObject.GetComponents<MonoBehaviour>());
			if (transform.parent != null)
				foreach (MonoBehaviour mb in transform.parent.GetComponents<MonoBehaviour>())
					if (Holds(mb)) targets.Add(mb);
			foreach (MonoBehaviour mb in targets)
			{
				if (mb == null)
					continue;
				MethodInfo m = mb.GetType().GetMethod("OnCompleteAnimation", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				if (m == null)
					continue;
				try
				{
					m.Invoke(mb, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
		}

		private bool Holds(MonoBehaviour mb)
		{
			for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.FieldType == typeof(Animator) && ReferenceEquals(f.GetValue(mb), this)) return true;
			return false;
		}
	}
}
