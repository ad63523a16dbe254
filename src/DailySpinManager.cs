using UnityEngine;
using System;

/// <summary>
/// The free daily spin: there when no "LastSpin" is stored or 24 hours have passed since it.
/// rewardOK stores LastSpin as a DateTime.ToBinary string.
/// </summary>
public class DailySpinManager : MonoBehaviour
{
	public bool isSpinAvailable;

	void Start()
	{
		CheckatStart();
	}

	public void CheckatStart()
	{
		isSpinAvailable = !PlayerPrefs.HasKey("LastSpin") || SinceLastSpin().TotalHours >= 24;
	}

	// Today's free spin is used.
	public void UpdateNextDay()
	{
		isSpinAvailable = false;
	}

	TimeSpan SinceLastSpin()
	{
		if (!PlayerPrefs.HasKey("LastSpin"))
			return TimeSpan.Zero;
		return DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LastSpin")));
	}

	// The time passed since LastSpin; the screen subtracts it from 23:59:59.
	public int hours()
	{
		return (int)SinceLastSpin().TotalHours;
	}

	public int Min()
	{
		return SinceLastSpin().Minutes;
	}

	public int Sec()
	{
		return SinceLastSpin().Seconds;
	}
}
