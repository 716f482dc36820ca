// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines and Invoke run by the Host frame loop; enough for the game's scripts to run.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			if (Host.Method(GetType(), methodName) != null) return Host.StartRoutine(this, (IEnumerator)Host.Call(this, methodName, value), methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName) { foreach (Coroutine c in Host.routines.Where(c => c.owner == this && c.method == methodName)) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Host.routines.Where(c => c.owner == this && c.routine == routine)) c.Stop(); }
		public void StopCoroutine(Coroutine routine) => routine.Stop();
		public void StopAllCoroutines() => Host.StopRoutines(this);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Timer { owner = this, method = methodName, due = Time.t + time, repeat = repeatRate });
		public void CancelInvoke() { foreach (Host.Timer t in Host.invokes.Where(t => t.owner == this)) t.dead = true; }
		public void CancelInvoke(string methodName) { foreach (Host.Timer t in Host.invokes.Where(t => t.owner == this && t.method == methodName)) t.dead = true; }
		public bool IsInvoking() => Host.invokes.Any(t => t.owner == this && !t.dead);
		public bool IsInvoking(string methodName) => Host.invokes.Any(t => t.owner == this && !t.dead && t.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
