// Stand-in for Unity's UnityEngine.Coroutine: a running IEnumerator (nested ones run inline) resumed by the Host frame loop; enough for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string method;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		Coroutine waiter;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.routine = routine;
			this.method = method;
			stack.Push(routine);
		}

		internal void Step()
		{
			frame = Time.frameCount;
			until = 0;
			try
			{
				while (stack.Count > 0)
				{
					IEnumerator e = stack.Peek();
					bool more = e.MoveNext();
					if (done) return;
					if (!more)
					{
						stack.Pop();
						continue;
					}
					wait = e.Current;
					if (wait is IEnumerator nested)
					{
						stack.Push(nested);
						continue;
					}
					if (wait is Coroutine c)
					{
						if (!c.done)
						{
							c.waiter = this;
							return;
						}
						wait = null;
					}
					if (wait is WaitForSeconds w) until = Time.t + w.seconds;
					return;
				}
			}
			catch (Exception x)
			{
				Debug.LogException(x);
				Stop();
				return;
			}
			Stop();
			if (waiter != null && !waiter.done) waiter.Step();
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
		}
	}
}
