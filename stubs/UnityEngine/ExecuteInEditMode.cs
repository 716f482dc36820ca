// Stand-in for Unity's UnityEngine.ExecuteInEditMode: plain, enough for the game's scripts to run.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
