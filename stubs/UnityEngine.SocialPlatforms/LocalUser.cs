// Stand-in for Unity's UnityEngine.SocialPlatforms user types: one local player who signs in at once and has no friends.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}

	public class LocalUser : ILocalUser
	{
		public string id => "G:1000001";
		public string userName => "LocalPlayer";
		public bool authenticated { get; private set; }
		public IUserProfile[] friends { get; } = new IUserProfile[0];

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: signed in as " + userName + " (" + id + ")");
			callback(true);
		}

		public void LoadFriends(Action<bool> callback)
		{
			callback(true);
		}
	}
}
