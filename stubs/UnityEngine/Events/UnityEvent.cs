// Stands in for the Unity engine: UnityEngine.Events (actions and events with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
		protected void RemoveCall(Delegate call) { m_Calls.RemoveAll(c => c.Equals(call)); }

		public void RemoveAllListeners() { m_Calls.Clear(); }
		/// <summary>
		/// This is always 0, unlike Unity, which counts the listeners assigned in the Inspector.
		/// </summary>
		public int GetPersistentEventCount() { return 0; }

		// Runs a copy of the listeners taken now; a listener's exception is logged and the others still run.
		protected void InvokeCalls(Action<Delegate> invoke)
		{
			Delegate[] calls = m_Calls.ToArray();
			foreach (Delegate call in calls)
			{
				try
				{
					invoke(call);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public override string ToString() { return base.ToString() + " " + GetType().FullName; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { InvokeCalls(c => ((UnityAction)c)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { InvokeCalls(c => ((UnityAction<T0>)c)(arg0)); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public UnityEvent() { }

		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeCalls(c => ((UnityAction<T0, T1>)c)(arg0, arg1)); }
	}
}
