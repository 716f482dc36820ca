// Stand-in for the Facebook SDK's Facebook.Unity.FB: init succeeds, log-in signs in one local player (id FB_ID) with a blank picture and the friends named in FB_FRIENDS (none by default; ids from FB_FRIEND_IDS), invites are logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	class Result : ILoginResult, IGraphResult
	{
		public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
		public Texture2D Texture { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken.CurrentAccessToken = new AccessToken { UserId = Environment.GetEnvironmentVariable("FB_ID") ?? "100000000000001" };
			Debug.Log("FB: logged in as " + AccessToken.CurrentAccessToken.UserId + " (" + string.Join(", ", permissions) + ")");
			callback(new Result());
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Debug.Log("FB: logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Result result = new Result();
			if (query.Contains("/picture"))
				result.Texture = new Texture2D(128, 128);
			else
			{
				string[] ids = (Environment.GetEnvironmentVariable("FB_FRIEND_IDS") ?? "").Split(',').Select(id => id.Trim()).ToArray();
				result.ResultDictionary["data"] = (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(',').Where(n => n.Trim().Length > 0)
					.Select((n, i) => (object)new Dictionary<string, object> { { "id", i < ids.Length && ids[i].Length > 0 ? ids[i] : (100000000000002 + i).ToString() }, { "name", n.Trim() } }).ToList();
			}
			callback(result);
		}

		public static void AppRequest(string message, string title = "")
		{
			Debug.Log("FB: app request \"" + title + "\": " + message);
		}
	}
}
