// Stand-in for Unity's UnityEngine.SpaceAttribute: plain, enough for the game's scripts to run.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public readonly float height;

		public SpaceAttribute() : this(8) { }
		public SpaceAttribute(float height) { this.height = height; }
	}
}
