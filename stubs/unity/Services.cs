// Stand-in for Unity's scene loading, web requests and device location (not Unity's code). Scenes are not
// written, so loading one only records it. WWW makes a real HTTP GET; the setting WWW_PROXY (host:port)
// sends every request there, proxy-style. The setting DEVICE_LOCATION ("latitude,longitude") means the
// user enabled location with that fix; unset, location is not enabled.
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public float progress;
		internal override bool Ready(float since) { return progress >= 1; }
	}

	/// <summary>The request runs when it is made; the coroutine that yields it goes on in the next frame.</summary>
	public class WWW : YieldInstruction
	{
		public readonly string text = "", error;

		public WWW(string url)
		{
			string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy)
				handler.Proxy = new WebProxy("http://" + proxy);
			try
			{
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = client.GetAsync(url.Contains("://") ? url : "http://" + url).Result)
				{
					text = response.Content.ReadAsStringAsync().Result;
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public class WWWForm { }

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude, longitude;
	}

	public class LocationService
	{
		public LocationServiceStatus status;
		public LocationInfo lastData;

		static string Fix() { return Environment.GetEnvironmentVariable("DEVICE_LOCATION"); }

		public bool isEnabledByUser { get { return !string.IsNullOrEmpty(Fix()); } }

		public void Start()
		{
			status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
			if (!isEnabledByUser)
				return;
			string[] fix = Fix().Split(',');
			lastData.latitude = float.Parse(fix[0], CultureInfo.InvariantCulture);
			lastData.longitude = float.Parse(fix[1], CultureInfo.InvariantCulture);
		}

		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		public static readonly LocationService location = new LocationService();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Progress rises over 20 frames, then the scene counts as loaded.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.StartRoutine(null, Load(operation, sceneName));
			return operation;
		}

		static IEnumerator Load(AsyncOperation operation, string sceneName)
		{
			while (operation.progress < 1)
			{
				yield return null;
				operation.progress = Math.Min(1, operation.progress + 0.05f);
			}
			Debug.Log("Scene loaded: " + sceneName);
		}
	}
}
