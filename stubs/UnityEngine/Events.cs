// Stand-in for UnityEngine.Events: listeners that a button or field calls in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke()
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction)call)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in calls.ToArray()) ((UnityAction<T0>)call)(arg0);
		}
	}
}
