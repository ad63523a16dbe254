using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on the example's scene, laid out anew, one frame run, and drives it with the
/// example's typed lines. The web stand-in runs in the test process.</summary>
public abstract class SceneTest
{
	protected const string Port = "18086";

	static SceneTest()
	{
		WebStandIn.Start(Port);
	}

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("WWW_PROXY", "127.0.0.1:" + Port);
		Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
		Engine.Reset();
		PlayerInputCtrl.isFly = PlayerInputCtrl.isRope = false;
		Scene.Lay();
		Engine.Frame();
	}

	protected static void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			if (line.StartsWith("wait "))
				Engine.Run(float.Parse(line.Substring(5)));
			else
				Program.Execute(line);
		}
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static Animator Fighter { get { return Get<Animator>("Fighter Player"); } }
	protected static PlayerCtrl Player { get { return Get<PlayerCtrl>("Fighter Player"); } }
	protected static List<string> Ads { get { return IntegrationManager.Instance.requests; } }
}
