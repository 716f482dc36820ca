// Stand-in for Unity's UnityEngine.HideInInspector: plain, enough for the game's scripts to run.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute { }
}
