using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part: lays the scene out, runs a frame, then reads typed lines. "wait S" runs S seconds in
/// real time and shows where the top-level objects that moved are. "OBJECT.METHOD [ARG]" sends that
/// message as a click, an animation event or a joystick button would; a method of several parameters
/// takes ARG as words, and for a contact message ARG names the other object. An engine class may stand
/// for OBJECT ("PlayerPrefs.SetString KEY VALUE"). A line starting with # is a comment.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Lay();
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
			Execute(line);
	}

	public static void Execute(string line)
	{
		Match wait = Regex.Match(line, @"^\s*wait\s+([\d.]+)\s*$");
		Match send = Regex.Match(line, @"^\s*(.+?)\.(\w+)(?:\s+(.*?))?\s*$");
		// A setting the device would have kept: PlayerPrefs.SetString KEY VALUE.
		Type engineClass = send.Success ? typeof(Engine).Assembly.GetType("UnityEngine." + send.Groups[1].Value) : null;
		try
		{
			if (wait.Success)
				Wait(float.Parse(wait.Groups[1].Value, CultureInfo.InvariantCulture));
			else if (send.Success && GameObject.Find(send.Groups[1].Value) is GameObject target)
				Send(target, send.Groups[2].Value, send.Groups[3].Value);
			else if (engineClass != null && engineClass.GetMethod(send.Groups[2].Value) is MethodInfo method)
				method.Invoke(null, Arguments(method, send.Groups[3].Value));
			else if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
				Console.WriteLine("? no such object or command: " + line);
		}
		catch (Exception e) when (e is FormatException || e is TargetParameterCountException || e is NullReferenceException)
		{
			Console.WriteLine("? " + e.Message + ": " + line);
		}
	}

	static void Wait(float seconds)
	{
		Dictionary<Transform, Vector3> before = new Dictionary<Transform, Vector3>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null)
				before[t] = t.position;
		// Frames run in real time here, as on a device, so clock-based countdowns tick as they would.
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; frame <= Math.Round(seconds / Engine.Step); frame++)
		{
			Engine.Frame();
			Thread.Sleep(Math.Max(0, (int)(frame * Engine.Step * 1000 - clock.ElapsedMilliseconds)));
		}
		foreach (KeyValuePair<Transform, Vector3> moved in before)
			if (moved.Key && Vector3.Distance(moved.Key.position, moved.Value) > 0.01f)
				Console.WriteLine(moved.Key.name + " at " + moved.Key.position);
	}

	static void Send(GameObject target, string message, string arg)
	{
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = Engine.Find(script.GetType(), message);
			if (method == null)
				continue;
			Engine.Call(script, method, Arguments(method, arg));
			return;
		}
		Console.WriteLine("? " + target.name + " has no " + message);
	}

	static object[] Arguments(MethodInfo method, string arg)
	{
		ParameterInfo[] parameters = method.GetParameters();
		string[] words = parameters.Length > 1 ? arg.Split(' ', StringSplitOptions.RemoveEmptyEntries) : arg.Length > 0 ? new[] { arg } : new string[0];
		object[] args = new object[Math.Min(words.Length, parameters.Length)];
		for (int i = 0; i < args.Length; i++)
			args[i] = Convert(words[i], parameters[i].ParameterType);
		return args;
	}

	static object Convert(string value, Type type)
	{
		GameObject other = GameObject.Find(value);
		if (type == typeof(Collision))
			return new Collision(other, new ContactPoint(other.transform.position));
		if (type == typeof(ControllerColliderHit))
			return new ControllerColliderHit(other.GetComponent<Collider>());
		if (type == typeof(GameObject))
			return other;
		if (typeof(Component).IsAssignableFrom(type))
			return other.GetComponent(type);
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
