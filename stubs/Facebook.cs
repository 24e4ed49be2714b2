// Stand-in for the Facebook SDK, a social service that can't be had here: it logs and shares by
// printing what it would send, and answers a share at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result);

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	public static class AppEventName
	{
		public const string ActivatedApp = "activated_app";
	}

	public static class FB
	{
		static HideUnityDelegate hideUnity;

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			hideUnity = onHideUnity;
			onInitComplete();
		}

		public static void ActivateApp() => Console.WriteLine("[facebook] app activated");

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Console.WriteLine("[facebook] event " + logEvent + " " + string.Join(", ", parameters ?? new Dictionary<string, object>()));
		}

		/// <summary>
		/// While it shares, the SDK's dialog covers the game.
		/// </summary>
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			if (!IsInitialized)
			{
				callback(new ShareResult { Error = "the Facebook SDK is not initialized" });
				return;
			}
			Console.WriteLine("[facebook] share " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL);
			hideUnity(false);
			callback(new ShareResult());
			hideUnity(true);
		}

		class ShareResult : IShareResult
		{
			public bool Cancelled { get; set; }
			public string Error { get; set; }
			public string PostId { get; set; }
		}
	}
}
