// Stand-ins for the outside code the game imports (not their makers' code): Unity Ads' namespace, the
// Standard Assets' MotionBlur and SmoothFollow, Easy Touch's joystick and button, and IntegrationManager,
// the game's ad networks (AdMob, Unity Ads, Chartboost) and analytics. It shows no ad and pays no reward:
// each call prints what was asked for and is kept in requests.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement { }
}

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour
	{
		public float blurAmount;
	}
}

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour { }
}

public class ETCAxis
{
	public float axisValue, gravity;
}

public class ETCJoystick : MonoBehaviour
{
	public ETCAxis axisY = new ETCAxis();
}

public class ETCButton : MonoBehaviour
{
	public ETCAxis axis = new ETCAxis();
}

public class IntegrationManager : MonoBehaviour
{
	static IntegrationManager instance;
	public readonly List<string> requests = new List<string>();

	public static IntegrationManager Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("IntegrationManager").AddComponent<IntegrationManager>();
			return instance;
		}
	}

	void Ask(string request)
	{
		requests.Add(request);
		print("Ads: " + request);
	}

	public void ShowAdmobInterstetials() { Ask("AdMob interstitial"); }
	public void ShowUnityAds_RewardedVideo() { Ask("Unity Ads rewarded video"); }
	public void ShowUnity_SkipableVideo() { Ask("Unity Ads skippable video"); }
	public void ShowChartBoost_Interstitial() { Ask("Chartboost interstitial"); }
	public void ShowBanner() { Ask("banner"); }
	public void DestroyBanner() { Ask("banner removed"); }
	public void UpdateAnalytics(string eventName) { Ask("analytics " + eventName); }
}
