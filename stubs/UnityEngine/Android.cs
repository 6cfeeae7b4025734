// Stands in for the Unity engine: the Android Java bridge. There is no Java VM here: calls are logged, and answers are default values (a fresh AndroidJavaObject where one is asked for).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		private ReturnType Answer<ReturnType>(string what, string member)
		{
			Debug.Log("[AndroidJavaObject] " + what + " " + m_ClassName + "." + member + " (no Java VM)");
			// Unity's Call returns null when the Java method returns null; here a call for an
			// object always gets a fresh one.
			if (typeof(ReturnType) == typeof(AndroidJavaObject))
				return (ReturnType)(object)new AndroidJavaObject(m_ClassName + "." + member);
			if (typeof(ReturnType) == typeof(AndroidJavaClass))
				return (ReturnType)(object)new AndroidJavaClass(m_ClassName + "." + member);
			return default(ReturnType);
		}

		public void Call(string methodName, params object[] args) { Answer<object>("Call", methodName); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>("Call", methodName); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>("CallStatic", methodName); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Answer<ReturnType>("CallStatic", methodName); }
		public FieldType Get<FieldType>(string fieldName) { return Answer<FieldType>("Get", fieldName); }
		public void Set<FieldType>(string fieldName, FieldType val) { Answer<object>("Set", fieldName); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Answer<FieldType>("GetStatic", fieldName); }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { Answer<object>("SetStatic", fieldName); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
