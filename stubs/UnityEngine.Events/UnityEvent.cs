// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction): plain, enough for the game's scripts to run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		List<Object> m_Targets = new List<Object>();
		List<string> m_Methods = new List<string>();

		public void AddPersistentListener(Object target, string methodName)
		{
			m_Targets.Add(target);
			m_Methods.Add(methodName);
		}

		protected void InvokePersistent(Type argType, object arg)
		{
			for (int i = 0; i < m_Targets.Count; i++)
			{
				Object target = m_Targets[i];
				if (target == null) continue;
				MethodInfo m = (argType == null ? null : target.GetType().GetMethod(m_Methods[i], new[] { argType })) ?? target.GetType().GetMethod(m_Methods[i], Type.EmptyTypes);
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

		public void Invoke()
		{
			InvokePersistent(null, null);
			foreach (UnityAction call in m_Calls.ToArray()) call();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(typeof(T0), arg0);
			foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
		}
	}
}
